/*
 * Builds the eight-byte packet a throttle sends to ask for control of a locomotive; the layout
 * matches the release packet except for the command type. The flag in bit 7 of Data[5] selects a
 * 14-bit address over Data[5..6] or a 7-bit one in Data[6], and the XOR of Data[2] to Data[6] goes
 * last into Data[7].
 */
using System;

namespace EvneVia.V1
{
    /// <summary>
    /// 调速器发送的机车控制权请求包
    /// </summary>
    public class enpkgLocoControlRequest : GaltalixNet_Packet
    {
        public enpkgLocoControlRequest(byte source_address,bool long_address, UInt16 address)
            : base(8)
        {
            Data[0] = 0xff;
            Data[1] = 0xff;
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_REQUEST;
            Packet_Length = 6;
            // Order matters: Loco_Address checks Is_Long_Address, so flipping the flag afterwards
            // changes how the same bytes decode.
            Is_Long_Address = long_address;
            Loco_Address = address;
            Data[7] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6]);
        }
        public enpkgLocoControlRequest()
            : base(8)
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
                if(Is_Long_Address)
                {
                    Data[6] = Convert.ToByte(value % 256);
                    // Keeps the flag bit and clears bit 6: long address 300 stores 0x81 and 0x2C.
                    Data[5] = Convert.ToByte(Data[5] & 0x80 | value / 256 & 0x3F);
                }
                else
                    Data[6] = Convert.ToByte(value % 256 & 0x7F);
            }
        }
    }
}
