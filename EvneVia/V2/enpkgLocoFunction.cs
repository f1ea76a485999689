/*
 * Builds and reads a throttle's 10-byte locomotive-function command. The loco address and long
 * flag sit in Data[5..6] as in the control packets. Data[7] holds a 2-bit function group in its
 * top bits and functions 8–12 in its low five bits, while Data[8] holds functions 0–7, one per
 * bit. The constructor writes the flag before the address and the group before the function array.
 * The Function getter decodes the Data[7] function bits only when the group field is 0.
 */
using System;

namespace EvneVia.V2
{
    public class enpkgLocoFunction : GaltalixNet_Packet
    {
        public enpkgLocoFunction(byte source_address, bool long_address, UInt16 address, _DXDCNET_FUNCTION_GROUP group, bool[] function)
            :
        base(10)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_FUNCTION;
            Is_Long_Address = long_address;
            Loco_Address = address;
            // The group is written before Function. For indices 8–13 the function setter touches
            // only bits 0–5 of Data[7], so the group bits survive.
            Function_Group = group;
            Function = function;
            VerifyData();
        }

        public enpkgLocoFunction()
            :
            base(10)
        { }

        public enpkgLocoFunction(GaltalixNet_Packet packet)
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

        public _DXDCNET_FUNCTION_GROUP Function_Group
        {
            // Reads the top two bits of Data[7]; for example, 0xC5 gives group 3.
            get { return (_DXDCNET_FUNCTION_GROUP)(byte)((Data[7] & 0xC0) >> 6); }
            set
            {
                // Clears bits 6–7 and ORs the new group in. Convert.ToByte throws
                // OverflowException for a group whose number is 4 or more, because the shifted
                // value exceeds 255.
                Data[7] = (byte)(Data[7] & 0x3F);
                Data[7] = (byte)(Data[7] | (Convert.ToByte((byte)value << 6)));
            }
        }

        public bool[] Function
        {
            get
            {
                // Always returns 13 entries, whatever length was written.
                bool[] function = new bool[13];
                function[0] = (Data[8] & 0x01) > 0;
                function[1] = (Data[8] & 0x02) > 0;
                function[2] = (Data[8] & 0x04) > 0;
                function[3] = (Data[8] & 0x08) > 0;
                function[4] = (Data[8] & 0x10) > 0;
                function[5] = (Data[8] & 0x20) > 0;
                function[6] = (Data[8] & 0x40) > 0;
                function[7] = (Data[8] & 0x80) > 0;

                // Only group 0 carries functions 8–12 in Data[7]. Any other group reports them as
                // false, even if the low bits are set.
                if ((Data[7] & 0xC0) == 0x00)
                {
                    function[8] = (Data[7] & 0x01) > 0;
                    function[9] = (Data[7] & 0x02) > 0;
                    function[10] = (Data[7] & 0x04) > 0;
                    function[11] = (Data[7] & 0x08) > 0;
                    function[12] = (Data[7] & 0x10) > 0;
                }
                else
                {
                    function[8] = false;
                    function[9] = false;
                    function[10] = false;
                    function[11] = false;
                    function[12] = false;
                }

                return function;
            }
            set
            {
                // Walks only the given array, so a shorter array leaves the remaining bits as they
                // were, and a null array throws. Example: {true,false,true} sets bits 0 and 2 of
                // Data[8] and clears bit 1.
                for (int i = 0; i < value.Length; i++)
                {
                    if (i < 8)
                    {
                        if (value[i])
                            Data[8] |= Convert.ToByte(1 << i);
                        else
                        {
                            // Masking with 0xFF keeps the inverted mask inside byte range, so
                            // Convert.ToByte does not throw on the negative int.
                            Data[8] &= Convert.ToByte(((~(1 << i)) & 0xFF));
                        }

                    }
                    else
                    {
                        // Index 8 maps to bit 0 of Data[7] and index 12 to bit 4, whatever the
                        // group is.
                        if (value[i])
                            Data[7] |= Convert.ToByte(1 << (i - 8));
                        else
                            Data[7] &= Convert.ToByte(((~(1 << (i - 8))) & 0xFF));
                    }
                }
            }
        }
    }
}
