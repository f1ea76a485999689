/*
 * Builds and reads an 11-byte ID assignment frame. Bytes 5 to 8 hold four MAC bytes in the given
 * order, byte 9 holds a 7-bit ID, and byte 10 is the checksum.
 */
using System;
using EvneVia.V2;

namespace EvneVia.V3
{
	/// <summary>
	/// 主机与手柄设备通讯的设备地址分配以及MAC帧提取，只可以在PC与车站通讯中传送。
	///  选择设备：0x0600
	///  身份分配：0x0C
	///  MAC高字节：4byte
	///  新身份：    1byte
	//   数据：  7E
	//			 06
	//			 00
	//			 0C
	//			 23				MAC高字节
	//			 10				MAC高字节
	//			 09				MAC高字节
	//			 B8				MAC高字节
	//			 03				新身份
	//			 2D				XOR 校验
	/// </summary>
	public class enpkgThrottleIDAssign : GaltalixNet_Packet
	{
		public enpkgThrottleIDAssign(_DXDCNET_MAC_ADDRESS_TYPE address_type, byte[] mac_head, byte id)
			: base(11)
		{
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION;
			this.Device_Address = 0;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_NETID_ASSIGN;
			this.Mac_Head = mac_head;
			this.Throttle_ID = id;
			this.VerifyData();
		}

		public enpkgThrottleIDAssign()
			: base(11)
		{
		}

		public enpkgThrottleIDAssign(GaltalixNet_Packet packet)
			: base(packet)
		{
		}

		public byte[] Mac_Head
		{
			get
			{
				byte[] address = new byte[4];
				address[0] = this.Data[5];
				address[1] = this.Data[6];
				address[2] = this.Data[7];
				address[3] = this.Data[8];
				return address;
			}
			set
			{
				// Arrays that are not exactly 4 bytes long are ignored and the bytes keep their
				// values; a null array throws NullReferenceException.
				if (value.Length == 4)
				{
					this.Data[5] = value[0];
					this.Data[6] = value[1];
					this.Data[7] = value[2];
					this.Data[8] = value[3];
				}
			}
		}

		public byte Throttle_ID
		{
			get
			{
				return Convert.ToByte(this.Data[9] & 0x7F);
			}
			set
			{
				// Only the low 7 bits are kept, so 0x83 is stored as 0x03.
				this.Data[9] = Convert.ToByte(value & 0x7F);
			}
		}
	}
}
