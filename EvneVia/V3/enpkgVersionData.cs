using EvneVia.V2;

namespace EvneVia.V3
{
	/// <summary>
	/// -----------------------------------------------------------------------------------------------------------------------------
	///  Class Type: GaltalixNetCommand  -- 软硬件版本响应指令
	///  选择设备：0x5300
	///  硬件版本：1byte
	///  软件版本：1byte
	//   数据：  7E
	//			 53
	//			 00
	//			 01
	//			 65				硬件版本
	//			 32				XOR 校验
	/// </summary>
	public class enpkgVersionData : GaltalixNet_Packet
	{
		/// <summary>
		/// Read-only view of a received packet. The hardware version is at Data[5] and the software
		/// version at Data[6], both raw bytes.
		/// </summary>
		public enpkgVersionData(GaltalixNet_Packet packet)
			: base(packet)
		{
		}

		public byte Hardware_Version
		{
			get
			{
				return this.Data[5];
			}
		}

		public byte SoftWare_Version
		{
			get
			{
				return this.Data[6];
			}
		}
	}
}
