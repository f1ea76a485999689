/*
 * Builds and reads a 9-byte booster power frame for DC output. Byte 5 holds a 7-bit target
 * address, and byte 6 packs power (bit 7), output mode (bit 6, set for DC), DC direction (bit 5)
 * and auto report (bit 4). Byte 7 is the raw voltage and byte 8 the checksum. Each flag setter
 * changes only its own bit, so the constructor can set them in any order before calling
 * VerifyData.
 */
namespace EvneVia.V2
{
	//-----------------------------------------------------------------------------------------------------------------------------
	//  Class Type: GaltalixNetCommand  -- 设置布尔双向直流电压指令
	//  选择命令：0x05

	//   数据块：7E
	//			 05
	//			 00
	//			 80
	//			 02
	//			 EC				[7]输出电压高位[6]输出方向[5]自动反馈开关[4:0]对象地址
	//			 28				输出电压高位
	//			 E4		XOR 校验
	
	// 选择指令：0x05
	// 第1字节：布尔模块地址
	//          等于实际地址（1~31）
	// 第2字节：设置布尔双向直流电压输出
	//			不加自动反馈
	//				[7]OUT：输出开关——0：关；1：开			
	//				[6]MODE：输出模式——0：DCC；1：直流DC
	//				[5]DC_DIR：直流输出方向——1：正向输出（出接通）；0：反向输出（出）（MODE=1有效）
	//				[4]AUTO_REPORT：不自动反馈
	// 输出有效电压 = (180/255)*Byte3
	public class enpkgBoosterPowerDC : GaltalixNet_Packet
	{
		public enpkgBoosterPowerDC(byte address, byte target_address,
									_DXDCNET_BOOSTER_POWER power,
									_DXDCNET_BOOSTER_DC_DIRECTION direction,
									_DXDCNET_BOOSTER_AUTO_REPORT report,
									byte voltage)
			: base(9)
		{
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
			this.Device_Address = address;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER_DC;
			this.Target_Address = target_address;
			this.POWER = power;
			// The mode is forced to DC whatever the arguments are, so this constructor always sets
			// bit 6 of byte 6.
			this.OUTPUT_MODE = _DXDCNET_BOOSTER_OUTPUT_MODE.V_DC;
			this.DC_DIRECTION = direction;
			this.AUTO_REPORT = report;
			this.VOLTAGE = voltage;
			this.VerifyData();
		}

		public enpkgBoosterPowerDC()
			: base(9)
		{
		}

		public enpkgBoosterPowerDC(GaltalixNet_Packet pkg)
			: base(9)
		{
			// The frame allocated by base(9) is discarded, and the given packet's array is shared.
			this.Data = pkg.Data;
		}

		public byte Target_Address
		{
			get
			{
				return (byte)(this.Data[5] & 0x7F); //低7bit
			}
			set
			{
				// Bit 7 of byte 5 is kept and only the low 7 bits of the value are stored, so 0x85
				// is stored as 0x05.
				this.Data[5] = (byte)(this.Data[5] & 0x80);
				this.Data[5] = (byte)(this.Data[5] | (value & 0x7F));
			}
		}

		public _DXDCNET_BOOSTER_POWER POWER
		{
			get
			{
				if ((this.Data[6] & 0x80) == 0x80)
				{
					return _DXDCNET_BOOSTER_POWER.ON;
				}
				else
				{
					return _DXDCNET_BOOSTER_POWER.OFF;
				}
			}
			set
			{
				if (value == _DXDCNET_BOOSTER_POWER.ON) this.Data[6] |= 0x80; else this.Data[6] &= 0x7F;
			}
		}

		public _DXDCNET_BOOSTER_OUTPUT_MODE OUTPUT_MODE
		{
			get
			{
				if ((this.Data[6] & 0x40) == 0x40)
				{
					return _DXDCNET_BOOSTER_OUTPUT_MODE.V_DC;
				}
				else
				{
					return _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC;
				}
			}
			set
			{
				if (value == _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC)
				{ this.Data[6] &= 0xBF; }
				else
				{ this.Data[6] |= 0x40; }
			}
		}

		public _DXDCNET_BOOSTER_DC_DIRECTION DC_DIRECTION
		{
			get
			{
				if ((this.Data[6] & 0x20) == 0x20)
				{
					return _DXDCNET_BOOSTER_DC_DIRECTION.POSITIVE;
				}
				else
				{
					return _DXDCNET_BOOSTER_DC_DIRECTION.NEGATIVE;
				}
			}
			set
			{
				if (value == _DXDCNET_BOOSTER_DC_DIRECTION.POSITIVE) this.Data[6] |= 0x20; else this.Data[6] &= 0xDF;
			}
		}

		public _DXDCNET_BOOSTER_AUTO_REPORT AUTO_REPORT
		{
			get
			{
				if ((this.Data[6] & 0x10) == 0x10)
				{
					return _DXDCNET_BOOSTER_AUTO_REPORT.ON;
				}
				else
				{
					return _DXDCNET_BOOSTER_AUTO_REPORT.OFF;
				}
			}
			set
			{
				if (value == _DXDCNET_BOOSTER_AUTO_REPORT.ON) this.Data[6] |= 0x10; else this.Data[6] &= 0xEF;
			}
		}

		public byte VOLTAGE
		{
			get
			{
				return this.Data[7];
			}
			set
			{
				// The value is stored raw, with no scaling applied here.
				this.Data[7] = value;
			}
		}
	}
}
