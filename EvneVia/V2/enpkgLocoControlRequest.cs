/*
 * Builds a throttle's 8-byte request to take control of a locomotive. The byte layout matches the
 * release packet: the address low byte is in Data[5], and the high bits plus the long flag (bit 7)
 * are in Data[6].
 */
using System;

namespace EvneVia.V2
{
    public class enpkgLocoControlRequest : GaltalixNet_Packet
    {
        public enpkgLocoControlRequest(byte source_address, bool long_address, UInt16 address)
            :
        base(8)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_REQUEST;
            // Must come before Loco_Address, because that setter reads this flag to choose between
            // one-byte and two-byte encoding.
            Is_Long_Address = long_address;
            Loco_Address = address;
            VerifyData();
        }

        public enpkgLocoControlRequest()
            :
            base(8)
        { }

        public enpkgLocoControlRequest(GaltalixNet_Packet packet)
            :
            base(packet)
        {
        }

        public bool Is_Long_Address
        {
            get { return (Data[6] & 0x80) > 0; }
            set
            {
                if (value)
                    Data[6] = (byte)(Data[6] | 0x80);
                else
                    Data[6] = (byte)(Data[6] & ~(0x80));
            }
        }

        public UInt16 Loco_Address
        {
            get
            {
                // Long: (Data[6]&0x7F)*256+Data[5]. Short: Data[5] alone, so short addresses range
                // from 0 to 255.
                if (Is_Long_Address)
                    return (UInt16)((Data[6] & 0x7F) * 256 + Data[5]);
                else
                    return (UInt16)(Data[5]);
            }
            set
            {
                if (!Is_Long_Address)
                {
                    // Writing 0 to Data[6] keeps the long flag cleared for short addresses.
                    Data[5] = (byte)(value % 256 & 0xFF);
                    Data[6] = (byte)(0);
                }
                else
                {
                    // For address 1234 (0x04D2) this writes Data[5]=0xD2 and
                    // Data[6]=0x04|0x80=0x84.
                    Data[5] = (byte)(value % 256);
                    Data[6] = (byte)(value / 256 | 0x80);
                }
            }
        }
    }
}
