using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using EvneVia.V3;
using IxdaFen;
using Xunit;

namespace PellaVel.Tests
{
    /// <summary>
    /// IxdaFen 的 UDP 与 TCP 连接, 对端为本机回环
    /// </summary>
    public class IxdaFenConnectionTests
    {
        [Fact]
        public void Udp_SendsToRemote_SplitsDatagrams_IgnoresOtherSenders()
        {
            // device is the remote the connection is given. stranger is a second sender on another
            // port, and the connection must ignore its datagrams.
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            using (UdpClient stranger = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int localPort = Loopback.FreeUdpPort();
                // The connection listens on a separately found free port and takes device's bound
                // endpoint as its remote.
                Connection_Udp conn = new Connection_Udp(localPort, (IPEndPoint)device.Client.LocalEndPoint);
                // Events may be raised off the test thread, so packets are collected in concurrent
                // queues.
                ConcurrentQueue<GaltalixNetPacketEventArgs> received = new ConcurrentQueue<GaltalixNetPacketEventArgs>();
                ConcurrentQueue<GaltalixNetPacketEventArgs> sent = new ConcurrentQueue<GaltalixNetPacketEventArgs>();
                int statusChanges = 0;
                conn.PacketRecieved += (s, e) => received.Enqueue(e);
                conn.PackedSended += (s, e) => sent.Enqueue(e);
                conn.StatusChanged += s => statusChanges++;
                conn.OpenConnection();
                try
                {
                    Assert.True(conn.GetConnectionStatus());
                    enpkgStatusRequest request = new enpkgStatusRequest(0, _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION, 0);
                    Assert.True(conn.Send(request));
                    // Send returns true, and the exact request bytes reach device as one datagram.
                    // Receive throws if nothing arrives within 5 s.
                    Assert.Equal(request.Data, Loopback.Receive(device));
                    // The wait allows for PackedSended being raised after Send has already
                    // returned.
                    Assert.True(Loopback.WaitFor(() => sent.Count == 1));
                    Assert.Equal(request.Data, sent.Single().Packet.Data);

                    // Every injected datagram is addressed to the connection's own listening port.
                    IPEndPoint to = new IPEndPoint(IPAddress.Loopback, localPort);
                    // 不含包头 FF FF 的数据被丢弃
                    byte[] noise = { 1, 2, 7, 4, 5, 6, 7, 8, 9 };
                    device.Send(noise, noise.Length, to);
                    byte[] first = new enpkgSwitchControl(1, 3, true).Data;
                    // These bytes come from stranger, so they must not be raised as a packet. The
                    // same bytes arrive again from device below.
                    stranger.Send(first, first.Length, to);

                    // 一个数据报含两个包; 第三个包分两个数据报到达
                    byte[] second = new enpkgAccessoryControl(1, 9, true, false).Data;
                    byte[] third = new enpkgStatusRequest(0, _DXDCNET_DEVICE_TYPE.T_BOOSTER, 2).Data;
                    // both carries first and second whole, plus the first 4 bytes of third. The
                    // rest of third follows in the next datagram, so the receiver has to keep a
                    // partial packet across datagrams.
                    byte[] both = first.Concat(second).Concat(third.Take(4)).ToArray();
                    device.Send(both, both.Length, to);
                    device.Send(third.Skip(4).ToArray(), third.Length - 4, to);

                    Assert.True(Loopback.WaitFor(() => received.Count == 3));
                    // Exactly three packets arrive, in send order. The noise and the stranger's
                    // copy produce nothing, and third is reassembled.
                    Assert.Equal(new[] { first, second, third }, received.Select(e => e.Packet.Data).ToArray());
                    Assert.All(received, e => Assert.Equal(device.Client.LocalEndPoint, e.Remote));
                    Assert.True(conn.RemoteOnline);
                    // Hearing from the remote marks it online, and that is the only status change
                    // so far.
                    Assert.Equal(1, statusChanges);

                    ArrayList group = new ArrayList { new enpkgSwitchControl(1, 3, true), new enpkgSwitchControl(1, 4, false) };
                    Assert.True(conn.Send(group));
                    // An ArrayList group is sent as a single datagram, expected here to be 18
                    // bytes for the two switch packets together.
                    Assert.Equal(18, Loopback.Receive(device).Length);
                }
                finally
                {
                    conn.CloseConnection();
                }
                Assert.False(conn.IsConnected);
                // Once closed, Send returns false instead of sending.
                Assert.False(conn.Send(new enpkgSwitchControl(1, 3, true)));
            }
        }

