/*
 * Wraps a byte array and reads or writes the header fields every packet shares: device type in the
 * high nibble of Data[2], body length in its low nibble, device address in Data[3] and command
 * type in Data[4]. The V1 subclasses allocate a fixed-size array through the size constructor and
 * fill Data[0], Data[1] and the header. They then write their own fields from Data[5] on and
 * finally XOR Data[2] through the next-to-last byte into the last byte. ToString picks a subclass
 * view by command type to print readable fields, then appends every raw byte.
 */
using System;

namespace EvneVia.V1
{
    public class GaltalixNet_Packet
    {
        /// <summary>
        /// Shared by reference: the packet-wrapping constructors of the subclasses assign another
        /// packet's array here, so both objects then read and write the same bytes.
        /// </summary>
        public byte[] Data;
        public GaltalixNet_Packet(int size)
        {
            Data = new byte[size];
        }

        public GaltalixNet_Packet()
        {
            Data = new byte[16];
        }

        /// <summary>
        /// 设备类型 半字节
        /// Packet.Data[2]高半字节
        /// </summary>
        public _DXDCNET_DEVICE_TYPE Device_Type   //设备类型
        {
            get
            {
                return (_DXDCNET_DEVICE_TYPE)((byte)((Data[2] & 0xF0) >> 4));
            }
            set
            {
                // Clears the high nibble first so an earlier type does not survive; a type value
                // above 15 shifts past bit 7 and Convert.ToByte throws OverflowException.
                Data[2] = Convert.ToByte(Data[2] & 0x0F);
                Data[2] = Convert.ToByte(Data[2] | (Convert.ToByte(value) << 4));
            }
        }
        /// <summary>
        /// 命令类型 值
        /// Packet.Data[4]
        /// </summary>
        public _DXDCNET_COMMAND_TYPE Command_Type  //命令类型
        {
            get
            {
                return (_DXDCNET_COMMAND_TYPE)(Data[4]);
            }
            set
            {
                Data[4] = (byte)value;
            }
        }
        /// <summary>
        /// 设备地址
        /// Packet.Data[3]
        /// </summary>
        public byte Device_Address  //设备地址
        {
            get 
            {
                return (Data[3]);
            }
            set
            {
                Data[3] = value;
            }
        }

        /// <summary>
        /// 数据包长度
        /// Packet.Data[2]低半字节
        /// </summary>
        public int Packet_Length //合法长度取值范围为0~15 
        {
            get { return Data[2] & 0x0F; }
            set
            {
                // Lengths of 16 or more are ignored and leave the nibble unchanged; a negative
                // length passes the check and Convert.ToByte throws OverflowException.
                if (value < 16)
                {
                    Data[2] = Convert.ToByte(Data[2] & 0xF0);
                    Data[2] = Convert.ToByte(Data[2] | Convert.ToByte(value));
                }
            }
        }

        public override string ToString()
        {
            string retString = "";
            switch (this.Command_Type)
            {
                case _DXDCNET_COMMAND_TYPE.T_COMMAND_ACCESSORY_CONTROL:
                    // The view shares this packet's array, so it decodes these same bytes.
                    enpkgAccessoryControl accessoryControl = new enpkgAccessoryControl(this);
                    retString += "附件控制-模块：" + accessoryControl.Device_Address.ToString() + "-端口：" + accessoryControl.Target_Address.ToString() + "-状态：" + accessoryControl.Is_Open.ToString() + "-方向：" + accessoryControl.Is_Left.ToString();
                    break;
                case _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER:
                    enpkgTrackPower trackPower = new enpkgTrackPower(this);
                    retString += "电源控制-模块：" + trackPower.Device_Address.ToString() + "-状态" + trackPower.OUTPUT_V.ToString();
                    break;
                default:
                    break;
            }
            retString += "(";
            for (int i = 0; i < Data.Length; i++)
            {
                // Each byte prints as two hex digits plus a space, so bytes FF FF 17 give "(FF FF
                // 17 )".
                retString += Data[i].ToString("X2") + " ";
            }
            retString += ")";
            return retString;
        }

    }
}
