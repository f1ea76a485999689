/*
 * Builds or wraps the 8-byte booster power command: a target address in Data[5], an output code
 * from BOOSTER_OUTPUT_V in Data[6] and the XOR check byte of Data[2] through Data[6] in Data[7].
 */
namespace EvneVia.V1
{
    public enum BOOSTER_OUTPUT_V:byte
    {
         V_NORMAL=0x00,
         V_12=0x01,
         V_16=0x02,
         V_18=0x03,
         V_OFF=0x07  //停止
    }
    public class enpkgTrackPower : GaltalixNet_Packet
    {
        public enpkgTrackPower(byte address, byte target_address, BOOSTER_OUTPUT_V output):
            base(8)
        {
            this.Data[0] = this.Data[1] = 0xff;
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = address;
            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER;
            this.Packet_Length = 0X06;
            this.Target_Address = target_address;
            this.OUTPUT_V = output;
            this.Data[7] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6]);
        }
        public enpkgTrackPower():base(8) { }


        public enpkgTrackPower(GaltalixNet_Packet pkg):
            base(8)
        {
            // Takes the given packet's buffer with no length check, so a buffer shorter than seven
            // bytes makes Target_Address or OUTPUT_V throw.
            Data = pkg.Data;
        }
        public byte Target_Address
        {
            get
            {
                return (Data[5]);
            }
            set
            {
                Data[5] = value;
            }
        }
        public BOOSTER_OUTPUT_V OUTPUT_V
        {
            get
            {
                // The whole byte is cast, so a value outside the listed codes comes back as an
                // unnamed enum value.
                return ((BOOSTER_OUTPUT_V)Data[6]);
            }
            set
            {
                Data[6] = (byte)value;
            }
        }

    }
}
