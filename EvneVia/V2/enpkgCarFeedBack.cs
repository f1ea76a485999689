/*
 * Holds two frame types. enpkgCarFeedBack is a 10-byte vehicle feedback frame: byte 5 is the
 * vehicle address, bytes 6 and 7 a position with the high byte first, and byte 8 a charge value.
 * enpkgDccPacket sizes its frame from a payload length and copies the payload into bytes 5 onward.
 */
using System;

namespace EvneVia.V2
{
	/// <summary>
	/// -----------------------------------------------------------------------------------------------------------------------------
	///  Class Type: GaltalixNetCommand  -- 车辆反馈数据
	///  车辆地址：1byte
	///  车辆位置：2byte
	///  车辆电量：1byte
	/// </summary>
	public class enpkgCarFeedBack : GaltalixNet_Packet
	{
		public enpkgCarFeedBack(byte car_address, UInt16 car_position, byte car_charge)
			: base(10)
		{
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_WIRELESS_COMMAND_STATION;
			this.Device_Address = 0;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_CAR_FEEDBACK;
			this.Car_Address = car_address;
			this.Car_Position = car_position;
			this.Car_Charge = car_charge;
			this.VerifyData();
		}

		public enpkgCarFeedBack()
			: base(10)
		{
		}

		public enpkgCarFeedBack(GaltalixNet_Packet packet)
			: base(packet)
		{
		}

		public byte Car_Address
		{
			get
			{
				return this.Data[5];
			}
			set
			{
				this.Data[5] = value;
			}
		}

		public UInt16 Car_Position
		{
			get
			{
				// The high byte comes first, so bytes 01 2C give 300.
				return Convert.ToUInt16(this.Data[6] * 256 + this.Data[7]);
			}
			set
			{
				this.Data[6] = Convert.ToByte(value / 256);
				this.Data[7] = Convert.ToByte(value % 256);
			}
		}

		public byte Car_Charge
		{
			get
			{
				return this.Data[8];
			}
			set
			{
				this.Data[8] = value;
			}
		}
	}

	public class enpkgDccPacket : GaltalixNet_Packet
	{
		public enpkgDccPacket(byte device_address, int length, byte[] packet)
		{
			// The frame is length + 6 bytes and the length nibble records length + 4, so length
			// can be at most 11 before the nibble overflows. For length 3, the frame is 9 bytes,
			// with the payload in bytes 5 to 7 and the checksum in byte 8.
			this.Data = new byte[length + 6];
			this.Data[0] = 0xff;
			this.Data[1] = 0xff;
			if (length > 0)
				this.Packet_Length = length + 6 - 2;

			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
			this.Device_Address = device_address;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DCC_PACKET;
			this.DCCPacket = packet;
			this.VerifyData();
		}

		public byte[] DCCPacket //发送的数据包体
		{
			get
			{
				byte[] packet = new byte[this.Packet_Length + 2 - 6];
				for (int i = 5; i < this.Packet_Length + 1; i++)
				{
					packet[i - 5] = this.Data[i];
				}
				return packet;
			}
			set
			{
				// A value whose size is not Packet_Length - 4 is ignored, which leaves the payload
				// bytes zero.
				if (value.Length == (this.Packet_Length + 2 - 6))
				{
					for (int i = 5; i < (this.Packet_Length + 1); i++)
					{
						this.Data[i] = value[i - 5];
					}
				}
			}
		}
	}
}
