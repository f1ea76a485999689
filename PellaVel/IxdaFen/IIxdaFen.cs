/*
 * Declares the connection contract: events for status changes, received packets and sent packets;
 * methods to open, close and query the connection; and three Send overloads that each return a
 * bool.
 */
using EvneVia;
using EvneVia.V3;
using System.Collections;

namespace IxdaFen
{
    // 数据包产生的事件的回调函数定义(事件，事件参数)
    public delegate void GaltalixNetPacketEventHandler(object sender, GaltalixNetPacketEventArgs e);

    // 连接状态变化的回调函数定义
    public delegate void GaltalixNetStatusEventHandler(object sender);


    public interface IIxdaFen
    {
        // 状态变化事件
        event GaltalixNetStatusEventHandler StatusChanged;

        // 数据接收处理 事件
        event GaltalixNetPacketEventHandler PacketRecieved;

        // 数据发送处理 事件
        event GaltalixNetPacketEventHandler PackedSended;


        // 获取连接状态
        bool GetConnectionStatus();

        // 打开连接
        void OpenConnection();
        // 关闭连接
        void CloseConnection();

        // 发送数据包:数据包方式
        bool Send(GaltalixNet_Packet pkg);
        /// <summary>
        /// Sends an already encoded byte buffer rather than a packet object or an ArrayList group.
        /// </summary>
        bool Send(byte[] data);
        // 发送数据包:数据包组方式
        bool Send(ArrayList group);

    }
}
