using EvneVia.V2;

namespace EvneVia.V3
{
	/// <summary>
	/// This packet is used to control the power output of the track. One command will activate the
	///	power output and another will turn off the power to the track.
	/// BOOSTERPOWER
	/// --- Data1  <=  Target Address
	/// --- Data2  <=  Output Mode
	/// --- ChekSUM
	/// </summary>
	public class enpkgTrackPower : GaltalixNet_Packet
	{
		/// <summary>
		/// Built with size 8 rather than the 9 of enpkgBoosterPowerDCC. It holds a full-byte target
		/// at Data[5] and the output level at Data[6], with no power or mode flags.
		/// </summary>
		public enpkgTrackPower(byte address, byte target_address, _DXDCNET_BOOSTER_OUTPUT_V output)
			: base(8)
		{
			this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
			this.Device_Address = address;
			this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER;
			this.Target_Address = target_address;
			this.OUTPUT_V = output;
			this.VerifyData();
		}

		public enpkgTrackPower()
			: base(8)
		{

		}

		public enpkgTrackPower(GaltalixNet_Packet packet)
			: base(packet)
		{
		}

		public byte Target_Address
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

		public _DXDCNET_BOOSTER_OUTPUT_V OUTPUT_V
		{
			get
			{
				return (_DXDCNET_BOOSTER_OUTPUT_V)this.Data[6];
			}
			set
			{
				// Raw enum byte. Received values outside the enum still cast back.
				this.Data[6] = (byte)value;
			}
		}

	}
}
