/*
 * Builds the eleven-byte packet a command station sends with address 0 to give a throttle an ID:
 * four MAC head bytes in Data[5..8] and a seven-bit ID in Data[9]. VerifyData is called only after
 * every field is written.
 */
using System;

namespace EvneVia.V2
{
    /// <summary>
    /// 调速器ID分配 C->T
    /// </summary>
    public class enpkgThrottleIDAssign : GaltalixNet_Packet
    {
        public enpkgThrottleIDAssign(_DXDCNET_MAC_ADDRESS_TYPE address_type, byte[] mac_head, byte id)
            : base(11)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION;
            Device_Address = 0;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_THROTTLE_ID_ASSIGN;
            Mac_Head = mac_head;
            Throttle_ID = id;

            VerifyData();
        }
        public enpkgThrottleIDAssign()
            : base(11)
        {
        }
        public enpkgThrottleIDAssign(GaltalixNet_Packet packet)
            : base(packet)
        { }

          
        /// <summary>
        /// 要分配的MAC头地址
        /// </summary>
        public byte[] Mac_Head
        {
            get
            {
                // Returns a new array, so changing it leaves the packet untouched.
                byte[] ret = new byte[4];
                ret[0] = Data[5];
                ret[1] = Data[6];
                ret[2] = Data[7];
                ret[3] = Data[8];
                return ret;                
            }
            set
            {
                // Any other length, including an empty array, is ignored and leaves Data[5..8] as
                // they were; a null array throws NullReferenceException.
                if (value.Length == 4)
                {
                    Data[5] = value[0];
                    Data[6] = value[1];
                    Data[7] = value[2];
                    Data[8] = value[3];
                }
            }
        }
        /// <summary>
        /// 分配给调速器的ID
        /// </summary>
        public byte Throttle_ID
        {
            get
            {
                return Convert.ToByte(Data[9]&0x7F);
            }
            set
            {
                // IDs above 127 lose bit 7: 130 stores 2.
                Data[9] = Convert.ToByte(value & 0x7F);
            }
        }

    }
}
