using EvneVia.V2;

namespace EvneVia.V3
{
	/// <summary>
	/// 主机与手柄设备通讯的设备地址分配以及MAC帧提取，只可以在PC与车站通讯中传送。
	///  选择设备：0x2000
	///  身份请求：0x0C
	///  MAC：    12byte
	//   数据：  7E
	//			 20
	//			 00
	//			 0C
	//			 23				MAC高字节
	//			 1C				MAC高字节
	//			 09				MAC高字节
	//			 B9				MAC高字节
	//			 9E				MAC低字节
	//			 F1				MAC低字节
	//			 3B				MAC低字节
	//			 6C				MAC低字节
	//			 96				MAC低字节1
	//			 8A				MAC低字节2
	//			 8F				MAC低字节3
	//			 DF				MAC低字节4
	//			 A1				XOR 校验
	/// </summary>
	public class enpkgThrottleIDRequest : GaltalixNet_Packet
	{
		public enpkgThrottleIDRequest(byte[] mac)
			: base(16)
		{
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
			// Copies exactly 12 MAC bytes into Data[3] to Data[14]. A shorter or null array
			// throws, and extra bytes are ignored.
			for (int i = 0; i < 12; i++)
			{
				this.Data[i + 3] = mac[i];
			}
			this.VerifyData();
		}
	}
}
