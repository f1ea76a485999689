/*
 * Byte codes switching booster power on or off: on is 1.
 */
namespace EvneVia.V2
{
    public enum _DXDCNET_BOOSTER_POWER:byte
    {
        ON=0x01,
        OFF=0x00
    }
}
