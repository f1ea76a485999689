/*
 * Builds a 7-byte booster alarm frame: byte 5 carries the alarm value and byte 6 the checksum.
 */
namespace EvneVia.V2
{
	//-----------------------------------------------------------------------------------------------------------------------------
	//  Class Type: GaltalixNetCommand  -- 布尔报警指令

	//   数据块：7E
	//			 05
	//			 00
	//			 80
	//			 02
	//			 FB		XOR 校验


	public class enpkgBoosterAlarm : GaltalixNet_Packet
	{
		public enpkgBoosterAlarm(byte address, byte alarm)
			: base(7)
		{
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_BOOSTER;
			this.Device_Address = address;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERALARM;
			this.Alarm = alarm;
			this.VerifyData();
		}

		public enpkgBoosterAlarm()
			: base(7)
		{
		}

		/// <summary>
		/// The frame allocated by base(7) is dropped, and the given packet's array is shared at
		/// whatever length it has.
		/// </summary>
		public enpkgBoosterAlarm(GaltalixNet_Packet packet)
			: base(7)
		{
			this.Data = packet.Data;
		}

		public byte Alarm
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
	}
}
