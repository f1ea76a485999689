/*
 * Builds the 11-byte update data packet: Data[5] holds an address flag in bit 7 and a 7-bit length
 * below it, Data[6] to Data[9] hold four payload bytes, and Data[10] is the XOR of Data[2] through
 * Data[9], computed after every field is set.
 */
namespace EvneVia.V1
{
    public class enpkgUpdateData : GaltalixNet_Packet
    {
        public enpkgUpdateData(byte address, bool is_address, byte length, byte[] data)
            : base(11)
        {
            this.Data[0] = this.Data[1] = 0xff;
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = address;
            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_UPDATE_DATA;
            this.Packet_Length = 0X09;
            this.Is_Address = is_address;
            this.Length = length;
            this.Update_Data = data;
            this.Data[10] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ 
                Data[7] ^ Data[8] ^ Data[9] );
        }
        public enpkgUpdateData():base(11)
        { }

        public bool Is_Address
        {
            get
            {
                return ((Data[5] & 0x80) > 0);
            }

            set
            {
                if (value)
                    Data[5] |= 0X80;
                else
                    Data[5] &= 0X7f;
            }
        }

        public byte Length
        {
            get
            {
                return (byte)(Data[5] & 0X7f);
            }
            set
            {
                // Keeps the flag in bit 7 and stores only seven bits of length, so 200 becomes 72.
                Data[5] = (byte)(Data[5] & 0x80 | (value & 0X7f));
            }
        }

        public byte[] Update_Data
        {
            get
            {
                // Returns a new array, so changing it does not change the packet.
                byte[] data = new byte[4];
                data[0] = Data[6];
                data[1] = Data[7];
                data[2] = Data[8];
                data[3] = Data[9];
                return data;
            }
            set
            {
                // Arrays of any size other than four are ignored, leaving the previous payload
                // bytes.
                if (value.Length == 4)
                {
                    Data[6] = value[0];
                    Data[7] = value[1];
                    Data[8] = value[2];
                    Data[9] = value[3];
                }
            }
        }

    }
}
