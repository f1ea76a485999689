/*
 * Builds and reads a throttle's 10-byte speed command. The loco address and long flag use
 * Data[5..6] as in the control packets. Data[7] packs the direction into bit 7 and a 7-bit speed
 * into the rest, and Data[8] holds the speed mode as a whole byte. The direction and speed setters
 * each preserve the other's bits, so their order in the constructor is free, but the flag must
 * still precede the address.
 */
using System;

namespace EvneVia.V2
{
    public class enpkgLocoSpeed : GaltalixNet_Packet
    {
        public enpkgLocoSpeed(byte source_address, bool long_address, UInt16 address, _DXDCNET_LOCO_DIRECTION dir, byte speed, _DXDCNET_SPEED_MODE mode)
            :
        base(10)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_SPEED;
            Is_Long_Address = long_address;
            Loco_Address = address;
            Loco_Direction = dir;
            Loco_Speed = speed;
            Speed_Mode = mode;
            VerifyData();
        }

        public enpkgLocoSpeed()
            :
            base(10)
        { }

        public enpkgLocoSpeed(GaltalixNet_Packet packet)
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

        public _DXDCNET_LOCO_DIRECTION Loco_Direction
        {
            // Bit 7 set reads as T_LOCO_DIRECTION_F; bit 7 clear reads as T_LOCO_DIRECTION_R.
            get { return (Data[7] & 0x80) > 0 ? _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F : _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_R; }
            set
            {
                // Convert.ToBoolean goes through the enum's numeric value: any nonzero value sets
                // bit 7 and zero clears it.
                if (Convert.ToBoolean(value))
                    Data[7] = (byte)(Data[7] | 0x80);
                else
                    Data[7] = (byte)(Data[7] & ~(0x80));
            }
        }

        public byte Loco_Speed
        {
            get { return (Convert.ToByte(Data[7] & 0x7F)); }
            // Keeps bit 7 and stores only the low seven bits of the value, so 200 becomes 72.
            set { Data[7] = (Convert.ToByte((((byte)Data[7] & 0x80) | (value & 0x7F)))); }
        }

        public _DXDCNET_SPEED_MODE Speed_Mode
        {
            get { return (_DXDCNET_SPEED_MODE)Data[8]; }
            // Convert.ToByte throws OverflowException if the mode's numeric value lies outside
            // 0–255.
            set { Data[8] = Convert.ToByte(value); }
        }

    }
}
