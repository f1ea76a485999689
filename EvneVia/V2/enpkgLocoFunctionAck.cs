/*
 * Read-only view of a 10-byte function acknowledgement, laid out like the function command. The
 * address and long flag are in Data[5..6], the group is in the top bits of Data[7], and the
 * function bits are in Data[8] and the low bits of Data[7].
 */
using System;

namespace EvneVia.V2
{
    public class enpkgLocoFunctionAck : GaltalixNet_Packet
    {
        public enpkgLocoFunctionAck()
            :
            base(10)
        { }

        public enpkgLocoFunctionAck(GaltalixNet_Packet packet)
            :
            base(10)
        {
            // Fields come from the received packet's Data, which is assigned after the base is
            // sized for 10 bytes.
            Data = packet.Data;
        }

        public bool Is_Long_Address
        {
            get { return (Data[6] & 0x80) > 0; }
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
        }

        public _DXDCNET_FUNCTION_GROUP Function_Group
        {
            get { return (_DXDCNET_FUNCTION_GROUP)(byte)((Data[7] & 0xC0) >> 6); }
        }

        public Int16 FunctionValue
        {
            // Returns Data[7] and Data[8] as one number, group bits included. For example, 0x40
            // and 0x01 give 16385, and any Data[7] of 0x80 or more wraps to a negative Int16.
            get { return (Int16)(Data[7] * 256 + Data[8]); }
        }

        public bool[] Function
        {
            get
            {
                bool[] function = new bool[13];
                function[0] = (Data[8] & 0x01) > 0;
                function[1] = (Data[8] & 0x02) > 0;
                function[2] = (Data[8] & 0x04) > 0;
                function[3] = (Data[8] & 0x08) > 0;
                function[4] = (Data[8] & 0x10) > 0;
                function[5] = (Data[8] & 0x20) > 0;
                function[6] = (Data[8] & 0x40) > 0;
                function[7] = (Data[8] & 0x80) > 0;
                // Unlike the command packet, this decodes functions 8–12 for every group.
                function[8] = (Data[7] & 0x01) > 0;
                function[9] = (Data[7] & 0x02) > 0;
                function[10] = (Data[7] & 0x04) > 0;
                function[11] = (Data[7] & 0x08) > 0;
                function[12] = (Data[7] & 0x10) > 0;

                return function;
            }
        }
    }
}
