/*
 * Decodes a 13-byte monitoring packet. Data[5] holds four status flags over a port index,
 * Data[6..7] the current locomotive address with a long-address flag, Data[8] direction and speed,
 * Data[9] temperature and Data[10..11] an acknowledged address. Every property only reads, so
 * decoding a received packet goes through the packet-wrapping constructor, which shares its array.
 * The full constructor writes the header with type T_FEEDBACK and XORs Data[2] to Data[11] into
 * Data[12].
 */
using System;

namespace EvneVia.V1
{
    /// <summary>
    /// 监察包
    /// 上位机与调速器发送机车信息，用于监察
    /// </summary>
    public class enpkgLocoBlock : GaltalixNet_Packet
    {
        public enpkgLocoBlock(byte source_address,byte car_address,UInt16 car_position, byte car_charge)
            : base(13)
        {
            Data[0] = 0xff;
            Data[1] = 0xff;
            Device_Type = _DXDCNET_DEVICE_TYPE.T_FEEDBACK;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_BLOCK;
            Packet_Length = 11;
            Data[12] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7] ^ Data[8] ^ Data[9] ^ Data[10] ^ Data[11]);
        }
        public enpkgLocoBlock()
            : base(13)
        { }
        public enpkgLocoBlock(GaltalixNet_Packet packet)
            : base(13)
        {
            this.Data = packet.Data;
        }
        /// <summary>
        /// 站场端口
        /// </summary>
        public byte Port_Index
        {
            get
            {
                // One Data[5] byte carries five values: 0xC3 reads as occupied, over-current, no
                // direction or speed change flag, port 3.
                return Convert.ToByte(Data[5] & 0x0F);
            }
        }
        /// <summary>
        /// 机车占用标志
        /// </summary>
        public bool Is_Engross
        {
            get
            {
                return (Data[5] & 0x80) > 0 ? true : false;
            }
        }
        /// <summary>
        /// 电流过大标志
        /// </summary>
        public bool Is_Short
        {
            get
            {
                return (Data[5] & 0x40) > 0 ? true : false;
            }
        }
        /// <summary>
        /// 机车方向变化标志 -- 默认为true
        /// </summary>
        public bool Is_Direction_Flag
        {
            get
            {
                return ((bool)((Data[5] & 0x20) > 0));
            }
        }
        /// <summary>
        /// 机车速度变化标志 -- 默认为true
        /// </summary>
        public bool Is_Speed_Flag
        {
            get
            {
                return ((bool)((Data[5] & 0x10) > 0));
            }
        }

        public LOCO_DIRECTION Loco_Direction
        {
            get
            {
                // Bit 7 is direction and the low seven bits are speed, so 0x85 reads as
                // T_LOCO_DIRECTION_F at speed 5, and 0x05 as T_LOCO_DIRECTION_R at speed 5.
                return (Data[8] & 0x80) > 0 ? LOCO_DIRECTION.T_LOCO_DIRECTION_F : LOCO_DIRECTION.T_LOCO_DIRECTION_R;
            }
        }
        /// <summary>
        /// 机车速度
        /// </summary>
        public byte Loco_Speed
        {
            get
            {
                return Convert.ToByte(Data[8] & 0x7F);
            }
        }
        /// <summary>
        /// 机车温度
        /// </summary>
        public byte Loco_Temperature
        {
            get
            {
                return Data[9];
            }
        }

        /// <summary>
        /// 机车长地址标志
        /// </summary>
        public bool Is_LongAddress
        {
            get
            {
                return (bool)((Data[6] & 0x80) > 0);
            }
        }
        /// <summary>
        /// 机车当前地址
        /// </summary>
        public UInt16 Loco_Address
        {
            get
            {
                // Bit 7 of Data[6] is the long-address flag and is masked off, so 0x84, 0xD2 reads
                // as 4 * 256 + 210 = 1234 with Is_LongAddress true.
                return (Convert.ToUInt16((Data[6] & 0x7F) * 256 + Data[7]));
            }
        }
        /// <summary>
        /// 机车响应地址
        /// </summary>
        public UInt16 Loco_Ack_Address
        {
            get
            {
                // Same 15-bit high-byte-first decoding as Loco_Address, with bit 7 of Data[10]
                // masked off.
                return (Convert.ToUInt16((Data[10] & 0x7F) * 256 + Data[11]));
            }
        }

    }
}
