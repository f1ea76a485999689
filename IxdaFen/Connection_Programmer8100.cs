/*
 * Drives a programmer device over a serial port. OpenConnection(string) or the automatic port
 * search opens the port and sends MAC and version requests. A Recieve thread then polls the port,
 * frames bytes that start with 0xFF 0xFF, checks each frame's XOR, raises PacketRecieved and
 * updates the MAC, versions and throttle ID from the replies. Each CV read and write method runs a
 * worker thread and joins it. The worker sends requests and polls ack_count, which Recieve
 * increments on track-state acknowledgements, while error text goes into the shared result field
 * and is thrown by the public method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using EvneVia.V3;
using System.IO.Ports;
using System.Text;

namespace IxdaFen
{
    public class Connection_Programmer8100 : ConnectionBase, IIxdaFen
    {
        /// <summary>
        /// Serial port used for every exchange; it is configured once in the constructor, and its
        /// name is set by OpenConnection or by the automatic search.
        /// </summary>
        private SerialPort sp;
        private Thread threadStatusCheck;
        private Thread threadRecieveData;
        private Thread threadSerialSearch;

        public byte Throttle_id { get { return throttle_id; } }
        /// <summary>
        /// Hides the base property: true only when the port is open and the connected flag is set.
        /// Any exception from the port reads as false.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                try
                {
                    return sp.IsOpen & isConnected;
                }
                catch
                {
                    return false;
                }
            }
        }

        public string PortName
        {
            get
            {
                if (sp != null)
                    return sp.PortName;
                else
                    return "";
            }
        }


        /// <summary>
        /// Filled from the version reply packet in Recieve.
        /// </summary>
        public byte HardwareVersion;
        public UInt32 SoftwareVersion;
        public UInt16 Type;

        /// <summary>
        /// Count of track-state-3 replies seen by Recieve. The CV workers zero it before each wait
        /// and then poll it, so only replies arriving after the zeroing count.
        /// </summary>
        int ack_count = 0;
        /// <summary>
        /// Zero-based CV number: the public CV methods store the 1-based address minus one, so CV 1
        /// is sent as 0.
        /// </summary>
        int cv_address = 0;
        byte cv_bit_address = 0;
        bool cv_bit_value = false;
        byte cv_value = 0;
        /// <summary>
        /// Error text shared by the caller, the CV worker and Recieve; empty means no error, and
        /// any text left when a worker ends is thrown as an Exception by the public CV method.
        /// </summary>
        string result = "";


        private byte throttle_id = 0;
        /// <summary>
        /// Raw bytes read from the port that are not yet framed; it is filled, trimmed and cleared
        /// only in Recieve.
        /// </summary>
        private ArrayList buffer;

        /// <summary>
        /// Sets 250000 baud, 8 data bits and no handshake, with 4 KB read and write buffers; the
        /// port is not named or opened here.
        /// </summary>
        public Connection_Programmer8100()
        {
            buffer = new ArrayList();
            sp = new SerialPort();
            sp.BaudRate = 250000;
            sp.DataBits = 8;
            sp.Encoding = Encoding.UTF8;
            sp.Handshake = Handshake.None;
            sp.DtrEnable = false;
            sp.RtsEnable = false;
            sp.WriteBufferSize = 4 * 1024;
            sp.ReadBufferSize = 4 * 1024;
        }

        /// <summary>
        /// The serial link needs a port name, so the parameterless open is refused;
        /// OpenConnection(string) is the entry point.
        /// </summary>
        public override void OpenConnection() { throw new NotSupportedException(); }

        /// <summary>
        /// Restarts the link on ComName. It closes any open session, opens the port and sends a MAC
        /// request, then marks the link connected, waits 150 ms and sends a version request. It
        /// then starts the reconnect watcher and the receive loop. An exception from Open reaches
        /// the caller with the flag left false by CloseConnection.
        /// </summary>
        public void OpenConnection(string ComName)
        {
            if (sp == null)
                return;
            if (isConnected)
            {
                sp.Close();
                OnStatusChanged(this);
            }
            // Aborts the watcher, receive and search threads of a previous session before the port
            // is reused.
            CloseConnection();

            sp.PortName = ComName;
            sp.Open();
            Thread.Sleep(10);
            enpkgMacRequest rqMac = new enpkgMacRequest(0, _DXDCNET_DEVICE_TYPE.EN_PROGRAMMER_8100_TOOL, 0);
            Send(rqMac);
            isConnected = true;
            Thread.Sleep(150);
            enpkgVersionRequest rqVer = new enpkgVersionRequest(0, _DXDCNET_DEVICE_TYPE.EN_PROGRAMMER_8100_TOOL, 0);
            Send(rqVer);
            OnStatusChanged(this);

            threadStatusCheck = new Thread(CheckComStatus);
            threadStatusCheck.Start();

            threadRecieveData = new Thread(Recieve);
            threadRecieveData.Start();
        }

        /// <summary>
        /// Stops the helper threads and closes the port. Every exception is swallowed, so the flag
        /// is cleared only when the steps before it succeed.
        /// </summary>
        public override void CloseConnection()
        {
            try
            {
                if (threadStatusCheck != null && threadStatusCheck.IsAlive)
                    threadStatusCheck.Abort();
                if (threadRecieveData != null && threadRecieveData.IsAlive)
                    threadRecieveData.Abort();
                if (threadSerialSearch != null && threadSerialSearch.IsAlive)
                    threadSerialSearch.Abort();
                if (sp.IsOpen)
                {
                    sp.Close();
                }
                isConnected = false;
            }
            catch
            {

            }
        }


        /// <summary>
        /// Reconnect watcher. Every 100 ms, while the flag is clear and a port name is set, it
        /// reopens the same port and repeats the MAC and version requests. Recieve's error path
        /// closes the port before clearing the flag, which lets this Open succeed; a failed attempt
        /// is ignored and tried again on the next pass.
        /// </summary>
        public void CheckComStatus()
        {
            while (true)
            {
                if (sp != null && !isConnected)
                {
                    if (sp.PortName != "")
                    {
                        try
                        {
                            sp.Open();
                            Thread.Sleep(10);
                            enpkgMacRequest rqMac = new enpkgMacRequest(0, _DXDCNET_DEVICE_TYPE.EN_PROGRAMMER_8100_TOOL, 0);
                            Send(rqMac);
                            isConnected = true;
                            Thread.Sleep(150);
                            enpkgVersionRequest rqVer = new enpkgVersionRequest(0, _DXDCNET_DEVICE_TYPE.EN_PROGRAMMER_8100_TOOL, 0);
                            Send(rqVer);
                            OnStatusChanged(this);
                        }
                        catch { }
                    }
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Starts the port search and the receive loop but not the reconnect watcher; the search
        /// loop itself reconnects whenever the flag is clear.
        /// </summary>
        public void ComSearchAutomatic()
        {
            threadSerialSearch = new Thread(CheckComStatusAutomatic);
            threadSerialSearch.Start();

            threadRecieveData = new Thread(Recieve);
            threadRecieveData.Start();
        }

        /// <summary>
        /// While not connected, raises StatusChanged and tries each port name the system reports.
        /// The first port that opens and takes both requests without an exception is kept, and the
        /// scan stops. A port that fails is skipped after a 10 ms pause, and the whole scan repeats
        /// every 100 ms.
        /// </summary>
        public void CheckComStatusAutomatic()
        {
            while (true)
            {
                if (sp != null && !isConnected)
                {
                    OnStatusChanged(this);

                    string[] PortName = SerialPort.GetPortNames();
                    foreach (string str in PortName)
                    {
                        try
                        {
                            sp.PortName = str;
                            sp.Open();
                            Thread.Sleep(10);
                            enpkgMacRequest rqMac = new enpkgMacRequest(0, _DXDCNET_DEVICE_TYPE.EN_PROGRAMMER_8100_TOOL, 0);
                            Send(rqMac);
                            isConnected = true;

                            Thread.Sleep(150);
                            enpkgVersionRequest rqVer = new enpkgVersionRequest(0, _DXDCNET_DEVICE_TYPE.EN_PROGRAMMER_8100_TOOL, 0);
                            Send(rqVer);

                            OnStatusChanged(this);
                            break;
                        }
                        catch { }

                        Thread.Sleep(10);
                    }
                }

                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Receive loop that runs until aborted. While connected, it moves all waiting bytes into
        /// buffer, takes at most one frame per pass from the front, checks it and dispatches it.
        /// While disconnected, it clears the throttle ID and buffer and raises StatusChanged every
        /// 2 s.
        /// </summary>
        private void Recieve()
        {
            while (true)
            {
                if (isConnected)
                {
                    int Lenth = 0;
                    try
                    {
                        Lenth = sp.BytesToRead;
                        if (Lenth > 0)
                        {
                            // Bytes are read one at a time, up to the count reported before
                            // reading.
                            for (int i = 0; i < Lenth; i++)
                            {
                                buffer.Add(Convert.ToByte(sp.ReadByte()));
                            }
                        }
                        // A frame is examined only when at least six bytes are buffered and the
                        // buffer starts with 0xFF 0xFF.
                        if (buffer.Count > 5 && (byte)buffer[0] == 0xff && (byte)buffer[1] == 0xff)
                        {
                            // A third 0xFF means the marker may start one byte later, so one byte
                            // is dropped and the pass repeats at once without the 1 ms pause: FF
                            // FF FF 05 becomes FF FF 05.
                            if ((byte)buffer[2] == 0xff)
                            {
                                buffer.RemoveRange(0, 1);
                                continue;
                            }
                            // Frame length is the low nibble of the third byte plus two, so 0x05
                            // gives 7 bytes and the largest frame is 17 bytes.
                            int Packet_Length = Convert.ToInt32((byte)buffer[2] & 0x0f) + 2;
                            // A nibble below 3 does not form a frame, so the two marker bytes are
                            // dropped and the search goes on.
                            if (Packet_Length < 5)
                            {
                                buffer.RemoveRange(0, 2);
                            }
                            else if (Packet_Length <= buffer.Count)
                            {
                                GaltalixNet_Packet Packet = new GaltalixNet_Packet(Packet_Length);
                                buffer.CopyTo(0, Packet.Data, 0, Packet_Length);
                                buffer.RemoveRange(0, Packet_Length);

                                // A frame is valid when the XOR of all its bytes, markers
                                // included, is zero. The two 0xFF bytes cancel, so for FF FF 03 A
                                // B the rest must give 0x03 ^ A ^ B == 0. A frame that fails has
                                // already been removed and is dropped without notice.
                                byte xor = 0;
                                string strDataHex = "";
                                for (int ji = 0; ji < Packet.Data.Length; ji++)
                                {
                                    xor ^= Packet.Data[ji];
                                    strDataHex += Packet.Data[ji].ToString("X2") + " ";
                                }
                                if (xor == 0)
                                {
                                    GaltalixNetPacketEventArgs e = new GaltalixNetPacketEventArgs();
                                    e.Packet = Packet;
                                    // Every valid frame is raised to subscribers before the
                                    // command-specific handling below.
                                    OnPacketRecieved(this, e);

                                    switch (Packet.Command_Type)
                                    {
                                        case _DXDCNET_COMMAND_TYPE.EN_PKG_THROTTLE_ID_ASSIGN:
                                            {
                                                // The assignment is accepted only when its four head
                                                // bytes match MAC bytes 11, 10, 9 and 8, with byte 9
                                                // masked to its low five bits.
                                                enpkgThrottleIDAssign Asg = new enpkgThrottleIDAssign(Packet);
                                                if (Asg.Mac_Head[0] == connectDeviceMAC[11]
                                                    && Asg.Mac_Head[1] == connectDeviceMAC[10]
                                                    && Asg.Mac_Head[2] == (connectDeviceMAC[9] & 0x1f)
                                                    && Asg.Mac_Head[3] == connectDeviceMAC[8])
                                                {
                                                    throttle_id = Asg.Throttle_ID;
                                                    OnStatusChanged(this);
                                                }
                                            }
                                            break;
                                        case _DXDCNET_COMMAND_TYPE.EN_PKG_MAC_REPORT:
                                            {
                                                // MAC reports from the programmer or provider device
                                                // type arrive in two halves. A Data[5] of 0 fills
                                                // indexes 5 down to 0, and any other value fills 11
                                                // down to 6. Each half is stored in reverse, so
                                                // Data[6] lands on the highest index of its half and
                                                // ConnectDeviceMACString prints it first within that
                                                // half.
                                                if (Packet.Device_Type == _DXDCNET_DEVICE_TYPE.EN_PROGRAMMER_8100_TOOL
                                                    | Packet.Device_Type == _DXDCNET_DEVICE_TYPE.DXDCNET_PROVIDER)
                                                {
                                                    if (Packet.Data[5] == 0)
                                                    {
                                                        connectDeviceMAC[5] = Packet.Data[6];
                                                        connectDeviceMAC[4] = Packet.Data[7];
                                                        connectDeviceMAC[3] = Packet.Data[8];
                                                        connectDeviceMAC[2] = Packet.Data[9];
                                                        connectDeviceMAC[1] = Packet.Data[10];
                                                        connectDeviceMAC[0] = Packet.Data[11];
                                                    }
                                                    else
                                                    {
                                                        connectDeviceMAC[11] = Packet.Data[6];
                                                        connectDeviceMAC[10] = Packet.Data[7];
                                                        connectDeviceMAC[9] = Packet.Data[8];
                                                        connectDeviceMAC[8] = Packet.Data[9];
                                                        connectDeviceMAC[7] = Packet.Data[10];
                                                        connectDeviceMAC[6] = Packet.Data[11];
                                                    }
                                                    OnStatusChanged(this);

                                                }
                                            }
                                            break;
                                        case _DXDCNET_COMMAND_TYPE.EN_PKG_VERSION_REPLY:
                                            {
                                                // The software version is Data[6..9] read
                                                // big-endian, and Type is Data[10..11] big-endian.
                                                // For example, 00 01 02 03 gives 66051, and 08 FC
                                                // gives 2300, which makes Recieve send a throttle ID
                                                // request carrying the stored MAC.
                                                HardwareVersion = Packet.Data[5];
                                                SoftwareVersion = Convert.ToUInt32(Packet.Data[6] * 16777216 + Packet.Data[7] * 65536 + Packet.Data[8] * 256 + Packet.Data[9]);
                                                Type = Convert.ToUInt16(Packet.Data[10] * 256 + Packet.Data[11]);
                                                if (Type == 2300)
                                                {
                                                    enpkgThrottleIDRequest IDRq = new enpkgThrottleIDRequest(connectDeviceMAC);
                                                    Send(IDRq);
                                                }
                                                OnStatusChanged(this);
                                            }
                                            break;
                                        case _DXDCNET_COMMAND_TYPE.EN_PKG_PROGRAMMER_TRACK_STATE:
                                            {
                                                // Track states 0, 1 and 2 put an error message in
                                                // result (programming track busy, short circuit, no
                                                // locomotive on the programming track), which the
                                                // waiting CV worker sees. State 3 is the
                                                // acknowledgement the workers count, and other
                                                // values are ignored.
                                                switch (e.Packet.Data[5])
                                                {
                                                    case 0:
                                                        result = "编程轨忙";
                                                        break;
                                                    case 1:
                                                        result = "编程轨短路";
                                                        break;
                                                    case 2:
                                                        result = "编程轨上无车";
                                                        break;
                                                    case 3:
                                                        ack_count++;
                                                        break;
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        // Resynchronises: when the front two bytes are not both 0xFF, one byte is
                        // dropped per pass until a marker reaches the front. For example, 12 FF FF
                        // 05 loses the 12 here and is framed on a later pass.
                        if (buffer.Count > 1)
                        {
                            if ((byte)buffer[0] != 0xff | (byte)buffer[1] != 0xff)
                            {
                                buffer.RemoveRange(0, 1);
                            }
                        }
                    }
                    catch
                    {
                        // Any exception in the pass, such as a read error on a removed port,
                        // closes the port and clears the throttle ID, flag and buffer, so the
                        // reconnect watcher or search loop can start over.
                        try
                        {
                            sp.Close();
                        }
                        catch { }
                        throttle_id = 0;
                        isConnected = false;
                        buffer.Clear();
                        OnStatusChanged(this);
                    }

                    Thread.Sleep(1);
                }
                else
                {
                    throttle_id = 0;
                    buffer.Clear();
                    OnStatusChanged(this);
                    Thread.Sleep(2000);
                }
            }
        }

        /// <summary>
        /// Writes the packet bytes only when the port is open and then raises PackedSended;
        /// otherwise it returns false without writing. A write error is not caught here.
        /// </summary>
        public override bool Send(GaltalixNet_Packet packet)
        {
            if (sp != null)
                if (sp.IsOpen)
                {
                    sp.Write(packet.Data, 0, packet.Data.Length);

                    GaltalixNetPacketEventArgs e = new GaltalixNetPacketEventArgs();
                    e.Packet = packet;
                    OnPackedSended(this, e);
                    return true;
                }
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Raw-bytes form of the send above; the event carries the same array that was written.
        /// </summary>
        public override bool Send(byte[] data)
        {
            if (sp != null)
                if (sp.IsOpen)
                {
                    sp.Write(data, 0, data.Length);

                    GaltalixNetPacketEventArgs e = new GaltalixNetPacketEventArgs();
                    e.Packet.Data = data;
                    OnPackedSended(this, e);
                    return true;
                }
                else
                    return false;
            else
                return false;
        }

        /// <summary>
        /// Joins the Data of each packet, in order, into one buffer and writes it in a single call,
        /// so a 7-byte and a 5-byte packet go out as 12 bytes. The cast is outside the try, so an
        /// item that is not a GaltalixNet_Packet throws to the caller, while write errors return
        /// false.
        /// </summary>
        public override bool Send(ArrayList group)
        {
            ArrayList al = new ArrayList();

            for (int i = 0; i < group.Count; i++)
            {
                al.AddRange(((GaltalixNet_Packet)group[i]).Data);
            }

            Byte[] RtId = new Byte[al.Count];
            al.CopyTo(RtId, 0);

            try
            {
                if (IsConnected)
                {
                    Send(RtId);
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends a reset request to the programmer and waits for no reply.
        /// </summary>
        public void Programmer_Reset()
        {
            enpkgResetNetDevice resetRq = new enpkgResetNetDevice(0, _DXDCNET_DEVICE_TYPE.EN_PROGRAMMER_8100_TOOL, 0);
            Send(resetRq);
        }

        /// <summary>
        /// Zeroes ack_count and polls it every 10 ms, up to TimeOut times. It returns false as soon
        /// as an acknowledgement arrives, consuming it, and true on timeout, so TimeOut 70 waits
        /// about 700 ms.
        /// </summary>
        public bool Ack_TimeOut_Check(int TimeOut)
        {
            int i;
            ack_count = 0;
            for (i = 0; i < TimeOut; i++)
            {
                if (ack_count > 0)
                {
                    ack_count = 0;
                    return false;
                }
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// Reads a whole CV by its 1-based address on a worker thread and blocks until the worker
        /// ends, aborting a read still running first. It throws an Exception carrying result when
        /// the worker or a track-state reply left an error; otherwise it returns the assembled
        /// value.
        /// </summary>
        public byte CVRead(int address)
        {
            result = "";
            cv_address = address - 1;
            if (threadReadCV != null && threadReadCV.IsAlive)
                threadReadCV.Abort();
            threadReadCV = new Thread(CV_Read_Thread);
            threadReadCV.Start();
            threadReadCV.Join();

            if (result != "")
                throw new Exception(result);

            return cv_value;
        }

        /// <summary>
        /// Reads one bit of a CV. A bit_index of 8 or more throws an address error without
        /// contacting the device.
        /// </summary>
        public bool CV_Bit_Read(byte address, byte bit_index)
        {
            result = "";
            cv_address = address - 1;
            if (threadReadCV != null && threadReadCV.IsAlive)
                threadReadCV.Abort();
            if (bit_index < 8)
            {
                cv_bit_address = bit_index;
                threadReadCV = new Thread(CV_Bit_Read_Thread);
                threadReadCV.Start();
                threadReadCV.Join();
            }
            else
            {
                result = "地址不正确";
            }

            if (result != "")
                throw new Exception(result);

            return cv_bit_value;
        }

        /// <summary>
        /// Sends a status request and waits about 700 ms for an acknowledgement; without one, it
        /// sets a no-response message unless a track error is already set. After 300 ms it sends a
        /// verify-bit request with the value false. No acknowledgement within 15 polls (about 150
        /// ms) reads the bit as true, and an acknowledgement leaves it false.
        /// </summary>
        private void CV_Bit_Read_Thread()
        {
            cv_bit_value = false;
            enpkgStatusRequest StatusRqService = new enpkgStatusRequest(throttle_id, _DXDCNET_DEVICE_TYPE.EN_PROGRAMMER_8100_TOOL, 0);
            Send(StatusRqService);
            if (Ack_TimeOut_Check(70))
            {
                if (result != "") return;
                result = "编程器无应答";
            }
            else
            {
                Thread.Sleep(300);
                enpkgProgrammer Packet = new enpkgProgrammer(throttle_id, _DXDCNET_PROGRAMMER_BIT_MODE.EN_PKG_PROGRAMMER_VERIFY_BIT, cv_address, cv_bit_address, false);
                Send(Packet);
                int ji;
                ack_count = 0;
                for (ji = 0; ji < 15; ji++)
                {
                    if (ack_count > 0)
                    {
                        ack_count = 0;
                        break;
                    }
                    Thread.Sleep(10);
                }
                if (ji >= 15)
                    cv_bit_value = true;


                if (result != "")
                    return;

                Thread.Sleep(600);
            }
        }

        /// <summary>
        /// Builds the value from eight verify-bit checks, bit 0 first, after the same status
        /// handshake as CV_Bit_Read_Thread. Each pass shifts right and sets bit 7 when the bit was
        /// not acknowledged, so after eight passes bit n sits at position n. With bits 0 and 2
        /// unacknowledged, the value runs 0x80, 0x40, 0xA0 and ends at 0x05.
        /// </summary>
        private void CV_Read_Thread()
        {
            cv_value = 0;
            enpkgStatusRequest StatusRqService = new enpkgStatusRequest(throttle_id, _DXDCNET_DEVICE_TYPE.EN_PROGRAMMER_8100_TOOL, 0);
            Send(StatusRqService);
            if (Ack_TimeOut_Check(70))
            {
                if (result != "") return;
                result = "编程器无应答";
            }
            else
            {
                Thread.Sleep(300);
                string str = "";
                for (byte ni = 0; ni < 8; ni++)
                {
                    cv_value = (byte)(cv_value >> 1);
                    enpkgProgrammer Packet = new enpkgProgrammer(throttle_id, _DXDCNET_PROGRAMMER_BIT_MODE.EN_PKG_PROGRAMMER_VERIFY_BIT, cv_address, ni, false);
                    Send(Packet);

                    int ji;

                    ack_count = 0;
                    for (ji = 0; ji < 15; ji++)
                    {
                        if (ack_count > 0)
                        {
                            ack_count = 0;
                            break;
                        }
                        Thread.Sleep(10);
                    }
                    // Same 150 ms window as the bit read; an acknowledged bit gets an extra 100 ms
                    // pause before the next request.
                    if (ji >= 15)
                        cv_value |= 0x80;
                    else
                        Thread.Sleep(100);


                    // A track error set by Recieve stops the read midway, and CVRead then throws
                    // it.
                    if (result != "")
                    {
                        Console.WriteLine(str);
                        return;
                    }
                }
                Thread.Sleep(600);
                Console.WriteLine(str);
            }
        }

        /// <summary>
        /// Writes a whole CV on a worker thread and blocks until the worker ends, returning true or
        /// throwing an Exception with the error text. A write still running is aborted before
        /// result is cleared.
        /// </summary>
        public bool CVWrite(int address, byte value)
        {
            if (threadWriteCV != null && threadWriteCV.IsAlive)
                threadWriteCV.Abort();
            result = "";
            cv_address = address - 1;
            cv_value = value;
            threadWriteCV = new Thread(CV_Write_Thread);
            threadWriteCV.Start();
            threadWriteCV.Join();

            if (result != "")
            {
                throw new Exception(result);
            }
            return true;
        }

        /// <summary>
        /// Bit form of CVWrite; bit_index is passed on without a range check.
        /// </summary>
        public bool CV_Bit_Write(int address, byte bit_index, bool value)
        {
            if (threadWriteCV != null && threadWriteCV.IsAlive)
                threadWriteCV.Abort();
            result = "";
            cv_address = address - 1;
            cv_bit_address = bit_index;
            cv_bit_value = value;
            threadWriteCV = new Thread(Write_CV_BIT_Thread);
            threadWriteCV.Start();
            threadWriteCV.Join();
            if (result != "")
            {
                throw new Exception(result);
            }
            return true;
        }

        /// <summary>
        /// Same status handshake as the reads, followed by a write-bit request. The write fails
        /// when no acknowledgement arrives within 35 polls (about 350 ms), or within 100 polls
        /// (about 1 s) for zero-based address 7, bit 3 and value true.
        /// </summary>
        private void Write_CV_BIT_Thread()
        {
            enpkgStatusRequest StatusRqService = new enpkgStatusRequest(throttle_id, _DXDCNET_DEVICE_TYPE.EN_PROGRAMMER_8100_TOOL, 0);
            Send(StatusRqService);
            if (Ack_TimeOut_Check(70))
            {
                if (result != "") return;
                result = "编程器无应答";
            }
            else
            {
                Thread.Sleep(300);
                enpkgProgrammer Packet = new enpkgProgrammer(throttle_id, _DXDCNET_PROGRAMMER_BIT_MODE.EN_PKG_PROGRAMMER_WRITE_BIT, cv_address, cv_bit_address, cv_bit_value);
                Send(Packet);
                int ji;
                int tout = 35;
                if (cv_address == 7 && cv_bit_address == 3 && cv_bit_value)
                    tout = 100;
                ack_count = 0;
                for (ji = 0; ji < tout; ji++)
                {
                    if (ack_count > 0)
                    {
                        ack_count = 0;
                        break;
                    }
                    Thread.Sleep(10);
                }
                if (ji >= tout)
                    result = "写入失败";

                if (result != "")
                    return;

                Thread.Sleep(600);
            }
        }

        /// <summary>
        /// Whole-CV write: status handshake, then a CV write request that fails without an
        /// acknowledgement within about 350 ms, or about 1 s when the zero-based address is 7 and
        /// the value is 8. Both requests carry throttle ID 0 rather than throttle_id.
        /// </summary>
        private void CV_Write_Thread()
        {
            enpkgStatusRequest StatusRqService = new enpkgStatusRequest(0, _DXDCNET_DEVICE_TYPE.EN_PROGRAMMER_8100_TOOL, 0);
            Send(StatusRqService);
            if (Ack_TimeOut_Check(70))
            {
                if (result != "") return;
                result = "编程器无应答";
            }
            else
            {
                Thread.Sleep(300);
                enpkgProgrammer Packet = new enpkgProgrammer(0, _DXDCNET_PROGRAMMER_MODE.EN_PKG_PROGRAMMER_CV_WRITE, cv_address, cv_value);
                Send(Packet);
                int ji;
                int tout = 35;
                if (cv_address == 7 && cv_value == 8)
                    tout = 100;
                ack_count = 0;
                for (ji = 0; ji < tout; ji++)
                {
                    if (ack_count > 0)
                    {
                        ack_count = 0;
                        break;
                    }
                    Thread.Sleep(10);
                }
                if (ji >= tout)
                    result = "写入失败";

                if (result != "")
                    return;

                // A 600 ms pause follows each successful write before Join releases the caller.
                Thread.Sleep(600);
            }
        }
    }
}
