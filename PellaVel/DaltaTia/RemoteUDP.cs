using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using IxdaFen;
using EvneVia.V3;

namespace DaltaTia
{
    /// <summary>
    /// Drivers for remoted device communicated by UDP.
    /// </summary>
    public class RemoteUDP
    {
        /// <summary>
        /// Udp com connection port.
        /// </summary>
        public Connection_Udp connection;
        /// <summary>
        /// Raise when recieved data from com port.
        /// </summary>
        public event DaltaTiaPacketEventHandler EventRecievePacket;
        /// <summary>
        /// Raise when some data is sended to com port.
        /// </summary>
        public event DaltaTiaPacketEventHandler EventSendedPacket;
        /// <summary>
        /// Raise when status is changed.
        /// </summary>
        public event DaltaTiaStatusEventHandler EventStatusChange;
        /// <summary>
        /// Check connected or not.
        /// </summary>
        /// <returns>Com connected or not</returns>
        public bool IsConnected { get { return connection != null ? connection.IsConnected : false; } }
        /// <summary>
        /// Check com is runing or not.
        /// </summary>
        /// <returns>Com status</returns>
        public bool IsOnline { get { return connection != null ? connection.RemoteOnline : false; } }
        /// <summary>
        /// Remote timeout second.
        /// </summary>
        public int Timeout { set { if (connection != null) connection.RemoteTimeout = value; } }

        /// <summary>
        /// Remote server.
        /// </summary>
        /// <returns>server to remote</returns>
        public IPEndPoint Server
        {
            // Reads null and ignores writes while not connected. A value set before Connect is not
            // kept.
            get { return connection != null ? connection.Remote : null; }
            set { if (connection != null) connection.Remote = value; }
        }

        #region "com events"
        /// <summary>
        /// Com was sended some data.
        /// </summary>
        /// <param name="sender">object owner</param>
        /// <param name="e">event data</param>
        void GaltalixCom_Sended_Packet(Object sender, GaltalixNetPacketEventArgs e)
        {
            // The connection's packet is rewrapped and raised with this object as sender, so
            // subscribers never see the Connection_Udp itself.
            DaltaTiaPacketEventArgs args = new DaltaTiaPacketEventArgs();
            args.Packet = e.Packet;
            args.Remote = e.Remote;
            OnPackedSended(this, args);
        }

        /// <summary>
        /// Com was recieved some data.
        /// </summary>
        /// <param name="sender">object owner</param>
        /// <param name="e">event data</param>
        void GaltalixCom_Recieve_Packet(Object sender, GaltalixNetPacketEventArgs e)
        {
            DaltaTiaPacketEventArgs args = new DaltaTiaPacketEventArgs();
            args.Packet = e.Packet;
            args.Remote = e.Remote;
            OnPacketRecieved(this, args);
        }

        /// <summary>
        /// Communicate port before and after the status changed event handling.
        /// </summary>
        /// <param name="sender">object owner</param>
        void GaltalixCom_Status_Change(Object sender)
        {
            OnStatusChanged(this);
        }
        /// <summary>
        /// The event actually transmitted.
        /// </summary>
        /// <param name="sender">object owner</param>
        protected void OnStatusChanged(object sender)
        {
            EventStatusChange?.Invoke(sender);
        }
        /// <summary>
        /// The event actually transmitted.
        /// </summary>
        /// <param name="sender">object owner</param>
        /// <param name="e">event data</param>
        protected void OnPacketRecieved(object sender, DaltaTiaPacketEventArgs e)
        {
            EventRecievePacket?.Invoke(sender, e);
        }
        /// <summary>
        /// The event actually transmitted.
        /// </summary>
        /// <param name="sender">object owner</param>
        /// <param name="e">event data</param>
        protected void OnPackedSended(object sender, DaltaTiaPacketEventArgs e)
        {
            EventSendedPacket?.Invoke(sender, e);
        }
        #endregion
        /// <summary>
        /// Connect to remote.
        /// </summary>
        /// <param name="server">The remote ip and port to connect.</param>
        /// <param name="port">The local port.</param>
        public void Connect(EndPoint server, int port)
        {
            // server must be an IPEndPoint. Any other EndPoint type makes this cast throw.
            IPEndPoint ip = (IPEndPoint)server;
            connection = new Connection_Udp(port, ip);
            connection.PacketRecieved += new GaltalixNetPacketEventHandler(GaltalixCom_Recieve_Packet);
            connection.StatusChanged += new GaltalixNetStatusEventHandler(GaltalixCom_Status_Change);
            connection.PackedSended += new GaltalixNetPacketEventHandler(GaltalixCom_Sended_Packet);
            // Handlers are attached before the connection opens, so events raised while opening
            // already reach this class.
            connection.OpenConnection();
            // Listeners are told of the new state first. Then a status request addressed to the
            // command station, address 0, goes out at once.
            OnStatusChanged(this);
            enpkgStatusRequest pkg = new enpkgStatusRequest(0, _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION, 0);
            connection.Send(pkg);

        }

        /// <summary>
        /// Disconnect from remote.
        /// </summary>
        public void Disconnect()
        {
            // Only valid after Connect, since connection is used here without a null check.
            connection.CloseConnection();
            // Removing a newly created delegate still detaches the one added in Connect, because
            // delegates compare equal by target and method.
            connection.PacketRecieved -= new GaltalixNetPacketEventHandler(GaltalixCom_Recieve_Packet);
            connection.StatusChanged -= new GaltalixNetStatusEventHandler(GaltalixCom_Status_Change);
            connection.PackedSended -= new GaltalixNetPacketEventHandler(GaltalixCom_Sended_Packet);
            // With connection cleared, IsConnected and IsOnline read false, Server reads null and
            // the Send overloads do nothing. The status event is raised afterwards so listeners
            // see that state.
            connection = null;
            OnStatusChanged(this);
        }
        /// <summary>
        /// Send a com packet to device.
        /// </summary>
        /// <param name="packet">packet to sent</param>
        public void Send(GaltalixNet_Packet packet)
        {
            // Packets are dropped without notice while not connected. Only the group overload
            // reports this, by returning false.
            if (IsConnected) connection.Send(packet);
        }
        /// <summary>
        /// Send some bytes to device.
        /// </summary>
        /// <param name="data">data to sent</param>
        public void Send(byte[] data)
        {
            if (IsConnected) connection.Send(data);
        }
        /// <summary>
        /// Send a group of packets to device.
        /// </summary>
        /// <param name="group">group of packets to sent</param>
        /// <returns>Send success or not</returns>
        public bool Send(ArrayList group)
        {
            if (IsConnected) return connection.Send(group);
            else return false;
        }
    }

}
