/*
 * Byte codes for booster output in two sets; V2_NORMAL and V2_16 share 0xF3.
 */
namespace EvneVia.V2
{
    public enum _DXDCNET_BOOSTER_OUTPUT_V:byte
    {
         V1_NORMAL=0x00,
         V1_12=0x01,
         V1_16=0x02,
         V1_18=0x03,
         V1_OFF=0x07,  //停止
         V2_NORMAL = 0xF3,
         V2_12=0XE8,
         V2_16 = 0xF3,
         V2_18 = 0XF9,
         V2_OFF=0x00
    }
}
