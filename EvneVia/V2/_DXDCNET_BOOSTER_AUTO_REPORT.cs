/*
 * Byte codes switching a booster's automatic reporting on or off.
 */
namespace EvneVia.V2
{
    public enum _DXDCNET_BOOSTER_AUTO_REPORT:byte
    {
        ON=0X01,
        OFF=0X00
    }
}
