/*
 * A plain class with an empty constructor; unlike the packet types here, it holds no data and does
 * not derive from GaltalixNet_Packet.
 */
namespace EvneVia.V2
{
    public class enpkgResetDevice
    {
        public enpkgResetDevice()
        { }
    }
}
