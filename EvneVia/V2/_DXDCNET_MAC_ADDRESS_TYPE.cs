/*
 * Two byte codes, low and high, naming a MAC address half.
 */
namespace EvneVia.V2
{
    public enum _DXDCNET_MAC_ADDRESS_TYPE : byte
    {
        T_MAC_ADDRESS_LOW=0X00,
        T_MAC_ADDRESS_HIGH=0X01
    }
}
