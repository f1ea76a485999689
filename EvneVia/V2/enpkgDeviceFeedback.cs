/*
 * Builds a 13-byte device status frame and decodes received ones, with measurements and status in
 * bytes 5 to 11 and the checksum in byte 12. Several groups of read-only properties interpret the
 * same bytes 5 to 11 with different layouts and Formula scalings. Nothing checks Device_Type, so
 * the caller picks the group that matches the sender.
 */
using System;
using EvneVia.V3;

namespace EvneVia.V2
{
	/// <summary>
	/// -----------------------------------------------------------------------------------------------------------------------------
	///  Class Type: GaltalixNetCommand  -- 业务块状态反馈数据
	///  选择命令：0x103B或0x203B
	///  数据块：1byte  ---> 对象状态数据0（高bit为业务块锁闭状态，低bit'4~0'为业务块所控的当前道岔累计die）
	///          1byte  ---> 对象状态数据1（高bit为业务块当前选位，低bit为对象报警信息
	//   数据：  7E
	//			 10
	//			 3B
	//			 C1
	//			 05
	//			 80
	//			 00
	//			 47
	/// </summary>
	public class enpkgDeviceFeedback : GaltalixNet_Packet
	{
		public enpkgDeviceFeedback(_DXDCNET_DEVICE_TYPE source_type, byte source_address, byte car_address, UInt16 car_position, byte car_charge)
			: base(13)
		{
			// Only the header is filled, so bytes 5 to 11 stay zero when the checksum is computed.
			this.Device_Type = source_type;
			this.Device_Address = source_address;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_NETDEVICE_STATUS;
			this.VerifyData();
		}

		public enpkgDeviceFeedback()
			: base(13)
		{
			
		}

		public enpkgDeviceFeedback(GaltalixNet_Packet packet) 
			: base(13)
		{
			// The frame allocated by base(13) is dropped and the received array is shared. Reading
			// a byte beyond the end of a shorter array throws IndexOutOfRangeException.
			this.Data = packet.Data;
		}

		#region 数据换算属性
		/// <summary>
		/// 布尔设定电压(通讯接收数据*0.1)
		/// </summary>
		public byte ControllerVoltageSet
		{
			get
			{
				return this.Data[5];
			}
		}
		/// <summary>
		/// 布尔输出电压
		/// </summary>
		public double ControllerVoltageOut
		{
			get
			{
				// DataToVoltage scales by 0.1185, so a raw value of 100 gives 11.85.
				return Formula.DataToVoltage(this.Data[6]);
			}
		}

		/// <summary>
		/// 布尔输入电压
		/// </summary>
		public double ControllerVoltageIn
		{
			get
			{
				return Formula.DataToVoltage(this.Data[7]);
			}
		}

		/// <summary>
		/// 布尔输出电流
		/// </summary>
		public double ControllerCurrentOut
		{
			get
			{
				// DataToAmp scales by 0.0111, so a raw value of 200 gives 2.22.
				return Formula.DataToAmp(this.Data[8]);
			}
		}

		/// <summary>
		/// 布尔设备的温度，放大器温度
		/// </summary>
		public double ControllerTemperature
		{
			get
			{
				// DataToTemperature returns the raw byte unchanged.
				return Formula.DataToTemperature(this.Data[9]);
			}
		}

		/// <summary>
		/// 布尔状态
		/// //[7]保留
		/// //[6]保留
		/// //[5]0—自动报告关闭；1——自动报告打开
		/// //[4]0—输出关闭；1——输出打开
		/// //[3]0—输出电压过低，没有超过85% 1—输出电压过低，小于85%
		/// //[2]0—温度正常，1——温度过高
		/// //[1]0——输出电压正常；1=————过压
		/// //[0]0——输出电压正常；1=————过流
		/// </summary>
		public byte ControllerAlarm
		{
			get
			{
				return this.Data[10];
			}
		}

		/// <summary>
		/// 指令站本身的12V电压
		/// </summary>
		public double DCC1003V12
		{
			get
			{
				// The V2 formulas scale by 0.1, so a raw value of 120 gives 12.0. The same byte 5
				// also feeds DXDCNET_V, BOOSTER_SET_V, SIGNAL_SET_V, SWITCH_SET_V and IR_SET_V.
				return Formula.DataToVoltageV2(this.Data[5]);
			}
		}

		/// <summary>
		/// 指令站本身的12V电流
		/// </summary>
		public double DCC1003A12
		{
			get
			{
				return Formula.DataToAmpV2(this.Data[6]);
			}
		}
		public double DCC1003V24
		{
			get
			{
				return Formula.DataToVoltageV2(this.Data[7]);
			}
		}
		public double DCC1003A24
		{
			get
			{
				return Formula.DataToAmpV2(this.Data[8]);
			}
		}
		public double DXDCNET_V
		{
			get
			{
				return Formula.DataToVoltageV2(this.Data[5]);
			}
		}
		public double DXDCNET_A
		{
			get
			{
				return Formula.DataToAmpV2(this.Data[6]);
			}
		}
		public double TRACK_V
		{
			get
			{
				return Formula.DataToVoltageV2(this.Data[7]);
			}
		}
		public double TRACK_A
		{
			get
			{
				return Formula.DataToAmpV2(this.Data[8]);
			}
		}
		public double BOOSTER_SET_V
		{
			get
			{
				return Formula.DataToVoltageV2(this.Data[5]);
			}
		}

