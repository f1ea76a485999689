/*
 * Builds an 11-byte update data frame. Byte 5 packs an address flag in bit 7 and a 7-bit length
 * below it, bytes 6 to 9 carry four data bytes, and byte 10 is the checksum.
 */
using EvneVia.V2;

namespace EvneVia.V3
{
	/// <summary>
	/// -----------------------------------------------------------------------------------------------------------------------------
	///  Class Type: GaltalixNetCommand  -- 在线更新数据包
	///  选择设备：0x5800
	///  对象地址：1byte
	///  数据长度与传输地址选择：1byte
	///  更新数据：  4byte
	//   数据：  7E
	//			 58
	//			 00
	//			 80				对象地址
	//			 A2				数据长度(1~4)与传输地址选择(高bit）
	//			 00				数据00
	//			 01				数据01
	//			 02				数据02
	//			 03				数据03
	//			 3E				XOR 校验
	/// </summary>
	public class enpkgUpdateData : GaltalixNet_Packet
	{
		public enpkgUpdateData(byte address, bool is_address, byte length, byte[] data)
			: base(11)
		{
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
			this.Device_Address = address;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_UPDATE_DATA;
			this.Is_Address = is_address;
			this.Length = length;
			this.Update_Data = data;
			this.VerifyData();
		}

		public enpkgUpdateData()
			: base(11)
		{
		}

		public bool Is_Address
		{
			get
			{
				return (this.Data[5] & 0x80) > 0;
			}
			set
			{
				if (value)
					this.Data[5] |= 0x80;
				else
					this.Data[5] &= 0x7F;
			}
		}

		public byte Length
		{
			get
			{
				return (byte)(this.Data[5] & 0x7F);
			}
			set
			{
				// & binds tighter than |, so bit 7 is kept and the low 7 bits of the value fill
				// the rest; a set flag with length 2 gives 0x82.
				this.Data[5] = (byte)((this.Data[5] & 0x80) | value & 0x7F);
			}
		}

		public byte[] Update_Data
		{
			get
			{
				byte[] address = new byte[4];
				address[0] = this.Data[6];
				address[1] = this.Data[7];
				address[2] = this.Data[8];
				address[3] = this.Data[9];
				return address;
			}
			set
			{
				// Only 4-byte arrays are copied, whatever Length says; other sizes leave bytes 6
				// to 9 unchanged.
				if (value.Length == 4)
				{
					this.Data[6] = value[0];
					this.Data[7] = value[1];
					this.Data[8] = value[2];
					this.Data[9] = value[3];
				}
			}
		}
	}
}
