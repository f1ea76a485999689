/*
 * Builds the 8-byte status request sent to one device, carrying the target type in the low nibble
 * of Data[5] and its address in Data[6], then the XOR check byte of Data[2] through Data[6], which
 * must come after both fields are set.
 */
namespace EvneVia.V1
{
    public class enpkgStatusRequest : GaltalixNet_Packet
    {
        public enpkgStatusRequest(byte address, 
            _DXDCNET_DEVICE_TYPE target_type, byte target_address) : base(8)
        {
            this.Data[0] = this.Data[1] = 0xff;
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = address;
            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_STATUS_REQUEST;
            this.Packet_Length = 0X06;
            this.Target_Device_Type = target_type;
            this.Target_Address = target_address;
            this.Data[7] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6]);
        }

        public enpkgStatusRequest() : base(8) { }

        public _DXDCNET_DEVICE_TYPE Target_Device_Type
        {
            get
            {
                // Reads only the low nibble, so the upper four bits of Data[5] never change the
                // type.
                return ( _DXDCNET_DEVICE_TYPE)(byte)(Data[5] & 0x0f);
            }
            set
            {
                Data[5] = (byte)( (byte)value | (Data[5] & 0xf0));
            }
        }

        public byte Target_Address
        {
            get
            {
                return (Data[6]);
            }
            set
            {
                Data[6] = value;
            }
        }
    }
}
