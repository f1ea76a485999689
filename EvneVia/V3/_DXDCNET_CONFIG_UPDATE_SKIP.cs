/*
 * Numbers configuration-update items; the values run 0 to 4, then jump to 7.
 */
namespace EvneVia.V3
{
    public enum _DXDCNET_CONFIG_UPDATE_SKIP
    {
        DECODER_BOOTLOADER = 0,
        DECODER_MAIN = 1,
        SOUND_CONFIG = 2,
        SOUND_TABLE = 3,
        SOUND_FILEDATA = 4,
        CORE_UNLOCK = 7,
    };
}
