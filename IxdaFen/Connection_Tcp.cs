/*
 * Serves the packet protocol over TCP. OpenConnection starts a listener on every local address, on
 * port 6677 unless set otherwise, and a MainListener thread that accepts clients. Each client is
 * wrapped in the project's TcpClient, its receive, release and send events are hooked, and it is
 * added to connectionPool. Incoming bytes are framed per remote endpoint with ReadDataList(byte[],
 * string), and each frame is raised as PacketRecieved with that endpoint. Send writes the same
 * bytes to every pooled client, and isConnected here means the listener is running.
 */
using EvneVia.V3;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace IxdaFen
{
    public class Connection_Tcp : ConnectionBase, IIxdaFen
    {
        private TcpListener server;

        private int localPort;

        /// <summary>
        /// TCP监听端口
        /// </summary>
        public int LocalPort
        {
            get { return localPort; }
            // Changing the port while listening restarts the listener on the new port; while
            // stopped, the value is only stored for the next open.
            set
            {
                localPort = value;
                if (isConnected)
                {
                    CloseConnection();
                    OpenConnection();
                }
            }
        }

        /// <summary>
        /// 接收数据的线程
        /// </summary>
        private Thread thread;
        /// <summary>
        /// Accepted clients. Each change and each send happens under a lock on this list, because
        /// the accept thread adds clients and their own reader threads remove them.
        /// </summary>
        private List<TcpClient> connectionPool = new List<TcpClient>();


        public Connection_Tcp()
        {
            localPort = 6677;
        }

        public Connection_Tcp(int port)
        {
            localPort = port;
        }

        public override void OpenConnection()
        {
            OpenConnection(localPort);
        }

        /// <summary>
        /// Sets the flag before starting so the accept loop runs. If the listener cannot start, for
        /// instance because the port is in use, the flag is cleared and no thread is started.
        /// </summary>
        public void OpenConnection(int port)
        {
            try
            {
                localPort = port;
                Console.WriteLine("TCP监听在端口:" + port.ToString());
                isConnected = true;
                server = new TcpListener(IPAddress.Any, port);
                server.Start();

                thread = new Thread(ReceiveHandle);
                thread.Name = "MainListener";
                thread.Start();
            }
            catch
            {
                isConnected = false;
            }
        }

        /// <summary>
        /// Blocks in AcceptTcpClient for each client and ignores errors, looping until the flag is
        /// cleared. Stopping the listener makes a pending accept throw, so the loop gets to see the
        /// cleared flag.
        /// </summary>
        private void ReceiveHandle()
        {
            while (isConnected)
            {
                try
                {
                    System.Net.Sockets.TcpClient client = server.AcceptTcpClient();
                    // The project's TcpClient starts its reader thread in its constructor, before
                    // the handlers below are attached.
                    TcpClient connection = new TcpClient(client);
                    connection.OnRecieve += new DataRecieveEventHandler(this.OnRecieve);
                    connection.OnRelease += new DataReleaseEventHandler(this.OnRelease);
                    connection.OnSend += new DataSendEventHandler(this.OnSend);
                    Console.WriteLine("( " + connection.remote.ToString() + " ) 建立连接");
                    lock (connectionPool)
                    {
                        connectionPool.Add(connection);
                    }
                }
                catch
                {

                }
            }
        }

        private void OnSend(TcpClient connection, byte[] data)
        {
            GaltalixNetPacketEventArgs e = new GaltalixNetPacketEventArgs();
            e.Packet = new GaltalixNet_Packet();
            e.Packet.Data = data;
            e.Remote = (IPEndPoint)connection.remote;
            OnPackedSended(this, e);
        }

        /// <summary>
        /// The remote endpoint text is the buffer key, so partial frames from different clients
        /// never mix; each complete frame becomes its own PacketRecieved event.
        /// </summary>
        private void OnRecieve(TcpClient connection, byte[] data)
        {
            List<byte[]> datalist = ReadDataList(data, connection.remote.ToString());
            if (datalist != null && datalist.Count > 0)
            {
                foreach (byte[] dlt in datalist)
                {
                    GaltalixNetPacketEventArgs e = new GaltalixNetPacketEventArgs();
                    e.Packet = new GaltalixNet_Packet();
                    e.Packet.Data = dlt;
                    e.Remote = (IPEndPoint)connection.remote;
                    OnPacketRecieved(this, e);
                }
            }
        }

        /// <summary>
        /// Runs on the client's reader thread after its stream ends or a read fails.
        /// </summary>
        private void OnRelease(TcpClient connection)
        {
            lock (connectionPool)
            {
                connectionPool.Remove(connection);
            }
        }

        /// <summary>
        /// Clears the flag first so the accept loop stops, then closes and forgets every client,
        /// stops the listener and raises StatusChanged.
        /// </summary>
        public override void CloseConnection()
        {
            isConnected = false;
            if (connectionPool.Count > 0)
            {
                lock (connectionPool)
                {
                    foreach (TcpClient con in connectionPool)
                    {
                        con.CloseConnection();
                    }
                    connectionPool.Clear();
                }
            }
            server.Stop();
            if (thread != null && thread.IsAlive)
                thread.Abort();
            thread = null;
            OnStatusChanged(this);
        }

        public override bool Send(GaltalixNet_Packet pkg)
        {
            return Send(pkg.Data);
        }

        public override bool Send(byte[] data)
        {
            return Send(data, 0);
        }
        /// <summary>
        /// Waits delay milliseconds, then writes data to each client in turn. It returns false when
        /// there are no clients, and also when a write throws, in which case later clients are
        /// skipped.
        /// </summary>
        public bool Send(byte[] data, int delay)
        {
            try
            {
                if (connectionPool.Count > 0)
                {
                    Thread.Sleep(delay);
                    lock (connectionPool)
                    {
                        foreach (TcpClient con in connectionPool)
                        {
                            con.Send(data);
                        }
                    }
                    return true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Grouped packets are not sent over TCP; this returns false.
        /// </summary>
        public override bool Send(ArrayList group)
        {
            return false;
        }
    }
}
