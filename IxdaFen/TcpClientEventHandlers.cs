using System.Net.Sockets;
using EvneVia;
using EvneVia.V3;

namespace IxdaFen
{
    /// <summary>
    /// 客户端接收数据事件委托
    /// </summary>
    /// <param name="connection">当前客户端对象</param>
    public delegate void DataRecieveEventHandler(TcpClient connection, byte[] data);
    
    /// <summary>
    /// 客户端下线事件委托
    /// </summary>
    /// <param name="connection">当前客户端对象</param>
    public delegate void DataReleaseEventHandler(TcpClient connection);
    /// <summary>
    /// Shares DataRecieveEventHandler's signature, so one method can handle both events.
    /// </summary>
    public delegate void DataSendEventHandler(TcpClient connection, byte[] data);
}
