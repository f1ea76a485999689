/*
 * Builds, or takes over from a received packet, the 11-byte throttle ID assignment sent as the
 * command station: four identifying bytes in Data[5] to Data[8], a 7-bit ID in Data[9] and the XOR
 * check byte of Data[2] through Data[9] in Data[10].
 */
using System;

namespace EvneVia.V1
{
    /// <summary>
    /// Two byte codes, low and high, naming an address half.
    /// </summary>
    public enum _DXDCNET_MAC_ADDRESS_TYPE : byte
    {
        T_MAC_ADDRESS_LOW=0X00,
        T_MAC_ADDRESS_HIGH=0X01
    }
    public class enpkgThrottleIDAssign : GaltalixNet_Packet
    {
        public enpkgThrottleIDAssign(_DXDCNET_MAC_ADDRESS_TYPE  address_type, byte[] mac_head, byte id):
            base(11)
        {
            this.Data[0] = this.Data[1] = 0xff;
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION;
            this.Device_Address = 0X00;
            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_THROTTLE_ID_ASSIGN;
            this.Packet_Length = 0X09;
            this.Mac_Head = mac_head;
            this.Throttle_ID = id;
            this.Data[10] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7] ^ Data[8] ^ Data[9]);
        }
        public enpkgThrottleIDAssign():base(11) { }

        public enpkgThrottleIDAssign(GaltalixNet_Packet pkg):base(11)
        {
            // Packets of any other length are ignored, leaving the 11-byte buffer from base(11) in
            // place.
            if (pkg.Data.Length == 11)
                Data = pkg.Data;
        }

        public byte[] Mac_Head
        {
            get
            {
                byte[] head = new byte[4];
                head[0] = Data[5];
                head[1] = Data[6];
                head[2] = Data[7];
                head[3] = Data[8];
                return (head);
            }

            set
            {
                // Arrays not exactly four bytes long are ignored and the old bytes stay.
                if (value.Length == 4)
                {
                    Data[5] = value[0];
                    Data[6] = value[1];
                    Data[7] = value[2];
                    Data[8] = value[3];
                }
            }
        }

        public byte Throttle_ID
        {
            get
            {
                return (Convert.ToByte(Data[9] & 0X7F));
            }
            set
            {
                // Bit 7 is cleared: an ID of 200 is stored as 200 & 0x7F = 72.
                Data[9] = Convert.ToByte((value & 0X7f));
            }
        }
    }
}
