/*
 * Builds and reads a 9-byte vehicle control frame. Byte 5 is the vehicle address, byte 6 the
 * speed, byte 7 eight function flags with function i in bit i, and byte 8 the checksum.
 */
using System;

namespace EvneVia.V2
{
	/// <summary>
	/// -----------------------------------------------------------------------------------------------------------------------------
	///  Class Type: GaltalixNetCommand  -- 车辆控制命令
	///  选择命令：0x15
	///  数据块：4byte
	//           7E
	//			 15
	//			 85
	//			 82
	//			 03
	//			 44
	//			 3F
	//			 40
	//			 06		XOR 校验
	/// </summary>
	public class enpkgCarControl : GaltalixNet_Packet
	{
		public enpkgCarControl(byte source_address, byte car_address, byte car_speed, bool[] car_function)
			: base(9)
		{
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
			this.Device_Address = source_address;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_CAR_CONTROL;
			this.Car_Address = car_address;
			this.Car_Speed = car_speed;
			this.Car_Function = car_function;
			this.VerifyData();
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		public enpkgCarControl()
			: base(9)
		{
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="packet"></param>
		public enpkgCarControl(GaltalixNet_Packet packet)
			: base(packet)
		{
		}

		public byte Car_Address
		{
			get
			{
				return Data[5];
			}
			set
			{
				Data[5] = value;
			}
		}

		public byte Car_Speed
		{
			get
			{
				return Data[6];
			}
			set
			{
				Data[6] = value;
			}
		}

		public bool[] Car_Function
		{
			get
			{
				// The array has 13 slots, but only the first 8 come from byte 7, so slots 8 to 12
				// are always false.
				bool[] fundata = new bool[13];
				if ((Data[7] & 0x01) > 0) fundata[0] = true; else fundata[0] = false;
				if ((Data[7] & 0x02) > 0) fundata[1] = true; else fundata[1] = false;
				if ((Data[7] & 0x04) > 0) fundata[2] = true; else fundata[2] = false;
				if ((Data[7] & 0x08) > 0) fundata[3] = true; else fundata[3] = false;
				if ((Data[7] & 0x10) > 0) fundata[4] = true; else fundata[4] = false;
				if ((Data[7] & 0x20) > 0) fundata[5] = true; else fundata[5] = false;
				if ((Data[7] & 0x40) > 0) fundata[6] = true; else fundata[6] = false;
				if ((Data[7] & 0x80) > 0) fundata[7] = true; else fundata[7] = false;
				return fundata;
			}
			set
			{
				// Only the first 8 entries are applied, and bits without an entry keep their
				// value, so {true, false, true} on a zero byte gives 0x05. A null array throws
				// NullReferenceException.
				for (int i = 0; i < value.Length && i < 8; i++)
				{
					if (value[i])
						Data[7] |= Convert.ToByte(1 << i);
					else
					{
						// ~(1 << i) is a negative int; masking it with 0xFF brings it into byte
						// range so Convert.ToByte does not throw.
						Data[7] &= Convert.ToByte((~(1 << i)) & 0xFF);
					}
				}
			}
		}
	}
}
