/*
 * Builds and reads a 9-byte booster power frame for DCC output. Bytes 5 and 6 use the same layout
 * as the DC variant, but there is no direction accessor. Byte 7 holds a _DXDCNET_BOOSTER_OUTPUT_V
 * value instead of a raw voltage, and byte 8 is the checksum.
 */
namespace EvneVia.V2
{
	/// <summary>
	/// 选择指令：0x05
	///  第1字节：布尔模块地址1~31
	///  第2字节：
	///  [7]电源输出开关及复位：0：开/复位；1：关(这里最高位实际用作电源开关，表示程序中忘了这一BIT的用途了)
	///  [6]电源输出模式：0：DCC；1：DC 
	///  [5]电流超时：1：延时报警；0：正常 
	///  [4]过压过流错误：1：有错；0：正常
	///  [3]过压错误：1：有错；0：正常
	///  [2]过流错误：1：有错；0：正常
	///  [1]温度超时：1：延时报警；0：正常
	///  [0]温度过高错误：1：有错；0：正常
	///  
	///  第3字节：设置DCC模式输出电压等级
	///  [7]布尔模块输出开关复位：0：打开；1：复位，关闭
	///  [6]输出模式：1：DC直流；0：DCC
	///  [5]保留
	///  [4]保留
	///  [3]保留
	///  [2]指令1拉低输出端00000100
	///  [1]指令0拉低输出端00000010
	///  [0]交换输出端00000001
	/// </summary>
	public class enpkgBoosterPowerDCC : GaltalixNet_Packet
	{
		public enpkgBoosterPowerDCC(byte address, byte target_address,
									_DXDCNET_BOOSTER_POWER power,
									_DXDCNET_BOOSTER_AUTO_REPORT report,
									_DXDCNET_BOOSTER_OUTPUT_V output)
			: base(9)
		{
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
			this.Device_Address = address;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER;
			this.Target_Address = target_address;
			this.POWER = power;
			// The mode is forced to DCC, which clears bit 6 of byte 6. Bit 5 is never written, so
			// it stays zero in a new frame.
			this.OUTPUT_MODE = _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC;
			this.AUTO_REPORT = report;
			this.OUTPUT_V = output;
			this.VerifyData();
		}

		public enpkgBoosterPowerDCC()
			: base(9)
		{
		}

		public enpkgBoosterPowerDCC(GaltalixNet_Packet pkg)
			: base(9)
		{
			// The given packet's array is shared, and the frame made by base(9) is dropped.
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
				// Bit 7 of byte 5 is kept and the low 7 bits of the value are stored, so 200
				// (0xC8) becomes 0x48.
				this.Data[5] = (byte)(this.Data[5] & 0x80);
				this.Data[5] = (byte)(this.Data[5] | (value & 0x7F));
			}
		}

		public _DXDCNET_BOOSTER_POWER POWER
		{
			get
			{
				// POWER reads ON exactly when bit 7 of byte 6 is set, which matches what the
				// setter writes.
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

		public _DXDCNET_BOOSTER_OUTPUT_V OUTPUT_V
		{
			get
			{
				return (_DXDCNET_BOOSTER_OUTPUT_V)this.Data[7];
			}
			set
			{
				this.Data[7] = (byte)value;
			}
		}
	}
}
