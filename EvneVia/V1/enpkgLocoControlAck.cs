/*
 * Builds and decodes the nine-byte control acknowledgement a command station sends with address 0:
 * a long-address flag and a 14-bit or 7-bit locomotive address in Data[5..6], and a throttle
 * address in Data[7]. The XOR of Data[2] to Data[7] goes last into Data[8]; the packet-wrapping
 * constructor shares the given array.
 */
using System;

namespace EvneVia.V1
{
    public class enpkgLocoControlAck : GaltalixNet_Packet
    {
        public enpkgLocoControlAck(bool long_address, UInt16 address,byte throttle)
            : base(9)
        {
            Data[0] = 0xff;
            Data[1] = 0xff;
            Device_Type = _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION;
            Device_Address = 0;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_ACK;
            Packet_Length = 7;
            // The flag must be set before the address, because the address setter picks its layout
            // from it.
            Is_Long_Address = long_address;
            Loco_Address = address;
            Throttle_Address = throttle;
            Data[8] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7]);
        }
        public enpkgLocoControlAck()
            : base(9)
        {
        }
        public enpkgLocoControlAck(GaltalixNet_Packet packet)
            : base(9)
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
        /// 机车地址16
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
                    // Long address 1234 stores 0x84 and 0xD2; only bit 7 of the old Data[5]
                    // survives, and addresses above 16383 lose their top bits.
                    Data[5] = Convert.ToByte(Data[5] & 0x80 | value / 256 & 0x3F);
                }
                else
                    Data[6] = Convert.ToByte(value % 256 & 0x7F);
            }
        }
        /// <summary>
        /// 调速器地址
        /// </summary>
        public byte Throttle_Address
        {
            get
            {
                return Convert.ToByte(Data[7] & 0x7F);
            }
            set
            {
                // Writes all eight bits, but the getter returns only the low seven.
                Data[7] = value;
            }
        }

    }
}
