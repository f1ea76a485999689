/*
 * Wraps one System.Net.Sockets.TcpClient, either an accepted socket or a new connection to a
 * server. The constructor starts a reader thread named after the remote endpoint. The reader
 * raises OnRecieve with a fresh copy of each chunk of up to 1024 bytes. It raises OnRelease when
 * the peer closes, a read fails or the stop flag is seen. Send writes on the caller's thread,
 * raises OnSend, and logs then rethrows write errors.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace IxdaFen
{
    public class TcpClient
    {
        System.Net.Sockets.TcpClient _client;
        NetworkStream _stream;

        private Thread clientThread;

        public event DataRecieveEventHandler OnRecieve;
        public event DataReleaseEventHandler OnRelease;
        public event DataSendEventHandler OnSend;

        /// <summary>
        /// These report false and null when no socket is held.
        /// </summary>
        public bool IsConnected { get { if (_client == null) return false; else return _client.Connected; } }
        public EndPoint remote { get { if (_client == null) return null; else return _client.Client.RemoteEndPoint; } }

        /// <summary>
        /// Checked only between reads; CloseConnection also aborts the thread and closes the stream
        /// to end a blocked Read.
        /// </summary>
        bool threadStop = false;

        public TcpClient(System.Net.Sockets.TcpClient client)
        {
            _client = client;
            _stream = _client.GetStream();
            clientThread = new Thread(DataListenThread);
            clientThread.Name = remote.ToString();
            clientThread.Start();
        }

        /// <summary>
        /// Connects synchronously, so a failed connect throws from the constructor.
        /// </summary>
        public TcpClient(string server, int port)
        {
            _client = new System.Net.Sockets.TcpClient(server, port);
            _stream = _client.GetStream();
            clientThread = new Thread(DataListenThread);
            clientThread.Name = remote.ToString();
            clientThread.Start();
        }

        /// <summary>
        /// 连接的客户端,连续监听数据的线程,应放在线程中调用该方法，自动调用1次回调函数，
        /// 均为原始数据包
        /// </summary>
        public void DataListenThread()
        {
            try
            {
                Byte[] bytes = new Byte[1024];

                int i;

                // Read returns 0 when the peer closes, which ends the loop; a chunk raised with no
                // OnRecieve subscriber is discarded.
                while (!threadStop && (i = _stream.Read(bytes, 0, bytes.Length)) != 0)
                {
                    byte[] data = new byte[i];
                    Buffer.BlockCopy(bytes, 0, data, 0, i);

                    OnRecieve?.Invoke(this, data);
                    Thread.Sleep(1);
                }
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("通訊異常中止" + e.Message);
            }
            // Reached after a normal end of the loop or a caught read error.
            if (OnRelease != null)
                OnRelease(this);
        }

        /// <summary>
        /// 客户端发送数据到当前连接客户端(按调用顺序依次发送)
        /// </summary>
        /// <param name="data"></param>
        public void Send(byte[] data)
        {
            SendThread(data);
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="obj"></param>
        public void SendThread(object obj)
        {
            try
            {
                // obj must be a byte array; any failure is logged and rethrown to the caller.
                byte[] data = (byte[])obj;

                if (_client == null) return;
                // The stream is fetched from the client again; this local hides the stored field.
                NetworkStream _stream = _client.GetStream();

                _stream.Write(data, 0, data.Length);

                OnSend?.Invoke(this, data);
            }
            catch (Exception e)
            {
                Console.WriteLine("發送失敗" + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Sets the stop flag, aborts the reader thread, then closes the stream and the socket.
        /// </summary>
        public void CloseConnection()
        {
            threadStop = true;
            if (clientThread != null && clientThread.IsAlive)
                clientThread.Abort();

            clientThread = null;

            _stream.Close();
            _client.Close();
        }
    }
}
