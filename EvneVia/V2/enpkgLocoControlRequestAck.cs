/*
 * Carries the command station's 10-byte answer to a loco-control request. The loco address is in
 * Data[5..6] as in the request packets, a target device type is in the low nibble of Data[7], and
 * a throttle address is in the low 7 bits of Data[8]. It can be built for sending, or wrapped
 * around a received packet to read these fields.
 */
using System;

namespace EvneVia.V2
{
    public class enpkgLocoControlRequestAck : GaltalixNet_Packet
    {
        public enpkgLocoControlRequestAck(bool long_address, UInt16 address, Byte throttle)
            :
            base(10)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION;
            Device_Address = 0;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_REQUEST_ACK;
            // Order matters here: Loco_Address reads this flag to pick its encoding.
            Is_Long_Address = long_address;
            Loco_Address = address;
            Throttle_Address = throttle;
            VerifyData();
        }

        public enpkgLocoControlRequestAck()
            :
            base(10)//begin at 5, 10 end
        { }

        public enpkgLocoControlRequestAck(GaltalixNet_Packet packet)
            :
            base(10)
        {
            // Fields are read from the received packet's Data, which is assigned after the base is
            // sized for 10 bytes.
            Data = packet.Data;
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
                if (Is_Long_Address)
                    return (UInt16)((Data[6] & 0x7F) * 256 + Data[5]);
                else
                    return (UInt16)(Data[5]);
            }
            set
            {
                if (!Is_Long_Address)
                {
                    Data[5] = (byte)(value % 256 & 0xFF);
                    Data[6] = (byte)(0);
                }
                else
                {
                    Data[5] = (byte)(value % 256);
                    Data[6] = (byte)(value / 256 | 0x80);
                }
            }
        }

        public _DXDCNET_DEVICE_TYPE Target_Device
        {
            // Read-only. Only the low four bits of Data[7] count, and the constructor never writes
            // Data[7].
            get { return (_DXDCNET_DEVICE_TYPE)(byte)((byte)Data[7] & 0x0F); }//device type
        }

        public byte Throttle_Address
        {
            get { return (byte)((byte)Data[8] & 0x7F); }
            set
            {
                // Keeps bit 7 of Data[8] and replaces the low 7 bits. For example, value 0x90
                // stores 0x10 and leaves bit 7 unchanged.
                Data[8] = (byte)(Data[8] & 0x80);
                Data[8] = (byte)(Data[8] | (value & 0x7F));
            }
        }
    }
}
