using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DaltaTia;
using EvneVia.V3;
using Xunit;

namespace PellaVel.Tests
{
    /// <summary>
    /// 程序的各项工作, 经由程序自己的连接 GaltalixConnection.Conn_u; 本机回环上的 UdpClient 充当设备
    /// </summary>
    public class PellaVelProgramTests
    {
        /// <summary>
        /// The program's connection is used, not one built per test, so handlers and connection
        /// state must be undone after each test.
        /// </summary>
        static RemoteUDP Conn { get { return GaltalixConnection.Conn_u; } }

        static IPEndPoint ConnectTo(UdpClient device)
        {
            int localPort = Loopback.FreeUdpPort();
            // The device's endpoint becomes the server, and the connection listens on localPort,
            // which is where the returned endpoint points.
            Conn.Connect(device.Client.LocalEndPoint, localPort);
            Loopback.Receive(device);       //连接时发出的状态请求
            return new IPEndPoint(IPAddress.Loopback, localPort);
        }

        static GaltalixNet_Packet Received(byte[] data)
        {
            return new GaltalixNet_Packet { Data = data };
        }

        [Fact]
        public void Connect_SendsCommandStationStatusRequest_DisconnectCloses()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int changes = 0;
                // One change is expected on Connect and one on Disconnect, for a total of 2.
                DaltaTiaStatusEventHandler handler = s => changes++;
                Conn.EventStatusChange += handler;
                try
                {
                    Conn.Connect(device.Client.LocalEndPoint, Loopback.FreeUdpPort());
                    Assert.True(Conn.IsConnected);
                    Assert.Equal(device.Client.LocalEndPoint, Conn.Server);
                    // Connecting first sends a status request for the command station at address
                    // 0.
                    Assert.Equal(new enpkgStatusRequest(0, _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION, 0).Data, Loopback.Receive(device));

                    Conn.Disconnect();
                    Assert.False(Conn.IsConnected);
                    Assert.Equal(2, changes);
                }
                finally
                {
                    // Unsubscribing and disconnecting even on failure means later tests start
                    // disconnected and without this handler.
                    Conn.EventStatusChange -= handler;
                    if (Conn.IsConnected) Conn.Disconnect();
                }
            }
        }

        [Fact]
        public void BoosterPower_ReachesBoosters1To4_AndReportIsReadAsOn()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                ConcurrentQueue<DaltaTiaPacketEventArgs> sent = new ConcurrentQueue<DaltaTiaPacketEventArgs>();
                ConcurrentQueue<DaltaTiaPacketEventArgs> received = new ConcurrentQueue<DaltaTiaPacketEventArgs>();
                DaltaTiaPacketEventHandler onSent = (s, e) => sent.Enqueue(e);
                DaltaTiaPacketEventHandler onReceived = (s, e) => received.Enqueue(e);
                Conn.EventSendedPacket += onSent;
                Conn.EventRecievePacket += onReceived;
                // Handlers are attached before connecting, so the connect-time status request is
                // also counted in sent.
                IPEndPoint program = ConnectTo(device);
                try
                {
                    // 与 Button_Power_Click 相同: 增压器 1~4, 电压设置值, 自动回报
                    foreach (_DXDCNET_BOOSTER_POWER power in new[] { _DXDCNET_BOOSTER_POWER.ON, _DXDCNET_BOOSTER_POWER.OFF })
                        for (byte i = 1; i <= 4; i++)
                            Conn.Send(new enpkgBoosterPowerDCC(0x00, i, power, _DXDCNET_BOOSTER_AUTO_REPORT.ON, (byte)150));

                    // Packets arrive in send order. For n = 5, n % 4 + 1 gives booster 2, and n >=
                    // 4 means OFF.
                    for (int n = 0; n < 8; n++)
                    {
                        enpkgBoosterPowerDCC pkg = new enpkgBoosterPowerDCC(Received(Loopback.Receive(device)));
                        Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER, pkg.Command_Type);
                        Assert.Equal(n % 4 + 1, pkg.Target_Address);
                        Assert.Equal(n < 4 ? _DXDCNET_BOOSTER_POWER.ON : _DXDCNET_BOOSTER_POWER.OFF, pkg.POWER);
                        Assert.Equal(_DXDCNET_BOOSTER_AUTO_REPORT.ON, pkg.AUTO_REPORT);
                        Assert.Equal(150, pkg.OutVoltage);
                    }
                    // Nine sends in total: the status request from ConnectTo plus the eight
                    // booster packets.
                    Assert.True(Loopback.WaitFor(() => sent.Count == 9));

                    enpkgDeviceFeedback report = new enpkgDeviceFeedback(_DXDCNET_DEVICE_TYPE.T_BOOSTER, 1, 0, 0, 0);
                    // Byte 11 is edited directly, VerifyData runs before the bytes go out, and the
                    // program is expected to read BOOSTER_ON as ON.
                    report.Data[11] = 0x80;
                    report.VerifyData();
                    device.Send(report.Data, report.Data.Length, program);

                    Assert.True(Loopback.WaitFor(() => received.Count == 1));
                    DaltaTiaPacketEventArgs e = received.Single();
                    // Remote is the device endpoint the datagram came from.
                    Assert.Equal(device.Client.LocalEndPoint, e.Remote);
                    Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_NETDEVICE_STATUS, e.Packet.Command_Type);
                    Assert.Equal(_DXDCNET_DEVICE_TYPE.T_BOOSTER, e.Packet.Device_Type);
                    Assert.Equal(_DXDCNET_BOOSTER_POWER.ON, new enpkgDeviceFeedback(e.Packet).BOOSTER_ON);
                }
                finally
                {
                    Conn.EventSendedPacket -= onSent;
                    Conn.EventRecievePacket -= onReceived;
                    Conn.Disconnect();
                }
            }
        }

        [Fact]
        public void LocoControl_SpeedAndFunctionPackets()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                ConnectTo(device);
                try
                {
                    // 与 LocoControl 相同: 地址大于 127 为长地址, 128 级速度, 功能组 1 的 F0~F4
                    ushort address = 1000;
                    // 1000 > 127, so the long-address flag is true, which the parsed packet
                    // reports back as Is_Long_Address.
                    Conn.Send(new enpkgLocoSpeed(0x01, address > 127, address, _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F, 64, _DXDCNET_SPEED_MODE.T_SPEED_MODE_128));
                    Conn.Send(new enpkgLocoFunction(0x01, address > 127, address, _DXDCNET_FUNCTION_GROUP.T_FUNCTION_GROUP_1, new bool[] { true, false, true, false, false }));

                    enpkgLocoSpeed speed = new enpkgLocoSpeed(Received(Loopback.Receive(device)));
                    Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_SPEED, speed.Command_Type);
                    Assert.True(speed.Is_Long_Address);
                    Assert.Equal(1000, speed.Loco_Address);
                    Assert.Equal(_DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F, speed.Loco_Direction);
                    Assert.Equal(64, speed.Loco_Speed);
                    Assert.Equal(_DXDCNET_SPEED_MODE.T_SPEED_MODE_128, speed.Speed_Mode);

                    enpkgLocoFunction function = new enpkgLocoFunction(Received(Loopback.Receive(device)));
                    Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_FUNCTION, function.Command_Type);
                    Assert.Equal(1000, function.Loco_Address);
                    // The flags true, false, true, false, false land as bits 0 and 2 of byte 8,
                    // giving 1 + 4 = 0x05.
                    Assert.Equal(0x05, function.Data[8]);
                }
                finally
                {
                    Conn.Disconnect();
                }
            }
        }

        [Fact]
        public void LocoBlockReport_ReadAsSectionOccupancyAndLocoAddress()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                ConcurrentQueue<DaltaTiaPacketEventArgs> received = new ConcurrentQueue<DaltaTiaPacketEventArgs>();
                DaltaTiaPacketEventHandler onReceived = (s, e) => received.Enqueue(e);
                Conn.EventRecievePacket += onReceived;
                IPEndPoint program = ConnectTo(device);
                try
                {
                    enpkgLocoBlock report = new enpkgLocoBlock(2, 0, 0, 0);
                    report.Data[5] = 0x80 | 5;          //占用, 端口 5
                    report.Data[6] = 3;                 //机车 3
                    // VerifyData runs after the raw bytes are edited and before they are sent.
                    report.VerifyData();
                    device.Send(report.Data, report.Data.Length, program);

                    Assert.True(Loopback.WaitFor(() => received.Count == 1));
                    GaltalixNet_Packet packet = received.Single().Packet;
                    Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_BLOCK, packet.Command_Type);

                    // 与 LocoIndicatorControl / SmallIndicatorControl 相同的区段号计算
                    enpkgLocoBlock block = new enpkgLocoBlock(packet);
                    // With device address 2 and port 5, (2 - 1) * 16 + 5 + 1 = 22, a 1-based
                    // section number across 16-port devices.
                    Assert.Equal(22, (block.Device_Address - 1) * 16 + block.Port_Index + 1);
                    Assert.True(block.Is_Engross);
                    Assert.False(block.Is_Short);
                    Assert.Equal(3, block.Loco_Address);
                    // Only byte 6 was set, so the ack address stays 0.
                    Assert.Equal(0, block.Loco_Ack_Address);
                }
                finally
                {
                    Conn.EventRecievePacket -= onReceived;
                    Conn.Disconnect();
                }
            }
        }

        [Fact]
        public void TraceLogAndConfig_AreWrittenAndRead()
        {
            // A unique temporary directory isolates the log file and is deleted afterwards.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // Init with this directory and name makes the log go to Trace.log in it.
                TraceLog.Init(dir, "Trace", true);
                TraceLog.LOGON = true;
                TraceLog.WriteLine("<<< : 127.0.0.1:6000\t FF FF 16 05 22 07 03 35");
                TraceLog.LOGON = false;
                // LOGON gates WriteLine, so a line written while it is false must not appear.
                TraceLog.WriteLine("not logged");

                string[] lines = File.ReadAllLines(Path.Combine(dir, "Trace.log"));
                Assert.Single(lines);
                // Each logged line carries a prefix and a tab before the given text.
                Assert.EndsWith("\t<<< : 127.0.0.1:6000\t FF FF 16 05 22 07 03 35", lines[0]);
            }
            finally
            {
                Directory.Delete(dir, true);
            }

            // 程序的 LoadIni 读取 exe 旁边的 config.ini (它随程序复制到输出目录)
            string output = Path.GetDirectoryName(new Uri(typeof(GaltalixConnection).Assembly.CodeBase).LocalPath);
            INIClass ini = new INIClass(Path.Combine(output, "config.ini"));
            Assert.True(ini.ExistINIFile());
            Assert.Equal(0, Convert.ToInt32(ini.IniReadValue("Basic", "commanddelay")));
            // A missing key reads as an empty string rather than null or an exception.
            Assert.Equal("", ini.IniReadValue("Basic", "missing"));
        }
    }
}
