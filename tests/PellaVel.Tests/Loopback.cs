/*
 * Helpers shared by the loopback tests: finding a free UDP port, polling a condition, and
 * receiving one datagram, each bounded to about five seconds.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PellaVel.Tests
{
    /// <summary>
    /// 本机回环测试的辅助: 取空闲端口, 限时等待
    /// </summary>
    static class Loopback
    {
        /// <summary>
        /// Binding port 0 lets the OS pick a port, which is released on dispose so the caller can
        /// bind it.
        /// </summary>
        public static int FreeUdpPort()
        {
            using (UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        public static bool WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Polls every 10 ms and gives up after 5000 ms, so assertions fail instead of
                // hanging.
                if (watch.ElapsedMilliseconds > 5000) return false;
                Thread.Sleep(10);
            }
            return true;
        }

        public static byte[] Receive(UdpClient peer)
        {
            peer.Client.ReceiveTimeout = 5000;
            IPEndPoint from = null;
            return peer.Receive(ref from);
        }
    }
}
