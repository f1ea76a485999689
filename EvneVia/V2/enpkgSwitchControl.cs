/*
 * Builds and reads a throttle's 9-byte switch command. A 15-bit accessory address sits in
 * Data[5..6], with bit 7 of Data[5] always set by the setter. The open and left flags are bits 7
 * and 6 of Data[7].
 */
using System;

namespace EvneVia.V2
{
    public class enpkgSwitchControl : GaltalixNet_Packet
    {
        public enpkgSwitchControl(byte address, UInt16 target_address, bool isleft)
            :
        base(9)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_SWITCH_CONTROL;
            Device_Address = address;
            Target_Address = target_address;
            // The command is always built with the open flag set; only the left flag comes from
            // isleft.
            Is_Open = true;
            Is_Left = isleft;
            VerifyData();
        }

        public enpkgSwitchControl()
            :
            base(9)
        { }

        public enpkgSwitchControl(GaltalixNet_Packet packet)
            :
            base(packet)
        {

        }

        public UInt16 Target_Address
        {
            get
            {
                // Bit 7 of Data[5] is masked off, so addresses from 0 to 32767 round-trip.
                return Convert.ToUInt16((((Data[5] & 0x7F) * 256) + Data[6]));
            }
            set
            {
                Data[6] = Convert.ToByte(value % 256);
                // Example: 300 gives Data[5]=0x81 and Data[6]=0x2C, which reads back as 1*256+44 =
                // 300.
                Data[5] = Convert.ToByte((value / 256) | 0x80);
            }
        }

        public bool Is_Open
        {
            get { return (Data[7] & 0x80) > 0; }
            set
            {
                if (value)
                    Data[7] = (byte)(Data[7] | 0x80);
                else
                    Data[7] = (byte)(Data[7] & ~(0x80));
            }
        }

        public bool Is_Left
        {
            get { return (Data[7] & 0x40) > 0; }
            set
            {
                if (value)
                    Data[7] = (byte)(Data[7] | 0x40);
                else
                    Data[7] = (byte)(Data[7] & ~(0x40));
            }
        }
    }
}
