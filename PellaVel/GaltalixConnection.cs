/*
 * Holds a single RemoteUDP in a static field, created once by the static constructor and shared
 * application-wide.
 */
using DaltaTia;
using EvneVia;
using EvneVia.V3;

namespace PellaVel
{
    public class GaltalixConnection
    {
        public static RemoteUDP Conn_u;
        static GaltalixConnection()
        {
            Conn_u = new RemoteUDP();
        }
    }
}
