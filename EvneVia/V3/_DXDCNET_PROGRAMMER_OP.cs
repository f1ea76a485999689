/*
 * Byte-sized programmer operation codes, each fitting the 3-bit packet field used by the
 * programmer packets.
 */
namespace EvneVia.V3
{
    public enum _DXDCNET_PROGRAMMER_OP : byte
    {
        T_PROGRAM_TRACK_LOCO = 0,
        T_PROGRAM_TRACK_ACCESSORY = 1,

        T_DECODER_MAC = 3,

        T_MAIN_TRACK_LOCO = 6,
        T_MAIN_TRACK_ACCESSORY = 7,
    }
}
