/*
 * Byte codes choosing DCC or DC output mode for a booster.
 */
namespace EvneVia.V3
{
    public enum _DXDCNET_BOOSTER_OUTPUT_MODE : byte
    {
        V_DCC = 0,
        V_DC = 0x01
    }
}
