/*
 * Builds and parses the 10-byte throttle packet that switches locomotive functions on and off.
 * After the address bytes, Data[8] carries functions 0-7 at one bit each. Data[7] shares its top
 * two bits with a function group number and its low bits with functions 8 and up. The constructor
 * writes the group before the function array. The Function getter reports functions 8-12 only when
 * the group field is 0.
 */
using System;

namespace EvneVia.V3
{
    public class enpkgLocoFunction : GaltalixNet_Packet
    {

        public enpkgLocoFunction(byte source_address, bool long_address, UInt16 address, _DXDCNET_FUNCTION_GROUP group, bool[] function) : base(10)
        {
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = source_address;

            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_FUNCTION;

            this.Is_Long_Address = long_address;
            // Needs Is_Long_Address set on the line before, since the address encoding depends on
            // it.
            this.Loco_Address = address;
            // Written before Function. The group setter touches only bits 6-7 of Data[7], so
            // function bits placed afterwards in bits 0-5 are kept.
            this.Function_Group = group;
            this.Function = function;
            this.VerifyData();
        }

        public enpkgLocoFunction() : base(10)
        {

        }

        public enpkgLocoFunction(GaltalixNet_Packet packet) : base(packet)
        {

        }

        #region Property

        public bool Is_Long_Address
        {
            get
            {
                return (this.Data[6] & 0x80) > 0;
            }
            set
            {
                if (value == true) this.Data[6] |= 0x80;
                else this.Data[6] &= 0x7F;
            }
        }

        public UInt16 Loco_Address
        {
            get
            {
                if (this.Is_Long_Address == true) return Convert.ToUInt16((this.Data[6] & 0x7F) * 256 + this.Data[5]);  //1024长地址
                return Convert.ToUInt16(this.Data[5]);          //128短地址机车
            }

            set
            {
                if (this.Is_Long_Address == false)
                {
                    this.Data[5] = Convert.ToByte(value % 256 & 0xFF);
                    this.Data[6] = 0;
                }
                else
                {
                    this.Data[5] = Convert.ToByte(value % 256);
                    this.Data[6] = Convert.ToByte((value / 256) | 0x80);
                }
            }
        }

        /// <summary>
        /// 功能组模式
        /// </summary>
        public _DXDCNET_FUNCTION_GROUP Function_Group
        {
            get
            {
                return (_DXDCNET_FUNCTION_GROUP)((this.Data[7] & 0xC0) >> 6);
            }
            set
            {
                // Clears only the two group bits and keeps function bits 8-13 in the low six bits.
                this.Data[7] &= 0x3F;
                // Group values 0-3 fit. A value of 4 or more shifts past 255, and the outer
                // Convert.ToByte throws OverflowException. For example, group 2 sets Data[7] bits
                // 7-6 to 0x80.
                this.Data[7] |= Convert.ToByte(Convert.ToByte(value) << 6);
            }
        }

        /// <summary>
        /// 功能状态
        /// </summary>
        public bool[] Function
        {
            set
            {
                // Only indices present in the array are written. Bits for indices past its length
                // keep whatever value they already had.
                for (int i = 0; i < value.Length; i++)
                {
                    // Index i below 8 maps to bit i of Data[8]; for example, function 3 switched
                    // on sets 0x08.
                    if (i < 8)
                    {
                        if (value[i] == true)
                            this.Data[8] |= Convert.ToByte(0x01 << i);//(01... 0x80)
                        else
                        {
                            {
                                // Clears bit i by ANDing with its inverted mask, cut to 8 bits so
                                // that Convert.ToByte accepts it.
                                this.Data[8] &= Convert.ToByte(~(1 << i) & 0xFF);
                            }
                        }
                    }
                    else
                    {
                        // Index 8 and up maps to bit i-8 of Data[7], so function 10 is 0x04.
                        // Indices 14 and 15 reach bits 6-7, which are the group bits. A true entry
                        // at index 16 or more gives 0x100, and Convert.ToByte throws
                        // OverflowException.
                        if (value[i] == true)
                            this.Data[7] |= Convert.ToByte(0x01 << (i - 8));
                        else
                            this.Data[7] &= Convert.ToByte(~(1 << (i - 8)) & 0xFF);
                    }
                }
            }

            get
            {
                // Always returns 13 entries, functions 0-12, whatever array length was last set.
                bool[] read_function = new bool[13];

                read_function[0] = (this.Data[8] & 0x01) > 0;
                read_function[1] = (this.Data[8] & 0x02) > 0;
                read_function[2] = (this.Data[8] & 0x04) > 0;
                read_function[3] = (this.Data[8] & 0x08) > 0;
                read_function[4] = (this.Data[8] & 0x10) > 0;
                read_function[5] = (this.Data[8] & 0x20) > 0;
                read_function[6] = (this.Data[8] & 0x40) > 0;
                read_function[7] = (this.Data[8] & 0x80) > 0;

                // Functions 8-12 are read only when both group bits are 0. Under any other group
                // they are reported as off.
                if ((this.Data[7] & 0xC0) == 0x00)
                {
                    read_function[8] = (this.Data[7] & 0x01) > 0;
                    read_function[9] = (this.Data[7] & 0x02) > 0;
                    read_function[10] = (this.Data[7] & 0x04) > 0;
                    read_function[11] = (this.Data[7] & 0x08) > 0;
                    read_function[12] = (this.Data[7] & 0x10) > 0;
                }
                else
                {
                    read_function[8] = false;
                    read_function[9] = false;
                    read_function[10] = false;
                    read_function[11] = false;
                    read_function[12] = false;
                }

                return read_function;
            }
        }

        #endregion
    }
}