		public double BOOSTER_OUT_V
		{
			get
			{
				return Formula.DataToVoltageV2(this.Data[6]);
			}
		}
		public double BOOSTER_OUT_A
		{
			get
			{
				return Formula.DataToAmpV2(this.Data[7]);
			}
		}
		public double BOOSTER_TEMP
		{
			get
			{
				return Formula.DataToTemperature(this.Data[8]);
			}
		}

		//第12字节：布尔模块状态1

		//[7]DCC直流输出：1：打开；0：关闭
		//[6]输出方式：1：DCC输出；0：直流输出
		//[5]直流输出方向：1：正向；0：反向
		//[4]保留
		//[3]保留
		//[2]保留
		//[1]保留
		//[0]保留
		public _DXDCNET_BOOSTER_POWER BOOSTER_ON
		{
			get
			{
				// In the booster group, byte 11 is a status byte; the signal and IR groups read
				// the same byte as data.
				if ((this.Data[11] & 0x80) == 0x80)
				{
					return _DXDCNET_BOOSTER_POWER.ON;
				}
				else
				{
					return _DXDCNET_BOOSTER_POWER.OFF;
				}
			}
		}

		public _DXDCNET_BOOSTER_OUTPUT_MODE BOOSTER_MODE
		{
			get
			{
				// Here a set bit 6 means DCC, which is the opposite of the booster power commands,
				// where a set bit 6 means DC.
				if ((this.Data[11] & 0x40) == 0x40)
				{
					return _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC;
				}
				else
				{
					return _DXDCNET_BOOSTER_OUTPUT_MODE.V_DC;
				}
			}
		}
		//直流状态时，输出方向。也就是直流电正负电压输出
		public _DXDCNET_BOOSTER_DC_DIRECTION BOOSTER_DC_DIR
		{
			get
			{
				if ((this.Data[11] & 0x20) == 0x20)
				{
					return _DXDCNET_BOOSTER_DC_DIRECTION.POSITIVE;
				}
				else
				{
					return _DXDCNET_BOOSTER_DC_DIRECTION.NEGATIVE;
				}
			}
		}
		public double SIGNAL_SET_V
		{
			get
			{
				return Formula.DataToVoltageV2(this.Data[5]);
			}
		}
		public double SIGNAL_OUT_V
		{
			get
			{
				return Formula.DataToVoltageV2(this.Data[6]);
			}
		}
		public double SIGNAL_OUT_A
		{
			get
			{
				return Formula.DataToAmpV2(this.Data[7]);
			}
		}

		public string SINGAL_STATUS
		{
			get
			{
				// Bytes 8 to 11 become eight 4-bit binary groups, high nibble first, joined by
				// underscores and ending in "(1)". Byte 8 = 0xA5 starts the text with
				// "1010_0101_", and PadLeft keeps leading zeros so 0x1 prints as 0001.
				string str = Convert.ToString((this.Data[8] & 0xF0) >> 4, 2).PadLeft(4, '0') + "_";
				str += Convert.ToString(this.Data[8] & 0x0F, 2).PadLeft(4, '0') + "_";
				str += Convert.ToString((this.Data[9] & 0xF0) >> 4, 2).PadLeft(4, '0') + "_";
				str += Convert.ToString(this.Data[9] & 0x0F, 2).PadLeft(4, '0') + "_";
				str += Convert.ToString((this.Data[10] & 0xF0) >> 4, 2).PadLeft(4, '0') + "_";
				str += Convert.ToString(this.Data[10] & 0x0F, 2).PadLeft(4, '0') + "_";
				str += Convert.ToString((this.Data[11] & 0xF0) >> 4, 2).PadLeft(4, '0') + "_";
				str += Convert.ToString(this.Data[11] & 0x0F, 2).PadLeft(4, '0') + "(1)";
				return str;
			}
		}
		public double SWITCH_SET_V
		{
			get
			{
				return Formula.DataToVoltageV2(this.Data[5]);
			}
		}

		public double SWITCH_OUT_V
		{
			get
			{
				return Formula.DataToVoltageV2(this.Data[6]);
			}
		}

		public double SWITCH_OUT_A
		{
			get
			{
				return Formula.DataToAmpV2(this.Data[7]);
			}
		}

		public byte SWITCH_STATUS
		{
			get
			{
				return this.Data[8];
			}
		}
		public UInt16 BLOCK_STATUS
		{
			get
			{
				// The high byte comes first, so bytes 0x12 0x34 give 0x1234.
				return (UInt16)((this.Data[8] << 8) + this.Data[9]);
			}
		}

		public double IR_SET_V
		{
			get
			{
				return Formula.DataToVoltageV2(this.Data[5]);
			}
		}
		public double IR_OUT_V
		{
			get
			{
				return Formula.DataToVoltageV2(this.Data[6]);
			}
		}
		public double IR_OUT_A
		{
			get
			{
				return Formula.DataToAmpV2(this.Data[7]);
			}
		}
		public UInt32 IR_STATUS
		{
			get
			{
				// Bytes 8 to 11 are combined high byte first, so 00 01 02 03 gives 0x00010203.
				return (UInt32)((this.Data[8] << 24) + (this.Data[9] << 16) + (this.Data[10] << 8) + this.Data[11]);
			}
		}

		#endregion
	}
}
