/*
 * Decodes a 13-byte loco block frame; the constructor sets only the header, and every other
 * accessor is read-only. Byte 5 packs four flags in bits 7 to 4 and a port in bits 3 to 0. Bytes
 * 6–7 and 10–11 hold addresses with the low byte first, byte 8 packs direction and speed, and byte
 * 9 is a temperature.
 */
using System;

namespace EvneVia.V2
{
	/// <summary>
	/// 字节5：[7]锁闭状态；[6]故障状态；[5]方向标志；[4]速度标志；[3:0]反馈点(端口)
	/// 字节6|字节7：锁块车辆的[低8bit|高7bit]地址，字节7[7]--长地址标志
	/// 字节8：[7]当前运行方向，1--“正向”，0--“反向”；[6:0]当前运行速度
	/// 字节9：车辆温度
	/// 字节10|字节11：应答车辆的[低8bit|高7bit]地址
	/// </summary>
	public class enpkgLocoBlock : GaltalixNet_Packet
	{
		public enpkgLocoBlock(byte source_address, byte car_address, UInt16 car_position, byte car_charge)
			: base(13)
		{
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_FEEDBACK;
			this.Device_Address = source_address;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_BLOCK;
			this.VerifyData();
		}

		public enpkgLocoBlock()
			: base(13)
		{

		}
		public enpkgLocoBlock(GaltalixNet_Packet packet)
			: base(packet)
		{
		}

		public byte Port_Index
		{
			get
			{
				return Convert.ToByte(this.Data[5] & 0x0F);
			}
		}
		public bool Is_Engross
		{
			get
			{
				return ((this.Data[5] & 0x80) > 0);
			}
		}
		public bool Is_Short
		{
			get
			{
				return ((this.Data[5] & 0x40) > 0);
			}
		}
		public bool Is_Direction_Flag
		{
			get
			{
				return ((this.Data[5] & 0x20) > 0);
			}
		}
		public bool Is_Speed_Flag
		{
			get
			{
				return ((this.Data[5] & 0x10) > 0);
			}
		}

		public _DXDCNET_LOCO_DIRECTION Loco_Direction
		{
			get
			{
				return ((this.Data[8] & 0x80) > 0) ? _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F : _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_R;
			}
		}
		public byte Loco_Speed
		{
			get
			{
				return Convert.ToByte(this.Data[8] & 0x7F);
			}
		}
		public byte Loco_Temperature
		{
			get
			{
				return this.Data[9];
			}
		}

		public bool Is_LongAddress
		{
			get
			{
				return ((this.Data[7] & 0x80) > 0);
			}
		}

		public UInt16 Loco_Address
		{
			get
			{
				// Bit 7 of byte 7 is the long address flag and is masked out, so bytes 10 83 give
				// a long address of 3*256+16 = 784.
				return Convert.ToUInt16((this.Data[7] & 0x7F) * 256 + this.Data[6]);
			}
		}

		public UInt16 Loco_Ack_Address
		{
			get
			{
				return Convert.ToUInt16((this.Data[11] & 0x7F) * 256 + this.Data[10]);
			}
		}
	}
}
