/*
 * Reads the 10-byte acknowledgement of a function command. It has no setters and no building
 * constructor, so it only interprets received bytes. Address, group and function bits sit where
 * the function command puts them. Unlike the command's getter, functions 8-12 here are taken from
 * Data[7] whatever the group value is.
 */
using System;

namespace EvneVia.V3
{
    public class enpkgLocoFunctionAck : GaltalixNet_Packet
    {

        public enpkgLocoFunctionAck() : base(10)
        {

        }

        /// <summary>
        /// Sizes the packet at 10, then takes the received packet's Data instead of passing the
        /// packet to the base constructor.
        /// </summary>
        public enpkgLocoFunctionAck(GaltalixNet_Packet packet) : base(10)
        {
            this.Data = packet.Data;
        }

        #region Property

        public bool Is_Long_Address
        {
            get
            {
                return (this.Data[6] & 0x80) > 0;
            }
        }

        public UInt16 Loco_Address
        {
            get
            {
                if (this.Is_Long_Address == true) return Convert.ToUInt16((this.Data[6] & 0x7F) * 256 + this.Data[5]);  //1024长地址
                return Convert.ToUInt16(this.Data[5]);          //128短地址机车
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
        }

        public Int16 FunctionValue
        {
            get
            {
                // Combines Data[7] and Data[8] big-endian, group bits included; for example, 0x41
                // and 0x05 give 0x4105 = 16645. In the default unchecked context, a Data[7] of
                // 0x80 or above makes the Int16 negative.
                return (Int16)(this.Data[7] * 256 + this.Data[8]);
            }
        }

        /// <summary>
        /// 功能状态
        /// </summary>
        public bool[] Function
        {
            get
            {
                bool[] read_function = new bool[13];

                read_function[0] = (this.Data[8] & 0x01) > 0;
                read_function[1] = (this.Data[8] & 0x02) > 0;
                read_function[2] = (this.Data[8] & 0x04) > 0;
                read_function[3] = (this.Data[8] & 0x08) > 0;
                read_function[4] = (this.Data[8] & 0x10) > 0;
                read_function[5] = (this.Data[8] & 0x20) > 0;
                read_function[6] = (this.Data[8] & 0x40) > 0;
                read_function[7] = (this.Data[8] & 0x80) > 0;

                // Read with no check of the group bits, so under a nonzero group these flags
                // reflect whatever sits in the low bits of Data[7].
                read_function[8] = (this.Data[7] & 0x01) > 0;
                read_function[9] = (this.Data[7] & 0x02) > 0;
                read_function[10] = (this.Data[7] & 0x04) > 0;
                read_function[11] = (this.Data[7] & 0x08) > 0;
                read_function[12] = (this.Data[7] & 0x10) > 0;

                return read_function;
            }
        }

        #endregion

    }
}
