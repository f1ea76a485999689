/*
 * Builds and reads a 9-byte switch control frame. The target address is stored high byte first in
 * bytes 5 and 6, unlike the low-byte-first accessory frame, and the on and left flags sit in bits
 * 7 and 6 of byte 7.
 */
using System;
using EvneVia.V2;

namespace EvneVia.V3
{
	/// <summary>
	/// -----------------------------------------------------------------------------------------------------------------------------
	///  Class Type: GaltalixNetCommand  -- 进站、出站信号机接发车控制指令
	///  对象地址：2byte
	//   数据：  对象地址高byte(最高bit为1）
	//			 对象地址低byte
	//			 数据字节：[7]开关状态；[6]方向
	//			 XOR 校验
	/// </summary>
	public class enpkgSwitchControl : GaltalixNet_Packet
	{
		public enpkgSwitchControl(byte address, UInt16 target_address, bool isleft)
			: base(9)
		{
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_SWITCH_CONTROL;
			this.Device_Address = address;
			this.Target_Address = target_address;
			// This constructor always sets the on flag; only the direction comes from the caller.
			this.Is_Open = true;
			this.Is_Left = isleft;
			this.VerifyData();
		}

		public enpkgSwitchControl()
			: base(9)
		{

		}

		public enpkgSwitchControl(GaltalixNet_Packet packet)
			: base(packet)
		{
		}

		public UInt16 Target_Address
		{
			get
			{
				return Convert.ToUInt16((this.Data[5] & 0x7F) * 256 + this.Data[6]);
			}
			set
			{
				this.Data[6] = Convert.ToByte(value % 256);
				// Bit 7 of the high byte is always set, and the getter masks it off, so 300 is
				// written as 81 2C and reads back as 300.
				this.Data[5] = (byte)(Convert.ToByte(value / 256) | 0x80);
			}
		}

		public bool Is_Open
		{
			get
			{
				return (this.Data[7] & 0x80) > 0;
			}
			set
			{
				if (value)
					this.Data[7] |= 0x80;
				else
					this.Data[7] &= 0x7F;
			}
		}

		public bool Is_Left
		{
			get
			{
				return (this.Data[7] & 0x40) > 0;
			}
			set
			{
				if (value)
					this.Data[7] |= 0x40;
				else
					this.Data[7] &= 0xBF;
			}
		}
	}
}
