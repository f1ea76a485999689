/*
 * Builds a 16-byte throttle ID request from the first twelve bytes of mac, placed at Data[3]
 * through Data[14], with the XOR of Data[2] through Data[14] last; a shorter array throws.
 */
namespace EvneVia.V1
{
    public class enpkgThrottleIDRequest : GaltalixNet_Packet
    {
        public enpkgThrottleIDRequest(byte[] mac):
            base(16) 
        {
            this.Data[0] = this.Data[1] = 0xff;
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Packet_Length = 0X0e;
            for (int i = 0; i < 12; i++)
            {
                Data[3 + i] = mac[i];
            }
            this.Data[15] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7] 
                ^ Data[8] ^ Data[9] ^ Data[10] ^ Data[11] ^ Data[12] ^ Data[13] ^ Data[14]);
        }
    }
}
