/*
 * Wraps one network frame in a byte array and gives named access to its header; subclasses add
 * accessors for one command's parameter bytes. Bytes 0 and 1 are 0xFF, byte 2 packs the device
 * type in its high nibble and the length in its low nibble, byte 3 is the device address, byte 4
 * the command type, and the last byte an XOR checksum. Callers set every field first and call
 * VerifyData last, because any later write leaves the checksum stale.
 */
using System;
using EvneVia.V3;

namespace EvneVia.V2
{
	/// <summary>
	///                                   数据打包格式
	///   -------------------------------------------------------------------------
	///   |t1000_PKG = 0xFF|t1000_Client_Type(0)|t1000_Length|t1000_ClientAddress(3)
	///   -------------------------------------------------------------------------
	///   |t1000_Function_Type(4)|t1000_Parameter_data(5~n-1)|t1000_PKG_XOR(n)      -
	///   -------------------------------------------------------------------------
	///   n = 5,6...19 
	/// </summary>
	public class GaltalixNet_Packet
	{
		/// <summary>
		/// xdcnet的包体数据，一个数据通讯包
		/// </summary>
		public byte[] Data;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="size"></param>
		public GaltalixNet_Packet(int size)
		{
			// For sizes of 5 or more, the length nibble records size - 2, so 9 bytes gives 7.
			// Sizes above 17 give 16 or more, which the Packet_Length setter rejects with
			// ArgumentOutOfRangeException.
			this.Data = new byte[size];
			this.Data[0] = 0xff;
			this.Data[1] = 0xff;
			if (size >= 5)
				this.Packet_Length = size - 2;
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		public GaltalixNet_Packet()
		{
			this.Data = new byte[16];
			this.Data[0] = 0xff;
			this.Data[1] = 0xff;
			this.Packet_Length = 14;
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="packet"></param>
		public GaltalixNet_Packet(GaltalixNet_Packet packet)
		{
			// The array is shared, not copied, so writes through either object change both.
			// Subclasses use this to reinterpret a received frame in place.
			this.Data = packet.Data;
		}

		/// <summary>
		/// 管理EXDCNET所连接的设备类型
		/// </summary>
		public _DXDCNET_DEVICE_TYPE Device_Type
		{
			get
			{
				return (_DXDCNET_DEVICE_TYPE)(byte)((Data[2] & 0xF0) >> 4);
			}
			set
			{
				// Clearing the high nibble first keeps the length nibble. Enum values above 15
				// push the shifted result past 255, and Convert.ToByte then throws
				// OverflowException.
				Data[2] = Convert.ToByte(Data[2] & 0x0F);
				Data[2] = Convert.ToByte(Data[2] | Convert.ToByte(value) << 4);
			}
		}

		/// <summary>
		/// 命令类型,也可视为功能类型
		/// </summary>
		public _DXDCNET_COMMAND_TYPE Command_Type
		{
			get
			{
				return (_DXDCNET_COMMAND_TYPE)this.Data[4];
			}
			set
			{
				this.Data[4] = (byte)value;
			}
		}

		/// <summary>
		/// 设备地址
		/// </summary>
		public byte Device_Address
		{
			get
			{
				return this.Data[3];
			}
			set
			{
				this.Data[3] = value;
			}
		}

		/// <summary>
		/// 包长度,也可视为功能数据长度
		/// </summary>
		public int Packet_Length
		{
			get
			{
				return this.Data[2] & 0x0F;
			}
			set
			{
				if (value < 16)
				{
					// Only the low nibble is cleared, so Device_Type survives. Together with the
					// Device_Type setter, this lets the two fields be written in either order.
					this.Data[2] = Convert.ToByte((Data[2] & 0xF0));
					this.Data[2] = Convert.ToByte((Data[2] | Convert.ToByte(value)));
				}
				else
					throw new ArgumentOutOfRangeException("value");
			}
		}

		/// <summary>
		/// 计算包校验和,将除最后一位外的所有数据进行异或计算,结果保存到最后一位
		/// </summary>
		public void VerifyData()
		{
			// Frames of 5 bytes or fewer get no checksum and are left unchanged.
			if (this.Data.Length <= 5)
				return;
			// The two 0xFF header bytes cancel in the XOR, so the result equals the XOR of byte 2
			// through the second-to-last byte.
			byte b = this.Data[0];
			for (int i = 1; i < this.Data.Length - 1; i++)
			{
				b = (byte)(b ^ this.Data[i]);
			}
			this.Data[Data.Length - 1] = b;
		}

		/// <summary>
		/// XDCNET包数据转换字符串
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string str = "";
			// Only accessory control and booster power commands get a text prefix; other commands
			// print just the bracketed hex. The wrappers share this frame's array, so nothing is
			// copied.
			switch (this.Command_Type)
			{
				case _DXDCNET_COMMAND_TYPE.T_COMMAND_ACCESSORY_CONTROL:
					enpkgAccessoryControl pkgAccessoryControl = new enpkgAccessoryControl(this);
					str += "附件控制-模块：" + pkgAccessoryControl.Device_Address.ToString() + "-端口：" + pkgAccessoryControl.Target_Address.ToString() + "-状态：" + pkgAccessoryControl.Is_Open.ToString() + "-方向：" + pkgAccessoryControl.Is_Left.ToString();
					break;
				case _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER:
					enpkgTrackPower pkgTrackPower = new enpkgTrackPower(this);
					str += "电源控制-模块：" + pkgTrackPower.Device_Address.ToString() + "-状态" + pkgTrackPower.OUTPUT_V.ToString();
					break;
			}
			str += "[";
			str += this.ToDataString();
			return str + "]";
		}

		/// <summary>
		/// 将包转换为16进制字符
		/// </summary>
		/// <returns></returns>
		public string ToDataString()
		{
			string str = "";
			for (int i = 0; i < this.Data.Length; i++)
			{
				// Each byte becomes two uppercase hex digits, separated by single spaces, so
				// {0xFF, 0x0A} gives "FF 0A". An empty array gives an empty string.
				str = str + (str != "" ? " " : "") + this.Data[i].ToString("X2");
			}
			return str;
		}
	}
}
