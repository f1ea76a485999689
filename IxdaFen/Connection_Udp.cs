using System;
using System.Net;
using System.Net.Sockets;
using EvneVia;
using EvneVia.V3;
using System.Threading;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace IxdaFen
{
    public class Connection_Udp : ConnectionBase, IIxdaFen
    {
        IPEndPoint ipLocalPoint;
        EndPoint ipRemotePoint;
        EndPoint remotePoint;
        int localPort;
        bool remoteOnline = false;
        int remoteTimeout = 1000;
        Socket udpSocket;
        Thread thread;

        public int LocalPort { get => localPort; set => localPort = value; }
        public bool RemoteOnline => remoteOnline;
        /// <summary>
        /// Counted in 1 ms polling passes, not in exact milliseconds.
        /// </summary>
        public int RemoteTimeout { set => remoteTimeout = value; }

        public IPEndPoint Remote {
            get => (IPEndPoint)remotePoint;
            set => remotePoint = value;
        }

        public Connection_Udp(int Port, IPEndPoint remote)
        {
            localPort = Port;
            remotePoint = remote;
            Init();
        }
        public Connection_Udp(int Port)
        {
            localPort = Port;
            Init();
        }
        public Connection_Udp()
        {
            localPort = 7777;
            Init();
        }
        private void Init()
        {
            ipLocalPoint = new IPEndPoint(IPAddress.Any, localPort);                //The local address will use any address
            ipRemotePoint = new IPEndPoint(IPAddress.Any, 0);
        }
        public override void OpenConnection()
        {
            // Reopening first discards any previous socket and receive thread.
            CloseConnection();
            udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // Builds the SIO_UDP_CONNRESET control code. On Windows, turning it off stops an ICMP
            // port-unreachable reply to an earlier SendTo from making later receives fail with a
            // connection reset.
            uint IOC_IN = 0x80000000;
            uint IOC_VENDOR = 0x18000000;
            uint SIO_UDP_CONNRESET = IOC_IN | IOC_VENDOR | 12;
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                udpSocket.IOControl((int)SIO_UDP_CONNRESET, new byte[] { Convert.ToByte(false) }, null);
            try
            {
                udpSocket.Bind(ipLocalPoint);
            }
            catch
            {
                // A failed bind releases the new socket and leaves isConnected false before the
                // exception propagates.
                CloseConnection();
                throw;
            }
            Console.Out.WriteLine("建立UDP监听在{0}:{1}", ipLocalPoint.Address.ToString(), ipLocalPoint.Port);
            isConnected = true;

            thread = new Thread(new ThreadStart(ReceiveHandle));
            thread.Start();
        }
        public override void CloseConnection()
        {
            if (thread != null)
                if (thread.IsAlive)
                    thread.Abort();
            thread = null;
            if (udpSocket != null)
            {
                udpSocket.Close();
                udpSocket = null;
            }
            isConnected = false;
        }
        /// <summary>
        /// Polls instead of blocking. Each idle pass sleeps 1 ms and counts. Once the count passes
        /// remoteTimeout while the remote is online, it is marked offline and the status event
        /// fires once. With the default of 1000, that is at least about one second without an
        /// accepted datagram.
        /// </summary>
        private void ReceiveHandle()
        {
            Byte[] buffer = new byte[8192];
            int count = 0;
            while (IsConnected)
            {

                if ((udpSocket == null) || (udpSocket.Available < 1))
                {
                    Thread.Sleep(1);
                    count++;
                    if ((count > remoteTimeout) && (remoteOnline == true))
                    {
                        remoteOnline = false;

                        OnStatusChanged(this);

                        count = 0;
                        continue;
                    }
                }
                else
                {
                    int ret = 0;
                    try
                    {
                        ret = udpSocket.ReceiveFrom(buffer, ref ipRemotePoint);
                    }
                    catch { continue; }

                    if (remotePoint != null)
                    {
                        if ((!((IPEndPoint)remotePoint).Address.Equals(new IPAddress(0))) && (!ipRemotePoint.Equals(remotePoint)))
                            continue;
                    }

                    
                    // Any accepted datagram resets the idle count and marks the remote online,
                    // even a zero-length one.
                    count = 0;
                    if (!remoteOnline)
                    {
                        remoteOnline = true;
                        OnStatusChanged(this);
                    }
                    if (ret > 0)
                    {
                        // Only the received length is copied, so the 8192-byte buffer can be
                        // reused for the next datagram.
                        Byte[] data = new byte[ret];
                        Buffer.BlockCopy(buffer, 0, data, 0, ret);
                        List<byte[]> packets = ReadDataList(data);
                        if (packets != null && packets.Count > 0)
                        {
                            packets.ForEach(pktdata =>
                            {
                                GaltalixNetPacketEventArgs pkt = new GaltalixNetPacketEventArgs();
                                pkt.Packet = new GaltalixNet_Packet();
                                pkt.Packet.Data = pktdata;
                                pkt.Remote = (IPEndPoint)ipRemotePoint;
                                OnPacketRecieved(this, pkt);
                            });
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Prints the bytes as space-separated hex, for example 0x0A, 0xFF becomes "0A FF".
        /// </summary>
        public void ToDataString(Byte[] Data)
        {
            string pktStr = "";
            for (int i = 0; i < Data.Length; i++)
            {
                pktStr += (pktStr != "" ? " " : "") + Data[i].ToString("X2");
            }
            Console.WriteLine(pktStr);
        }
        public override bool Send(GaltalixNet_Packet pkg) { return Send(pkg.Data); }
        public bool Send(GaltalixNet_Packet pkg,IPEndPoint remote) { return Send(pkg.Data, remote); }
        /// <summary>
        /// Sends to Remote, so it fails while Remote is unset.
        /// </summary>
        public override bool Send(byte[] data) { return Send(data, (IPEndPoint)remotePoint); }
        public bool Send(byte[] data, IPEndPoint remote) { return Send(data, remote, 0); }
        /// <summary>
        /// Returns false when there is no socket, no data, or no usable target, when nothing was
        /// sent, or when sending throws. OnPackedSended fires only after a send of more than zero
        /// bytes.
        /// </summary>
        public bool Send(byte[] data,IPEndPoint remote,int delay)
        {
            if (udpSocket !=null)
            {
                if (data == null) return false;
                else if (remote != null && !remote.Address.Equals(new IPAddress(0)))
                {
                    Thread.Sleep(delay);
                    try
                    {
                        if (udpSocket.SendTo(data, data.Length, SocketFlags.None, remote) > 0)
                        {
                            GaltalixNetPacketEventArgs e = new GaltalixNetPacketEventArgs();
                            e.Packet = new GaltalixNet_Packet();
                            e.Packet.Data = data;
                            e.Remote = remote;
                            OnPackedSended(this, e);
                            return true;
                        }
                        else return false;
                    }
                    catch
                    {
                        return false;
                    }
                }
                else return false;
            }
            else return false;
        }
        /// <summary>
        /// Joins the Data of every packet, in order, into one datagram sent to Remote. For example,
        /// packets of 3 and 5 bytes become one 8-byte datagram. Every element must be a
        /// GaltalixNet_Packet.
        /// </summary>
        public override bool Send(ArrayList group)
        {
            ArrayList datalist = new ArrayList();
            for (int i=0;i < group.Count;i++)
            {
                datalist.AddRange(((GaltalixNet_Packet)group[i]).Data);
            }
            byte[] data = new byte[datalist.Count];
            datalist.CopyTo(data, 0);
            try
            {
                if (IsConnected)
                {
                    return Send(data);
                }
                else return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
