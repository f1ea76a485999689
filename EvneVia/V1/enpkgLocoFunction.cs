/*
 * Builds the ten-byte locomotive function packet. Data[5..6] carry the long-address flag and
 * address as in the other locomotive packets. Data[7] packs a two-bit function group in bits 6 and
 * 7 above functions 8 to 12 in bits 0 to 4, and Data[8] holds functions 0 to 7. The XOR of Data[2]
 * to Data[8] goes last into Data[9].
 */
using System;

namespace EvneVia.V1
{
    /// <summary>
    /// 机车功能控制包
    /// </summary>
    public class enpkgLocoFunction : GaltalixNet_Packet
    {
        public enpkgLocoFunction(byte source_address, bool long_address, UInt16 address,
                                FUNCTION_GROUP group,bool[] function)
            : base(10)
        {
            Data[0] = 0xff;
            Data[1] = 0xff;
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_FUNCTION;
            Packet_Length = 8;
            Is_Long_Address = long_address;
            Loco_Address = address;
            // Group 2 with only entries 0 and 9 true gives Data[7] = 0x82 and Data[8] = 0x01.
            Function_Group = group;
            Function = function;
            Data[9] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7] ^ Data[8]);
        }
        public enpkgLocoFunction()
            : base(10)
        {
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
                    Data[6] = Convert.ToByte(value % 256 & 0x7F);
            }
        }

        public FUNCTION_GROUP Function_Group
        {
            get
            {
                return (FUNCTION_GROUP)((byte)((Data[7] & 0xC0) >> 6));
            }
            set
            {
                Data[7] &= 0x3F;
                // The setter keeps the low six bits; a group value above 3 shifts past bit 7 and
                // Convert.ToByte throws OverflowException.
                Data[7] |= (Convert.ToByte(Convert.ToByte(value) << 6));
            }
        }

        public bool[] Function
        {
            get
            {
                // Thirteen entries: indexes 0 to 7 come from Data[8] and 8 to 12 from bits 0 to 4
                // of Data[7].
                bool[] tmp = new bool[13];
                tmp[0] = (Data[8] & 0x01) > 0;
                tmp[1] = (Data[8] & 0x02) > 0;
                tmp[2] = (Data[8] & 0x04) > 0;
                tmp[3] = (Data[8] & 0x08) > 0;
                tmp[4] = (Data[8] & 0x10) > 0;
                tmp[5] = (Data[8] & 0x20) > 0;
                tmp[6] = (Data[8] & 0x40) > 0;
                tmp[7] = (Data[8] & 0x80) > 0;
                tmp[8] = (Data[7] & 0x01) > 0;
                tmp[9] = (Data[7] & 0x02) > 0;
                tmp[10] = (Data[7] & 0x04) > 0;
                tmp[11] = (Data[7] & 0x08) > 0;
                tmp[12] = (Data[7] & 0x10) > 0;
                return tmp;
            }
            set
            {
                // 根据需要对前8组数据Data[8]、后5组数据Data[7]进行修改
                for (int i = 0; i < value.Length; i++)
                {
                    // Every entry of the array is written, so a null array throws
                    // NullReferenceException and a shorter one leaves the later bits unchanged.
                    if (i < 8)
                    {
                        if (value[i])
                            Data[8] |= Convert.ToByte(1 << i);
                        else
                        {
                            Data[8] &= Convert.ToByte((~(1 << i)) & 0xff);
                        }
                    }
                    else
                    {
                        // Index i maps to bit i - 8 of Data[7]. Indexes 13 to 15 reach bits 5 to
                        // 7, so entries there overwrite the function group, and a true entry at 16
                        // or more makes Convert.ToByte throw OverflowException.
                        if (value[i])
                            Data[7] |= Convert.ToByte(1 << (i - 8));
                        else
                            Data[7] &= Convert.ToByte((~(1 << (i - 8))) & 0xff);
                    }
                }
            }
        }
    }
}
