/*
 * Builds and decodes the ten-byte car feedback, sent as a wireless command station with address 0:
 * car address in Data[5], a 16-bit position in Data[6..7] and a charge byte in Data[8]. The XOR of
 * Data[2] to Data[8] goes last into Data[9], and the packet-wrapping constructor shares the given
 * array.
 */
using System;

namespace EvneVia.V1
{
    public class enpkgCarFeedBack : GaltalixNet_Packet 
    {
        public enpkgCarFeedBack(byte car_address,ushort car_position, byte car_charge)
            : base(10)
        {
            Data[0] = 0xff;
            Data[1] = 0xff;
            Device_Type = _DXDCNET_DEVICE_TYPE.T_WIRELESS_COMMAND_STATION;
            Device_Address = 0;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_CAR_FEEDBACK;
            Packet_Length = 8;
            Car_Address = car_address;
            Car_Position = car_position;
            Car_Charge = car_charge;
            // Must follow the body setters, since they change bytes this XOR covers.
            Data[9] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7] ^ Data[8]);
        }
        public enpkgCarFeedBack()
            : base(10)
        { }
        public enpkgCarFeedBack(GaltalixNet_Packet packet)
            : base(10)
        {
            this.Data = packet.Data;
        }
        /// <summary>
        /// 反馈的小车地址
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
        /// 反馈的小车位置
        /// </summary>
        public UInt16 Car_Position
        {
            get
            {
                return Convert.ToUInt16(Data[6] * 256 + Data[7]);
            }
            set
            {
                // High byte first: position 1000 stores 3 and 232, and the getter rebuilds 3 * 256
                // + 232 = 1000.
                Data[6] = Convert.ToByte(value / 256);
                Data[7] = Convert.ToByte(value % 256);
            }
        }
        /// <summary>
        /// 反馈的小车电量
        /// </summary>
        public byte Car_Charge
        {
            get
            {
                return Data[8];
            }
            set
            {
                Data[8] = value;
            }
        }
    }
}
