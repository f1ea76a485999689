// 网络设备的替身 (stand-in): 不是真实的 DXDCNet 设备, 只让 PellaVel 在没有铁路网络时也能启动和使用。
using System;
using System.Net;
using EvneVia.V3;
using IxdaFen;

namespace DeviceStandIn
{
    /// <summary>
    /// 设备替身程序: 在给定的本地端口上监听, 回答发来数据的程序
    /// </summary>
    class Program
    {
        static Connection_Udp conn;
        static IPEndPoint program = null;           //最后一个发来数据的程序
        static Devices devices = new Devices();

        static void Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !Int32.TryParse(args[0], out port))
            {
                Console.WriteLine("用法: DeviceStandIn 本地端口");
                return;
            }

            conn = new Connection_Udp(port);                //不固定对端, 回答发来数据的一方
            conn.PacketRecieved += Conn_PacketRecieved;
            conn.OpenConnection();
            Console.WriteLine("设备替身: 输入 block N on 或 block N off 发送区段 N 的占用报告");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().ToLower().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                int section;
                if (words.Length == 3 && words[0] == "block" && Int32.TryParse(words[1], out section) && section > 0
                    && (words[2] == "on" || words[2] == "off"))
                {
                    if (program == null)
                        Console.WriteLine("还没有程序连接");
                    else
                        Answer(devices.Block(section, words[2] == "on"), program);
                }
                else
                    Console.WriteLine("用法: block N on | block N off");
            }

            conn.CloseConnection();
        }

        private static void Conn_PacketRecieved(object sender, GaltalixNetPacketEventArgs e)
        {
            program = e.Remote;
            Console.WriteLine("<<< " + e.Remote + "\t" + e.Packet.ToString());
            foreach (GaltalixNet_Packet report in devices.Answer(e.Packet))
                Answer(report, e.Remote);
        }

        private static void Answer(GaltalixNet_Packet packet, IPEndPoint remote)
        {
            conn.Send(packet, remote);
            Console.WriteLine(">>> " + remote + "\t" + packet.ToString());
        }
    }
}
