/*
 * Builds and decodes the nine-byte car command: car address in Data[5], speed in Data[6] and eight
 * on/off functions as bits 0 to 7 of Data[7]. The header and body are written first and the XOR of
 * Data[2] to Data[7] goes last into Data[8]; the packet-wrapping constructor shares the given
 * array.
 */
using System;

namespace EvneVia.V1
{
    /// <summary>
    /// 调速器发送小车控制包
    /// </summary>
    public class enpkgCarControl : GaltalixNet_Packet
    {
        public enpkgCarControl(byte source_address, byte car_address, byte car_speed, bool[] car_function)
            :base(9)
        {
            Data[0] = 0xff;
            Data[1] = 0xff;
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_CAR_CONTROL;
            Packet_Length = 7;
            Car_Address = car_address;
            Car_Speed = car_speed;
            Car_Function = car_function;
            Data[8] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7]);
        }
        public enpkgCarControl()
            : base(9)
        { }
        public enpkgCarControl(GaltalixNet_Packet packet)
            : base(9)
        {
            this.Data = packet.Data;
        }
        /// <summary>
        /// 目标小车地址
        /// </summary>
        public byte Car_Address
        {
            get
            {
                return Data[5];
            }
            set
            {
                Data[5] = value;
            }
        }
        /// <summary>
        /// 目标小车速度
        /// </summary>
        public byte Car_Speed
        {
            get
            {
                return Data[6];
            }
            set
            {
                Data[6] = value;
            }
        }
        /// <summary>
        /// 目标小车8个功能
        /// </summary>
        public bool[] Car_Function
        {
            get
            {
                // The array has 13 slots but only the first eight come from Data[7]; the rest stay
                // false.
                bool[] tmp=new bool[13];
                tmp[0]=(Data[7] &   0x01)>0;
                tmp[1]=(Data[7] &   0x02)>0;
                tmp[2]=(Data[7] &   0x04)>0;
                tmp[3]=(Data[7] &   0x08)>0;
                tmp[4]=(Data[7] &   0x10)>0;
                tmp[5]=(Data[7] &   0x20)>0;
                tmp[6]=(Data[7] &   0x40)>0;
                tmp[7]=(Data[7] &   0x80)>0;
                return tmp;
            }
            set 
            {
                // Writes at most eight entries; a shorter array leaves the later bits as they
                // were, and a null array throws NullReferenceException.
                for (int i = 0; i < value.Length && i < 8; i++)
                {
                    if (value[i])
                        Data[7] |= Convert.ToByte(1 << i);
                    else
                    {
                        // The 0xff mask is needed because ~ yields a negative int that
                        // Convert.ToByte would reject: for i = 2, ~4 is -5 and -5 & 0xff is 0xFB,
                        // which clears only bit 2.
                        Data[7] &= Convert.ToByte((~(1 << i)) & 0xff);
                    }
                }
            }

        }
    }
}