        [Fact]
        public void Udp_GoesOfflineWhenRemoteIsSilent()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int localPort = Loopback.FreeUdpPort();
                Connection_Udp conn = new Connection_Udp(localPort, (IPEndPoint)device.Client.LocalEndPoint);
                // A short RemoteTimeout lets the remote drop offline soon after its single
                // datagram, well within WaitFor's limit.
                conn.RemoteTimeout = 50;
                int statusChanges = 0;
                conn.StatusChanged += s => statusChanges++;
                conn.OpenConnection();
                try
                {
                    byte[] data = new enpkgSwitchControl(1, 3, true).Data;
                    device.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, localPort));
                    // The two changes are online when the datagram arrives, then offline once
                    // nothing more comes within RemoteTimeout.
                    Assert.True(Loopback.WaitFor(() => statusChanges == 2));
                    Assert.False(conn.RemoteOnline);
                }
                finally
                {
                    conn.CloseConnection();
                }
            }
        }

        [Fact]
        public void Udp_WithoutRemote_SendAndGroupSendReportFailure()
        {
            // Built with only a local port, so there is no remote to send to.
            Connection_Udp conn = new Connection_Udp(Loopback.FreeUdpPort());
            conn.OpenConnection();
            try
            {
                // Both the raw byte overload and the ArrayList group overload report false.
                Assert.False(conn.Send(new byte[] { 0xFF, 0xFF }));
                Assert.False(conn.Send(new ArrayList { new enpkgSwitchControl(1, 3, true) }));
            }
            finally
            {
                conn.CloseConnection();
            }
        }

        [Fact]
        public void Tcp_RaisesClientPackets_SendsToClients_Closes()
        {
            int port;
            // Binding port 0 and stopping at once yields a free TCP port for Connection_Tcp to
            // listen on.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Connection_Tcp server = new Connection_Tcp(port);
            ConcurrentQueue<GaltalixNetPacketEventArgs> received = new ConcurrentQueue<GaltalixNetPacketEventArgs>();
            int statusChanges = 0;
            server.PacketRecieved += (s, e) => received.Enqueue(e);
            server.StatusChanged += s => statusChanges++;
            server.OpenConnection();

            using (System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient())
            {
                client.Connect(IPAddress.Loopback, port);
                NetworkStream stream = client.GetStream();
                // The timeout makes the reads below fail rather than hang if the server never
                // writes.
                stream.ReadTimeout = 5000;

                // 连接被接受 (进入连接池) 之后 Send 才返回 true
                byte[] answer = new enpkgSwitchControl(1, 3, true).Data;
                Assert.True(Loopback.WaitFor(() => server.Send(answer)));
                byte[] buffer = new byte[64];
                int count = 0;
                // TCP may deliver the packet in several pieces, so reading continues until its
                // full length is in buffer.
                while (count < answer.Length)
                    count += stream.Read(buffer, count, buffer.Length - count);
                Assert.Equal(answer, buffer.Take(count).ToArray());

                // 端口已被占用时不在监听
                Connection_Tcp second = new Connection_Tcp(port);
                second.OpenConnection();
                Assert.False(second.IsConnected);

                byte[] packet = new enpkgAccessoryControl(1, 9, true, false).Data;
                stream.Write(packet, 0, packet.Length);
                Assert.True(Loopback.WaitFor(() => received.Count == 1));
                Assert.Equal(packet, received.Single().Packet.Data);
                // Remote is the connecting client's local endpoint, that is, the peer of the
                // accepted socket.
                Assert.Equal(client.Client.LocalEndPoint, received.Single().Remote);

                server.CloseConnection();
                Assert.False(server.IsConnected);
                Assert.Equal(1, statusChanges);
                // Closing the server also closes the accepted socket, so the client's Read returns
                // 0, meaning end of stream.
                Assert.Equal(0, stream.Read(buffer, 0, buffer.Length));
            }

            // 再次监听: 关闭前的客户端不留在连接池中, 新客户端收到数据
            server.OpenConnection();
            try
            {
                using (System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    // WaitFor retries until the new client has been accepted, since Send fails
                    // while the pool is empty.
                    Assert.True(Loopback.WaitFor(() => server.Send(new enpkgSwitchControl(1, 3, true))));
                }
            }
            finally
            {
                server.CloseConnection();
            }
        }

        [Fact]
        public void TcpClient_WriteToClosedPeerThrows()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            IxdaFen.TcpClient client = new IxdaFen.TcpClient(IPAddress.Loopback.ToString(), ((IPEndPoint)listener.LocalEndpoint).Port);
            // The IxdaFen.TcpClient constructor has already connected. Its accepted peer is closed
            // and the listener stopped, so nothing is left on the other side.
            listener.AcceptTcpClient().Close();
            listener.Stop();
            try
            {
                byte[] data = new enpkgSwitchControl(1, 3, true).Data;
                Assert.ThrowsAny<System.IO.IOException>(() =>
                {
                    // Early writes can still succeed because the peer's reset arrives later. Up to
                    // 50 sends, 20 ms apart, give about one second for an IOException to surface.
                    for (int i = 0; i < 50; i++)
                    {
                        client.Send(data);
                        Thread.Sleep(20);
                    }
                });
            }
            finally
            {
                client.CloseConnection();
            }
        }
    }
}
