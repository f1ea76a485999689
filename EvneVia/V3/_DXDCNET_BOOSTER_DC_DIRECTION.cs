/*
 * Byte codes for positive or negative booster DC direction.
 */
namespace EvneVia.V3
{
    public enum _DXDCNET_BOOSTER_DC_DIRECTION : byte
    {
        POSITIVE = 0X01,
        NEGATIVE = 0X00,
    }
}
