/*
 * Builds and decodes the ten-byte locomotive speed packet: long-address flag and address in
 * Data[5..6], direction in bit 7 of Data[7] over a seven-bit speed, and a speed mode in Data[8].
 * The constructor sets the flag before the address because the address setter reads it, writes the
 * remaining fields, then XORs Data[2] to Data[8] into Data[9]. The packet-wrapping constructor
 * shares the given array.
 */
using System;

namespace EvneVia.V1
{
    /// <summary>
    /// 调速器控制机车速度包
    /// </summary>
    public class enpkgLocoSpeed : GaltalixNet_Packet
    {
        public enpkgLocoSpeed(byte source_address, bool long_address, UInt16 address,
                              LOCO_DIRECTION dir, byte speed,SPEED_MODE mode)
            : base(10)
        {
            Data[0] = 0xff;
            Data[1] = 0xff;
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_SPEED;
            Packet_Length = 8;
            Is_Long_Address = long_address;
            Loco_Address = address;
            Loco_Direction = dir;
            Loco_Speed = speed;
            Speed_Mode = mode;
            Data[9] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7] ^ Data[8]);
        }
        public enpkgLocoSpeed()
            : base(10)
        {
        }
        public enpkgLocoSpeed(GaltalixNet_Packet packet)
            : base(10)
        {
            this.Data = packet.Data; 
        }


        public bool Is_Long_Address
        {
            get
            {
                return (bool)((Data[5] & 0x80) > 0 ? true : false);
            }
            set
            {
                if (value)
                    Data[5] |= 0x80;
                else
                    Data[5] &= 0x7F;
            }
        }
        /// <summary>
        /// 目标机车地址16
        /// </summary>
        public UInt16 Loco_Address
        {
            get
            {
                if (Is_Long_Address)
                    return Convert.ToUInt16((Data[5] & 0x3F) * 256 + Data[6]);
                else
                    return Convert.ToUInt16(Data[6] & 0x7F);
            }
            set
            {
                if (Is_Long_Address)
                {
                    Data[6] = Convert.ToByte(value % 256);
                    Data[5] = Convert.ToByte(Data[5] & 0x80 | value / 256 & 0x3F);
                }
                else
                    Data[6] = Convert.ToByte(value % 256&0x7F);
            }
        }
        /// <summary>
        /// 机车方向--前进/后退
        /// </summary>
        public LOCO_DIRECTION Loco_Direction
        {
            get
            {
                return (Data[7] & 0x80) > 0 ? LOCO_DIRECTION.T_LOCO_DIRECTION_F : LOCO_DIRECTION.T_LOCO_DIRECTION_R;
            }
            set
            {
                // Convert.ToBoolean turns the enum's underlying value into a bool. Any nonzero
                // direction sets bit 7, which the getter reports as T_LOCO_DIRECTION_F, and zero
                // clears it.
                if (Convert.ToBoolean(value))
                    Data[7] |= 0x80;
                else
                    Data[7] &= 0x7F;
            }
        }
        /// <summary>
        /// 机车速度
        /// </summary>
        public byte Loco_Speed
        {
            get
            {
                return (Convert.ToByte(Data[7] & 0x7F));
            }
            set
            {
                // Keeps the direction bit and masks the speed to seven bits, so 130 stores 2;
                // direction and speed can therefore be set in either order.
                Data[7] = Convert.ToByte(Data[7] & 0x80 | value & 0x7F);
            }
        }
        /// <summary>
        /// 机车的速度模式
        /// </summary>
        public SPEED_MODE Speed_Mode
        {
            get
            {
                return (SPEED_MODE)Data[8];
            }
            set
            {
                // Convert.ToByte throws OverflowException if the enum's value lies outside 0 to
                // 255.
                Data[8] = Convert.ToByte(value);
            }
        }
    }
}
