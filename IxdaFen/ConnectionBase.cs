/*
 * Shared base for the link classes. It holds the connected flag, the 12-byte device MAC and the
 * assigned throttle ID, which subclasses fill in. It raises PacketRecieved, PackedSended and
 * StatusChanged through protected helpers and declares the Send, OpenConnection and
 * CloseConnection members each link must supply. The two ReadDataList overloads split incoming
 * bytes into frames that start with 0xFF 0xFF and take their length from the low nibble of the
 * third byte. Bytes of an unfinished frame are kept between calls, in one shared buffer or in one
 * buffer per key, so a frame split across reads is rebuilt on the next call.
 */
using EvneVia.V3;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace IxdaFen
{
    public abstract class ConnectionBase : IIxdaFen
    {
        public byte ThrottleID { get { return throttleID; } }

        /// <summary>
        /// Prints the twelve bytes from index 11 down to 0, each as two uppercase hex digits,
        /// joined by dashes, so the highest index comes first and the result is 24 digits plus 11
        /// dashes, 35 characters.
        /// </summary>
        public string ConnectDeviceMACString
        {
            get
            {
                string ret = "";
                for (int i = 11; i > -1; i--)
                {
                    ret += (ret == "" ? "" : "-") + connectDeviceMAC[i].ToString("X2");
                }
                return ret;
            }
        }

        public byte[] ConnectDeviceMAC { get { return connectDeviceMAC; } }

        public bool IsConnected { get { return isConnected; } }


        protected byte throttleID = 0;
        /// <summary>
        /// Twelve bytes; Connection_Programmer8100 fills indexes 0 to 5 or 6 to 11 from separate
        /// MAC report packets.
        /// </summary>
        protected byte[] connectDeviceMAC = new byte[12];
        protected bool isConnected = false;
        /// <summary>
        /// Unfinished frame bytes carried from one ReadDataList(byte[]) call to the next; null or
        /// empty means nothing is pending.
        /// </summary>
        protected byte[] clientBuffer = null;

        /// <summary>
        /// Per-key counterpart of clientBuffer used by ReadDataList(byte[], string); an entry is
        /// created on the first call for its key and holds null or the pending bytes.
        /// </summary>
        protected SortedList<string, byte[]> clientBufferList = new SortedList<string, byte[]>();

        /// <summary>
        /// Worker threads for CV read and write jobs, which Connection_Programmer8100 starts and
        /// joins.
        /// </summary>
        protected Thread threadReadCV;
        protected Thread threadWriteCV;

        public ConnectionBase()
        {
        }

        /// <summary>
        /// Reads the base IsConnected, which returns only the isConnected flag; a subclass property
        /// with the same name does not change what this returns.
        /// </summary>
        public bool GetConnectionStatus()
        {
            return IsConnected;
        }

        public abstract bool Send(GaltalixNet_Packet packet);

        public abstract bool Send(byte[] data);

        public abstract bool Send(ArrayList group);

        public abstract void OpenConnection();

        public abstract void CloseConnection();

        public event GaltalixNetPacketEventHandler PacketRecieved;

        public event GaltalixNetPacketEventHandler PackedSended;

        public event GaltalixNetStatusEventHandler StatusChanged;

        /// <summary>
        /// These raise helpers do nothing when no handler is attached.
        /// </summary>
        protected void OnStatusChanged(object sender)
        {
            StatusChanged?.Invoke(sender);
        }

        protected void OnPacketRecieved(object sender, GaltalixNetPacketEventArgs e)
        {
            PacketRecieved?.Invoke(sender, e);
        }

        protected void OnPackedSended(object sender, GaltalixNetPacketEventArgs e)
        {
            PackedSended?.Invoke(sender, e);
        }

        /// <summary>
        /// Adds data to any pending bytes and cuts out as many complete frames as it can, in
        /// arrival order. For example, with nothing pending and data FF FF 05 A1 A2 A3 A4, the
        /// marker is at 0 and the length nibble is 5. Five bytes follow the marker, so one 7-byte
        /// frame is returned and nothing is kept.
        /// </summary>
        protected List<byte[]> ReadDataList(byte[] data)
        {
            List<byte[]> dataList = new List<byte[]>();
            byte[] buff;
            // Pending bytes go in front of the new data so a frame split across two reads is seen
            // whole; the pending field is cleared because buff now holds those bytes.
            if (clientBuffer != null && clientBuffer.Length > 0)
            {
                buff = new byte[clientBuffer.Length + data.Length];
                Buffer.BlockCopy(clientBuffer, 0, buff, 0, clientBuffer.Length);
                Buffer.BlockCopy(data, 0, buff, clientBuffer.Length, data.Length);
                clientBuffer = null;
            }
            else buff = data;

            while (true)
            {
                int length = buff.Length;
                int offset = 0;

                // Finds the first 0xFF 0xFF pair; if there is none, everything is discarded. The
                // end check runs after the match test, so a pair in the last two bytes is still
                // found. With fewer than two bytes the loop does not run and offset stays 0.
                for (int i = 0; i < buff.Length - 1; i++)
                {
                    if (buff[i] == 0xff && buff[i + 1] == 0xff)
                    {
                        offset = i;
                        break;
                    }
                    if (i == buff.Length - 2)
                    {
                        clientBuffer = null;
                        return dataList;
                    }
                }
                // Fewer than six bytes from the marker: the whole buffer, including any bytes
                // before the marker, is kept for the next call.
                if (buff.Length < offset + 0x06)
                {
                    clientBuffer = buff;
                    break;
                }
                else
                {
                    // The low four bits of the third byte count the bytes after the two marker
                    // bytes, so a frame is pkglen + 2 bytes long, at most 17.
                    int pkglen = (buff[offset + 2] & 0x0f);

                    // Part of the frame has not arrived yet, so everything is kept and the rest is
                    // awaited.
                    if ((pkglen) > (buff.Length - offset - 2))
                    {
                        clientBuffer = buff;
                        break;
                    }
                    else if (pkglen < 5)
                    {
                        // A length below 5 is not taken as a frame: all buffered bytes, including
                        // anything after this header, are dropped and no more frames come from
                        // this call.
                        clientBuffer = null;
                        break;
                    }
                    else
                    {
                        // Copies the frame from the marker on; any bytes before the marker are
                        // left behind with it.
                        byte[] dlt = new byte[pkglen + 2];
                        Buffer.BlockCopy(buff, offset, dlt, 0, pkglen + 2);
                        dataList.Add(dlt);

                        // Bytes after the frame move into a new buffer that is scanned again from
                        // the start; when nothing is left the loop ends and no bytes are kept.
                        if ((buff.Length - offset - pkglen - 2) > 0)
                        {
                            byte[] newBuff = new byte[buff.Length - offset - pkglen - 2];
                            Buffer.BlockCopy(buff, offset + pkglen + 2, newBuff, 0, buff.Length - offset - pkglen - 2);
                            buff = newBuff;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            return dataList;
        }

        /// <summary>
        /// Same framing as ReadDataList(byte[]), but pending bytes are stored under key in
        /// clientBufferList, so several sources are framed separately; the local clientBuffer hides
        /// the field and is written back at the end.
        /// </summary>
        protected List<byte[]> ReadDataList(byte[] data, string key)
        {
            List<byte[]> dataList = new List<byte[]>();

            // The first call for a key starts from an empty buffer.
            if (!clientBufferList.Keys.Contains(key))
                clientBufferList.Add(key, new byte[] { });

            byte[] clientBuffer = clientBufferList[key];

            byte[] buff;
            if (clientBuffer != null && clientBuffer.Length > 0)
            {
                buff = new byte[clientBuffer.Length + data.Length];
                Buffer.BlockCopy(clientBuffer, 0, buff, 0, clientBuffer.Length);
                Buffer.BlockCopy(data, 0, buff, clientBuffer.Length, data.Length);
                clientBuffer = null;
            }
            else buff = data;

            while (true)
            {
                int length = buff.Length;
                int offset = 0;

                for (int i = 0; i < buff.Length - 1; i++)
                {
                    if (buff[i] == 0xff && buff[i + 1] == 0xff)
                    {
                        offset = i;
                        break;
                    }
                    if (i == buff.Length - 2)
                    {
                        // With no marker, the key's entry is set to null and the method returns
                        // before the write-back below.
                        clientBufferList[key] = null;
                        return dataList;
                    }
                }
                if (buff.Length < offset + 0x06)
                {
                    clientBuffer = buff;
                    break;
                }
                else
                {
                    int pkglen = (buff[offset + 2] & 0x0f);

                    if ((pkglen) > (buff.Length - offset - 2))
                    {
                        clientBuffer = buff;
                        break;
                    }
                    else if (pkglen < 5)
                    {
                        clientBuffer = null;
                        break;
                    }
                    else
                    {
                        byte[] dlt = new byte[pkglen + 2];
                        Buffer.BlockCopy(buff, offset, dlt, 0, pkglen + 2);
                        dataList.Add(dlt);

                        if ((buff.Length - offset - pkglen - 2) > 0)
                        {
                            byte[] newBuff = new byte[buff.Length - offset - pkglen - 2];
                            Buffer.BlockCopy(buff, offset + pkglen + 2, newBuff, 0, buff.Length - offset - pkglen - 2);
                            buff = newBuff;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            // Stores what the loop left pending for this key: the whole buffer when a frame is
            // incomplete, otherwise null or the empty array the call started with.
            clientBufferList[key] = clientBuffer;
            return dataList;
        }
    }
}
