/*
 * Builds and decodes a nine-byte accessory command whose body holds a 15-bit target address in
 * Data[5..6] and open and direction flags in the top two bits of Data[7]. The full constructor
 * writes the header, then the body, then the XOR checksum into Data[8]; the packet-wrapping
 * constructor shares the given packet's array.
 */
using System;

namespace EvneVia.V1
{
    /// <summary>
    /// 附件控制包
    /// 支持最大地址数512个
    /// </summary>
    public class enpkgAccessoryControl : GaltalixNet_Packet
    {
        public enpkgAccessoryControl(byte address,UInt16 target_address,bool isopen,bool isleft)
            : base(9)
        {
            Data[0] = 0xff;
            Data[1] = 0xff;
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_ACCESSORY_CONTROL;
            Packet_Length = 7;
            Target_Address = target_address;
            Is_Open = isopen;
            Is_Left = isleft;
            // Runs last because the XOR covers Data[2] through Data[7], all set above.
            Data[8] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7]);
        }
        public enpkgAccessoryControl()
            : base(9)
        { }
        public enpkgAccessoryControl(GaltalixNet_Packet packet)
            : base(9)
        {
            this.Data = packet.Data;
        }
        /// <summary>
        /// 硬件地址-附件部分
        /// </summary>
        public UInt16 Target_Address
        {
            get
            {
                return (Convert.ToUInt16((Data[5] & 0x7F) * 256 + Data[6]));
            }
            set
            {
                // High byte first with a marker in bit 7: 300 gives Data[5] = 0x81 and Data[6] =
                // 0x2C, and the getter masks 0x7F to read 1 * 256 + 44 = 300. Above 32767 the top
                // bit merges into the marker and reads back 32768 lower.
                Data[6] = Convert.ToByte((value) % 256);
                Data[5] = Convert.ToByte((value) / 256 | 0x80);
            }
        }
        /// <summary>
        /// 附件当前状态-开闭
        /// </summary>
        public bool Is_Open
        {
            get
            {
                return (Data[7] & 0x80) > 0 ? true : false;
            }
            set
            {
                if (value)
                    Data[7] |= 0x80;
                else
                    Data[7] &= 0x7F;
            }
        }
        /// <summary>
        /// 附件方向-左右
        /// </summary>
        public bool Is_Left
        {
            get
            {
                return (Data[7] & 0x40) > 0 ? true : false;
            }
            set
            {
                if (value)
                    Data[7] |= 0x40;
                else
                    Data[7] &= 0xBF;
            }

        }
    }
}
