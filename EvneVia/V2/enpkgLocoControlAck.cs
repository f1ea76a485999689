/*
 * Builds and reads a 9-byte loco-control acknowledgement, sent as the command station at address
 * 0, with its payload starting at Data[5]. Its layout differs from the request packets. The
 * long-address flag shares Data[5] with the top six address bits, the low address byte sits in
 * Data[6], and a throttle byte follows in Data[7].
 */
using System;

namespace EvneVia.V2
{
    public class enpkgLocoControlAck : GaltalixNet_Packet
    {
        public enpkgLocoControlAck(bool long_address, UInt16 address, Byte throttle)
            :
        base(9)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION;
            Device_Address = 0;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_REQUEST_ACK;
            // Set before Loco_Address, because that setter picks its byte layout from this flag.
            Is_Long_Address = long_address;
            Loco_Address = address;
            Throttle_Address = throttle;
            VerifyData();
        }

        public enpkgLocoControlAck()
            :
            base(9)
        { }

        public enpkgLocoControlAck(GaltalixNet_Packet packet)
            :
            base(packet)
        {
        }

        public bool Is_Long_Address
        {
            get { return (Data[5] & 0x80) > 0; }
            set
            {
                if (value)
                    Data[5] = (byte)(Data[5] | 0x80);
                else
                    Data[5] = (byte)(Data[5] & ~(0x80));
            }
        }

        public UInt16 Loco_Address
        {
            // Long example: Data[5]=0x84 and Data[6]=0xD2 give (0x84&0x3F)*256+0xD2 = 4*256+210 =
            // 1234. Short addresses use only the low 7 bits of Data[6].
            get
            {
                if (Is_Long_Address)
                    return (UInt16)((Data[5] & 0x3F) * 256 + Data[6]);
                else
                    return (UInt16)(Data[6] & 0x7F);
            }
            set
            {
                // In the short case Data[5] is left untouched, so the flag stays clear. Values
                // above 127 keep only their low 7 bits, so 200 becomes 72.
                if (!Is_Long_Address)
                    Data[6] = (byte)(value % 256 & 0x7F);
                else
                {
                    Data[6] = (byte)(value % 256);
                    Data[5] = (byte)(value / 256 & 0x3F | 0x80);
                }
            }
        }

        public byte Throttle_Address
        {
            get { return (byte)(Data[7] & 0x7F); }
            // The whole byte is stored, but the getter masks bit 7, so 0x85 reads back as 5.
            set { Data[7] = value; }
        }
    }
}
