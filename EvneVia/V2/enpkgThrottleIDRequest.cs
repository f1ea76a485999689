/*
 * Builds a 16-byte throttle ID request holding a 12-byte MAC in Data[3] to Data[14], then calls
 * VerifyData.
 */
namespace EvneVia.V2
{
    /// <summary>
    /// 调速器ID请求 T->C
    /// </summary>
    public class enpkgThrottleIDRequest : GaltalixNet_Packet
    {
        public enpkgThrottleIDRequest(byte[] mac)
            : base(16)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            for (int i = 0; i < 12; i++)
            {
                Data[i+3] = mac[i];
            }
            VerifyData();
        }
    }
}
