using EvneVia.V2;

namespace EvneVia.V3
{
	/// <summary>
	/// -----------------------------------------------------------------------------------------------------------------------------
	///  Class Type: GaltalixNetCommand  -- 软硬件版本请求指令
	///  选择设备：0x4300
	///  目标：1byte
	///  目标地址：1byte
	//   数据：  7E
	//			 43
	//			 00
	//			 81				目标设备
	//			 03				目标地址
	//			 C3				XOR 校验
	/// </summary>
	public class enpkgVersionRequest : GaltalixNet_Packet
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
		///	<param name="target_type">命令的对象，属于_DXDCNET_DEVICE_TYPE类型
		///								0：接收模块（T_FEEDBACK，有别于接收节点模块）
		///								1：对节点模块（范围较大包括除接收节点以外的所有节点，包括650语音节点、道岔节点、信号机节点、通用节点等都属于节点，用T_SERVER）
		///								2：接收节点模块
		///								8：650命令站（非局域网）
		///								d(13)：局域网命令站模块，显然这个命令是不会有应答的（因为局域网可以存在多个模块，而UART应答接收不知道应答的是哪个模块的）
		///								用得最多的是用得最多的是用0（T_FEEDBACK），1（T_SERVER）</param>
		///	<param name="target_address">命令的目标地址，
		///								 0：接收局域网所有节点的信号
		///								 1~239:接收对应地址节点的信号
		///								 240~255:接收局域网所有节点的信号
		///								 -------------------------------------------
		///								 通俗讲就是如果target_device_type==T_FEEDBACK,就应该填0，也就是说地址基本上不对接收节点没效
		///								 而target_device_type==T_SERVE,可以填0，表示接收局域网所有节点，如果特地针对节点地址访问，就根据实际151节点的地址填写</param>
		public enpkgVersionRequest(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address)
			: base(8)
		{
			// Eight-byte request. Only Data[5] (low nibble) and Data[6] carry fields.
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
			this.Device_Address = address;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_VERSION_REQUEST;
			this.Target_Device_Type = target_type;
			this.Target_Address = target_address;
			this.VerifyData();
		}

		public enpkgVersionRequest()
			: base(8)
		{
		}

		public _DXDCNET_DEVICE_TYPE Target_Device_Type
		{
			get
			{
				// Only the low nibble is read. Nothing in this class writes the high nibble.
				return (_DXDCNET_DEVICE_TYPE)(byte)(this.Data[5] & 0x0F);
			}
			set
			{
				// The value is not masked, so a type above 0x0F lands in the high nibble and does
				// not read back.
				this.Data[5] = (byte)((byte)value | (this.Data[5] & 0xF0));
			}
		}

		public byte Target_Address
		{
			get
			{
				return this.Data[6];
			}
			set
			{
				// The whole byte is taken as given. 0 and 240-255 address every node, as in the
				// parameter notes.
				this.Data[6] = value;
			}
		}
	}
}
