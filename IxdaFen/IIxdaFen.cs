/*
 * Declares the event-based transport contract: status-change, packet-received and packet-sent
 * events, open and close, a status query and three Send overloads. It also declares the event
 * argument type that carries a packet.
 */
using System;
using System.Collections;
using System.Net;
using EvneVia;
using EvneVia.V3;

namespace IxdaFen
{
    public class GaltalixNetPacketEventArgs: EventArgs
    {
        public GaltalixNet_Packet Packet;
        /// <summary>
        /// Remote endpoint of the packet; the serial connection does not set it.
        /// </summary>
        public IPEndPoint Remote;
        
        public GaltalixNetPacketEventArgs()
        {
            // Starts with an empty packet so Packet is non-null on a new instance.
            Packet = new GaltalixNet_Packet();
        }
    }
    public delegate void GaltalixNetStatusEventHandler(object sender);
    public delegate void GaltalixNetPacketEventHandler(object sender, GaltalixNetPacketEventArgs e);
    public interface IIxdaFen
    {
        event GaltalixNetStatusEventHandler StatusChanged;
        event GaltalixNetPacketEventHandler PacketRecieved;
        event GaltalixNetPacketEventHandler PackedSended;
        bool GetConnectionStatus();
        void OpenConnection();
        void CloseConnection();
        bool Send(GaltalixNet_Packet pkg);
        bool Send(byte[] data);
        bool Send(ArrayList group);
    }
}
