/*
 * Drives a serial-port link that speaks the GaltalixNet framing. OpenConnection opens the port,
 * starts a background receive thread and sends a MAC request. If the thread has seen a MAC reply
 * within about 150 ms, it follows with a version request. The receive thread reads bytes into a
 * shared ArrayList and cuts frames that start with two 0xFF bytes, checking each by XOR. It
 * handles MAC, version and throttle ID replies itself and hands other packets to PacketRecieved on
 * a new thread. Send writes bytes and raises PackedSended, and when the port closes the thread
 * clears the handshake state and reports StatusChanged.
 */
using System;
using System.IO.Ports;
using System.Collections;
using System.Text;
using System.Threading;
using EvneVia.V3;
using EvneVia;

namespace IxdaFen
{
    #region 通讯处理
    public class Connection_Usart : IIxdaFen
    {
        #region 变量定义
        /// <summary>
        /// Single port shared by the receive thread, OpenConnection and the Send overloads; every
        /// read and write goes through it.
        /// </summary>
        SerialPort sp;
        /// <summary>
        /// Background loop that reads sp; replaced on each OpenConnection and aborted by
        /// CloseConnection.
        /// </summary>
        Thread recieve_packet;//接收线程
        /// <summary>
        /// Holds only the most recently started dispatch thread for a non-handshake packet; earlier
        /// ones keep running on their own.
        /// </summary>
        Thread send_event;
        /// <summary>
        /// Set true by the receive thread once a MAC reply arrives and cleared when that thread's
        /// loop ends; together with sp.IsOpen it decides whether the link counts as connected.
        /// </summary>
        bool serialIsOpen = false;

        /// <summary>
        /// Every raw byte read from the port, including bytes later dropped during resync or a
        /// failed checksum.
        /// </summary>
        uint total_recieve = 0;
        /// <summary>
        /// Bytes of packets that passed the XOR check and were handled or dispatched; updated under
        /// bytes_lock because dispatch threads also add to it.
        /// </summary>
        uint recieve_bytes = 0;
        object bytes_lock = new object();
        /// <summary>
        /// Bytes written by the Send overloads after a successful write; the requests written
        /// directly in OpenConnection are not counted.
        /// </summary>
        uint send_bytes = 0;

        /// <summary>
        /// Set by a matching DC_ASSIGN_THROTTLE_ID packet; zero until then and reset to zero when
        /// the receive loop ends.
        /// </summary>
        byte throttle_id = 0;

        /// <summary>
        /// Twelve bytes filled in two halves by MAC replies: indexes 0-5 from a reply whose byte 5
        /// is zero, 6-11 otherwise, each half stored in reverse packet order.
        /// </summary>
        byte[] connectDeviceMAC = new byte[12];
        public byte HardwareVersion;
        public uint SoftwareVersion;
        public UInt16 Type;
        /// <summary>
        /// Receive queue owned by the receive thread: bytes are appended at the end and consumed
        /// from index 0 as frames are cut or junk is skipped.
        /// </summary>
        ArrayList buffer;//缓冲区
        #endregion

        #region 事件定义
        public event GaltalixNetStatusEventHandler StatusChanged;
        public event GaltalixNetPacketEventHandler PacketRecieved;
        public event GaltalixNetPacketEventHandler PackedSended;
        #endregion

        #region 类型事件
        public uint TotalRecieveBytes
        {
            get { return total_recieve; }
        }
        public uint RecieveBytes
        {
            get { return recieve_bytes; }
        }
        public uint SendBytes
        {
            get { return send_bytes; }
        }

        public byte Throttle_id { get => throttle_id; }
        /// <summary>
        /// Splits SoftwareVersion into four bytes, most significant first; 0x01020304 yields
        /// 1.2.3.4.
        /// </summary>
        public string SoftwareVersionString {
            get { 
                byte ver1 = Convert.ToByte((SoftwareVersion / 0x1000000));
                byte ver2 = Convert.ToByte((SoftwareVersion % 0x1000000) / 0x10000);
                byte ver3 = Convert.ToByte((SoftwareVersion % 0x10000) / 0x100);
                byte ver4 = Convert.ToByte(SoftwareVersion % 0x100);
                return ver1.ToString() + "." + ver2.ToString() + "." + ver3.ToString() + "." + ver4.ToString();
            }
        }
        /// <summary>
        /// Prints the twelve MAC bytes from index 11 down to 0 as two-digit hex joined by hyphens,
        /// so the half received with byte 5 non-zero comes first.
        /// </summary>
        public string ConnectDeviceMACString
        {
            get
            {
                string MACStr = "";
                for (int i = 11; i > 0; i--)
                {
                    MACStr += connectDeviceMAC[i].ToString("X2") + "-";
                }
                return MACStr + connectDeviceMAC[0].ToString("X2");
            }
        }
        public string SerialPortName
        {
            get { return sp.PortName; }
            set { sp.PortName = value; }
        }
        /// <summary>
        /// True only when the port is open and a MAC reply has been seen; the same test as
        /// GetConnectionStatus.
        /// </summary>
        public bool SerialOpen
        {
            get
            {
                return sp.IsOpen & serialIsOpen;
            }
        }
        #endregion 类型事件

