using EvneVia.V2;

namespace EvneVia.V3
{
	/// <summary>
	/// -----------------------------------------------------------------------------------------------------------------------------
	///  Class Type: GaltalixNetCommand  -- 在线更新请求包
	///  选择设备：0x4800
	///  对象地址：1byte
	///  更新方式：1byte
	///  目标:    1byte
	//   数据：  7E
	//			 48
	//			 00
	//			 80				对象地址
	//			 01				更新方式
	//			 08				目标设备类型
	//			 80				目标地址
	//			 CD				XOR 校验
	/// </summary>
	public class enpkgUpdateRequest : GaltalixNet_Packet
	{
		/// <summary>
		/// 构造命令指令,用于向对象发送命令请求
		/// </summary>
		/// <param name="address">源地址，也即发送源的地址
		///								 主机地址PC：0
		///								 050D局域网接收卡：1
		///								 010D局域网接受卡：1
		///								 050D局域网命令站模块：0
		///								 010D局域网命令站主机:0
		///								 一般节点：144~159(0x90~0x9F)</param>
		/// <param name="update_mode">更新模式
		///								 DXDCNET_UPDATE_MASTER_SEARCH  = 0x00,
		///								 DXDCNET_UPDATE_REQUEST        = 0x01,
		///								 DXDCNET_UPDATE_MASTER_REQUEST = 0x02,
		///								 DXDCNET_UPDATE_FINISH         = 0x09</param>
		/// <param name="target_device_type">目标设备类型:
		///								 00:接收模块（DXDCNET_DEVICE_TYPE.T_FEEDBACK，用于对211模块在线更新，有别于通用节点）
		///								 01:节点（一般指650D系列模块，包括DXDCNET_DEVICE_TYPE.T_SERVER、T_TURNOUT、T_SWITCH、T_TRACK_CHECK、T_WORK_TRACK、T_SIGNAL等）
		///								 02:接收模块（DXDCNET_DEVICE_TYPE.T_FEEDBACKUSB，用于从局域网接收模块往211模块在线更新）
		///								 07:布尔模块，用于软件升级DCC1003 / DCC1003-2B模块的V2.00OTA段程序
		///								 08:指令站（DXDCNET_DEVICE_TYPE.T_COMMAND_STATION，用于对650指令站的在线更新）
		///								 09:布尔模块（DXDCNET_DEVICE_TYPE.T_BOOSTER，数据格式不同于正常的DCC1003/DCC1003-2B，软盘未提供，应该不用了）
		///								 0C:手柄（DXDCNET_DEVICE_TYPE.T_THROTTLE,数据格式不同于正常的DCC1003/DCC1003-2B，软盘未提供,应该不用了）
		///								 0D:局域网指令站（DXDCNET_DEVICE_TYPE.T_WIRELESS_COMMAND_STATION，访问650指令站在线更新的中间升级单元）
		///								 15~1F:供程序更新器程序更新使用</param>
		/// <param name="target_address">目标地址：
		///								 0：接收局域网所有节点的信号
		///								 1~239：接收对应地址节点的信号
		///								 255：接收局域网所有节点的信号
		///								 1~239：        接收局域网对应地址节点的信号
		///								 -----------------------------------------
		///								 当target_device_type == DXDCNET_DEVICE_TYPE.T_WIRELESS_COMMAND_STATION时：
		///								 target_address:1~239，XY坐标地址
		///								 240~244，X值，可以理解为只对X列，1~15的模块有效
		///								 1~239，Y值，可以理解为z只对Y行，1~16的模块有效
		///								 250~254：C值，可以理解为对某C同一个坐标的模块有效，C指的是切换坐标
		///								 255：接收局域网所有节点的信号</param>
		public enpkgUpdateRequest(byte address, _DXDCNET_UPDATE_MODE update_mode, _DXDCNET_DEVICE_TYPE target_device_type, byte target_address)
			: base(8)
		{
			// The header marks this sender as a throttle at the given address, whatever the target
			// is.
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
			this.Device_Address = address;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_UPDATE_REQUEST;
			// The mode and type share Data[5]. Each setter keeps the other's bits, so they can be
			// written in either order if both stay in range.
			this.Update_Mode = update_mode;
			this.Target_Device_Type = target_device_type;
			this.Target_Address = target_address;
			this.VerifyData();
		}

		public enpkgUpdateRequest()
			: base(8)
		{
		}

		public _DXDCNET_UPDATE_MODE Update_Mode
		{
			get
			{
				// The mode sits in bits 6-4, so only 0-7 read back. Bit 7 is outside the mask.
				return (_DXDCNET_UPDATE_MODE)(byte)((this.Data[5] & 0x70) >> 4);
			}
			set
			{
				// A mode of 8 or more sets bit 7, which the getter ignores.
				this.Data[5] = (byte)(((byte)value << 4) | (this.Data[5] & 0x8F));
			}
		}

		public _DXDCNET_DEVICE_TYPE Target_Device_Type
		{
			get
			{
				return (_DXDCNET_DEVICE_TYPE)(byte)(this.Data[5] & 0x0F);
			}
			set
			{
				// The value is not masked, so a type above 0x0F is ORed into the mode bits.
				this.Data[5] = (byte)((byte)value | (this.Data[5] & 0xF0));
			}
		}

		public byte Target_Address
		{
			get
			{
				// The whole byte is the address. How it is read depends on the target type, as in
				// the parameter notes above.
				return this.Data[6];
			}
			set
			{
				this.Data[6] = value;
			}
		}
	}
}
