/*
 * Builds and reads a 9-byte accessory control frame. Bytes 5 and 6 hold a target address with the
 * low byte first, byte 7 holds the on and left flags in bits 7 and 6, and byte 8 is the checksum.
 * The full constructor fills every field and calls VerifyData last; the other two give an empty
 * frame or a view over an existing one.
 */
using System;

namespace EvneVia.V2
{
	/// <summary>
	/// -----------------------------------------------------------------------------------------------------------------------------
	///  Class Type: GaltalixNetCommand  -- 业务块控制指令
	///  选择命令：0x18
	///  数据块：4byte
	//           7E
	//			 18
	//			 08
	//			 80
	//			 0B
	//			 E3
	//			 CB
	/// </summary>
	public class enpkgAccessoryControl : GaltalixNet_Packet
	{
		/// <summary>
		/// 构造业务命令
		/// </summary>
		/// <param name="address">业务块模块地址：1~63 经150DXDCNET网络发数据时填写0
		///								 备注说明：当构造指令用于向DCC接收模块发送命令时，也叫做附件控制，此时指令只能间接的访问DCC节点模块，原因是块模块以及道岔模块作为命令站所连接的下一层级设备</param>
		/// <param name="target_address">附件模块的端口地址（1~2048）
		///								 备注说明；当构造指令用于向DCC接收模块发送命令时，也叫做附件控制，此时指令只能间接的访问DCC节点模块，原因是块模块以及道岔模块作为命令站所连接的下一层级设备</param>
		/// <param name="isopen">附件设备的控制状态
		///								 true：On
		///								 false:Off</param>
		/// <param name="isleft">附件设备的控制状态，在控制道岔时用到，其他情况忽略此状态
		///								 true：选位
		///								 false:反位</param>
		public enpkgAccessoryControl(byte address, UInt16 target_address, bool isopen, bool isleft)
			: base(9)
		{
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_ACCESSORY_CONTROL;
			this.Device_Address = address;
			this.Target_Address = target_address;
			this.Is_Open = isopen;
			this.Is_Left = isleft;
			this.VerifyData();
		}

		public enpkgAccessoryControl()
			: base(9)
		{
		}

		public enpkgAccessoryControl(GaltalixNet_Packet packet)
			: base(packet)
		{
		}

		public UInt16 Target_Address
		{
			get
			{
				// Bit 7 of byte 6 is masked off, so bytes E8 03 give 3*256+232 = 1000. Addresses
				// from 32768 up read back without their top bit.
				return Convert.ToUInt16((this.Data[6] & 0x7F) * 256 + this.Data[5]);
			}
			set
			{
				this.Data[5] = Convert.ToByte(value % 256);
				this.Data[6] = Convert.ToByte(value / 256);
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