        #region 构造函数
        /// <summary>
        /// Sets 250000 baud, 8 data bits, no handshake and 4096-byte buffers; the port name must be
        /// set before the parameterless OpenConnection is used.
        /// </summary>
        public Connection_Usart()
        {
            sp = new SerialPort();
            //设置默认参数
            sp.BaudRate = 250000;
            sp.DataBits = 8;
            sp.Encoding = Encoding.UTF8;
            sp.Handshake = Handshake.None;
            sp.WriteBufferSize = 4096;
            sp.ReadBufferSize = 4096;
            buffer = new ArrayList();
        }
        #endregion

        #region 公共方法定义
        /// <summary>
        /// Reuses whatever port name is already set on sp.
        /// </summary>
        public void OpenConnection() { OpenConnection(SerialPortName); }
        public void OpenConnection(string portname)
        {
            sp.PortName = portname;
            // Open throws if the port cannot be opened; nothing below runs then and no receive
            // thread is started.
            sp.Open();

            // Stops a receive thread left from an earlier open so only one loop reads sp and
            // buffer.
            if (recieve_packet != null)
                if (recieve_packet.IsAlive)
                    recieve_packet.Abort();
            recieve_packet = new Thread(new ThreadStart(Recieve_GaltalixNet));
            recieve_packet.Start();

            // Short pause so the receive thread is running before the request goes out.
            Thread.Sleep(10);

            //发送Mac地址请求
            enpkgMacRequest mac = new enpkgMacRequest(0, _DXDCNET_DEVICE_TYPE.DT_PC, 0);
            // Written directly on the port, so it bypasses send_bytes and PackedSended; the hex
            // dump below goes to the console only.
            sp.Write(mac.Data, 0, mac.Data.Length);
            string show = "";
            for (int i = 0; i < mac.Data.Length; i++)//显示起始命令
                show += (mac.Data[i]).ToString("X2") + " ";
            Console.WriteLine("Send Command_Type : " + mac.Command_Type.ToString()); //显示命令类型
            Console.WriteLine("\t\t Data : " + show);
            Console.WriteLine("");

            // Gives the receive thread time to get the MAC reply and set serialIsOpen; a slower
            // reply makes the check below fail and the port is closed.
            Thread.Sleep(150);//延时等待应答

            if (sp.IsOpen & serialIsOpen)
            {
                //发送软件版本请求
                enpkgVersionRequest request = new enpkgVersionRequest(0, _DXDCNET_DEVICE_TYPE.DT_PC, 0);
                show = "";
                for (int i = 0; i < request.Data.Length; i++)//显示起始命令
                    show += (request.Data[i]).ToString("X2") + " ";
                Console.WriteLine("Send Command_Type : " + request.Command_Type.ToString()); //显示命令类型
                Console.WriteLine("\t\t Data : " + show);
                Console.WriteLine("");

                sp.Write(request.Data, 0, request.Data.Length);
                StatusChanged?.Invoke(this);
            }
            else
            {
                // No MAC reply in time: the receive thread is stopped and the port closed.
                CloseConnection();
            }
        }
        //接收线程处理
        void Recieve_GaltalixNet()
        {
            // Runs until the port closes or a read throws; the status reset after the loop then
            // reports the disconnect.
            while (sp.IsOpen)
            {
                int recieve_num = 0;
                //接收处理
                try
                {
                    // Drains everything the driver has buffered into the queue, one byte at a
                    // time.
                    recieve_num = sp.BytesToRead;
                    if (recieve_num > 0)
                    {
                        total_recieve+= (uint)recieve_num;
                        for (int i = 0; i < recieve_num; i++)
                        {
                            buffer.Add(Convert.ToByte(sp.ReadByte())); //接收数据，并保存至buffer[]    
                        }
                    }
                }
                catch { break; }
                //组包
                try
                {
                    //条件满足表示形成一个数据包的最小长度
                    if((buffer.Count > 5) && ((byte)buffer[0] == 0xFF) && ((byte)buffer[1] == 0xFF))
                    {
                        // A third 0xFF means the pair is not yet the real start, so one byte is
                        // dropped and the check runs again at once without sleeping; in FF FF FF
                        // 23 the last two 0xFF become the header.
                        if ((byte)buffer[2] == 0xFF)
                        {
                            buffer.RemoveRange(0, 1);
                            continue;
                        }
                        else
                        {
                            // Frame length includes the header: the low nibble of byte 2 plus 2,
                            // so byte 2 = 0x35 gives 7 bytes; the longest possible frame is 17.
                            int datalen = (Convert.ToInt32(((byte)buffer[2]) & 0x0F)) + 2;
                            if (datalen < 5)
                            {
                                // A nibble below 3 cannot form a frame, so the two header bytes
                                // are discarded and scanning resumes.
                                buffer.RemoveRange(0, 2);
                            }
                            else if (datalen <= buffer.Count)
                            {
                                // Reached only when the whole frame is buffered; otherwise the
                                // bytes stay queued and the loop waits for more.
                                GaltalixNet_Packet pkt = new GaltalixNet_Packet(datalen);
                                buffer.CopyTo(0, pkt.Data, 0, datalen);
                                buffer.RemoveRange(0, datalen);


                                //---------------------------数据包进行校验------------------------------
                                int data_xor = 0;

                                //显示数据，并校验
                                string show = "";
                                for (int i = 0; i < pkt.Data.Length; i++)
                                {
                                    // XOR over every byte including the two header bytes, which
                                    // cancel out; a valid frame XORs to zero. A frame that fails
                                    // is simply lost, because its bytes are already removed.
                                    data_xor ^= (pkt.Data[i]);
                                    show = show + (pkt.Data[i]).ToString("X2") + " ";
                                }
                                //校验通过
                                if (data_xor == 0)
                                {
                                    // Handshake replies are handled here on the receive thread;
                                    // anything else goes to the default branch.
                                    switch (pkt.Command_Type)
                                    {
                                        //Mac回复
                                        case _DXDCNET_COMMAND_TYPE.DC_RESPONSE_MAC_ADDRESS:
                                            //统计接收量
                                            lock (bytes_lock)
                                                recieve_bytes += (uint)pkt.Packet_Length;
                                            //判断
                                            if ((pkt.Device_Type == _DXDCNET_DEVICE_TYPE.DT_PC) | (pkt.Device_Type == _DXDCNET_DEVICE_TYPE.DT_Connect))
                                            {
                                                // Byte 5 selects which half of connectDeviceMAC this
                                                // reply fills; the six following bytes are stored in
                                                // reverse order.
                                                if (pkt.Data[5] == 0x00)
                                                {
                                                    connectDeviceMAC[5] = pkt.Data[6];
                                                    connectDeviceMAC[4] = pkt.Data[7];
                                                    connectDeviceMAC[3] = pkt.Data[8];
                                                    connectDeviceMAC[2] = pkt.Data[9];
                                                    connectDeviceMAC[1] = pkt.Data[10];
                                                    connectDeviceMAC[0] = pkt.Data[11];
                                                }
                                                else
                                                {
                                                    connectDeviceMAC[11] = pkt.Data[6];
                                                    connectDeviceMAC[10] = pkt.Data[7];
                                                    connectDeviceMAC[9] = pkt.Data[8];
                                                    connectDeviceMAC[8] = pkt.Data[9];
                                                    connectDeviceMAC[7] = pkt.Data[10];
                                                    connectDeviceMAC[6] = pkt.Data[11];
                                                }
                                                // Any accepted MAC reply from a PC or connect-type
                                                // sender marks the link as up, which OpenConnection
                                                // checks after its 150 ms wait.
                                                serialIsOpen = true;
                                                StatusChanged?.Invoke(this);
                                            }
                                            break;
                                        case _DXDCNET_COMMAND_TYPE.DC_RESPONSE_VESION_REQUEST:
                                            //统计接收量
                                            lock (bytes_lock)
                                                recieve_bytes += (uint)pkt.Packet_Length;
                                            HardwareVersion = pkt.Data[5];
                                            // Bytes 6-9 form a big-endian software version and
                                            // bytes 10-11 a big-endian type.
                                            SoftwareVersion = Convert.ToUInt32(pkt.Data[6] * (0x1000000) + pkt.Data[7] * (0x10000) + pkt.Data[8] * (0x100) + pkt.Data[9]);
                                            Type = Convert.ToUInt16(pkt.Data[10] * (0x100) + pkt.Data[11]);
                                            // Only this Type value triggers a throttle ID request
                                            // carrying the stored MAC; it goes through Send, so it
                                            // is counted and reported.
                                            if (Type == 2003)
                                            {
                                                enpkgThrottleIDRequest thid = new enpkgThrottleIDRequest(connectDeviceMAC);
                                                Send(thid);
                                            }
                                            StatusChanged?.Invoke(this);
                                            break;
                                        case _DXDCNET_COMMAND_TYPE.DC_ASSIGN_THROTTLE_ID:
                                            //统计接收量
                                            lock (bytes_lock)
                                                recieve_bytes += (uint)pkt.Packet_Length;
                                            enpkgThrottleIDAssign thidpkt = new enpkgThrottleIDAssign(pkt);
                                            // The ID is accepted only if its four head bytes match
                                            // MAC bytes 11, 10, 9 and 8, with only the low five
                                            // bits of byte 9 compared.
                                            if ((thidpkt.Mac_Head[0] == connectDeviceMAC[11]) && (thidpkt.Mac_Head[1] == connectDeviceMAC[10]) && (thidpkt.Mac_Head[2] == (connectDeviceMAC[9] & 0x1F)) && (thidpkt.Mac_Head[3] == connectDeviceMAC[8]))
                                            {
                                                throttle_id = thidpkt.Throttle_ID;
                                                StatusChanged?.Invoke(this);
                                            }
                                            break;
                                        default:
                                            // Other valid packets are raised on their own thread
                                            // so slow PacketRecieved handlers do not stall
                                            // reading; handlers may therefore run concurrently and
                                            // out of order.
                                            send_event = new Thread(new ParameterizedThreadStart(recieve_event));
                                            send_event.Start((object)pkt);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    // Resync: while the queue does not begin with 0xFF 0xFF, one leading byte is
                    // dropped per pass until it does.
                    if(buffer.Count > 1)
                    {
                        if (!(((byte)buffer[0] == 0xFF) & ((byte)buffer[1] == 0xFF)))
                        {
                            buffer.RemoveRange(0, 1);
                        }
                    }
                }catch { }
                
                // Yields between polls; the port is polled here rather than read through an event.
                Thread.Sleep(1);
            }
            // The port closed or a read failed, so the handshake state is cleared before the
            // change is reported.
            throttle_id = 0;
            serialIsOpen = false;
            StatusChanged?.Invoke(this);
        }
        /// <summary>
        /// Runs on a dispatch thread and counts Data.Length, where the handshake branches count
        /// Packet_Length.
        /// </summary>
        void recieve_event(object dxp)
        {
            GaltalixNetPacketEventArgs pkt = new GaltalixNetPacketEventArgs();
            pkt.Packet = (GaltalixNet_Packet)dxp;
            //统计接收量
            lock (bytes_lock)
                recieve_bytes += (uint)pkt.Packet.Data.Length;
            PacketRecieved?.Invoke(this, pkt);
        }
        /// <summary>
        /// Injects a packet as if it had been received, counting it and raising PacketRecieved
        /// synchronously on the caller's thread with no framing or checksum step.
        /// </summary>
        public void Test_Recieve(GaltalixNet_Packet pkt)
        {
            lock (bytes_lock)
                recieve_bytes += (uint)pkt.Data.Length;
            GaltalixNetPacketEventArgs e = new GaltalixNetPacketEventArgs();
            e.Packet = pkt;
            PacketRecieved?.Invoke(this, e);
        }
        /// <summary>
        /// The receive thread is aborted before the port closes, so its end-of-loop reset may not
        /// run; SerialOpen still turns false because sp.IsOpen does.
        /// </summary>
        public void CloseConnection()
        {
            if (recieve_packet != null)
                if (recieve_packet.IsAlive)
                    recieve_packet.Abort();
            sp.Close();
        }
        public bool GetConnectionStatus()
        {
            return (sp.IsOpen & serialIsOpen);
        }
        /// <summary>
        /// Returns false on any write exception, in which case send_bytes is not changed and
        /// PackedSended is not raised.
        /// </summary>
        public bool Send(GaltalixNet_Packet pkg)
        {
            try
            {
                sp.Write(pkg.Data, 0, pkg.Data.Length);
                send_bytes += (uint)pkg.Data.Length;
                GaltalixNetPacketEventArgs e = new GaltalixNetPacketEventArgs();
                e.Packet = pkg;
                PackedSended?.Invoke(this, e);
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// Wraps the raw bytes in a fresh packet so PackedSended receives the same event argument
        /// shape as the packet overload.
        /// </summary>
        public bool Send(byte[] data)
        {
            try
            {
                sp.Write(data, 0, data.Length);
                send_bytes += (uint)data.Length;
                GaltalixNetPacketEventArgs e = new GaltalixNetPacketEventArgs();
                e.Packet = new GaltalixNet_Packet();
                e.Packet.Data = data;
                PackedSended?.Invoke(this, e);
                return true;
            }
            catch { return false; }
        }
        public bool Send(ArrayList group)
        {
            return false;
        }
        public byte Get_Throttle_id()
        {
            return throttle_id;
        }
        #endregion 公共方法定义
    }
    #endregion
}
