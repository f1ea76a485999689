/*
 * Builds the 10-byte parameter-write command: two 0xff bytes, header fields set through the base
 * packet, the target device type in the low nibble of Data[5], the target address, parameter
 * address and value in Data[6] to Data[8], and an XOR check byte last. The check byte must be
 * computed after every field is written, because each setter changes bytes it covers.
 */
namespace EvneVia.V1
{
    public class enpkgParameterConfig : GaltalixNet_Packet
    {
        public enpkgParameterConfig(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address,
            byte parameter_address,byte parameter_value) : base(10)
        {
            this.Data[0] = this.Data[1] = 0xff;
            this.Device_Type=_DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address= address;
            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PARAMETER_CONFIG;
            this.Packet_Length = 0x08;
            this.Target_Device_Type = target_type;
            this.Target_Address = target_address;
            this.Parameter_Address = parameter_address;
            this.Parameter_Value = parameter_value;
            this.Data[9] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7] ^ Data[8]);
        }

        public enpkgParameterConfig():base(10) { }

        public _DXDCNET_DEVICE_TYPE Target_Device_Type
        {
            get
            {
                return (_DXDCNET_DEVICE_TYPE)(Data[5] & 0x0f);
            }
            set
            {
                // Only the low nibble carries the type; the upper four bits of Data[5] are kept as
                // they were.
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

        public byte Parameter_Address
        {
            get
            {
                return (Data[7]);
            }
            set
            {
                Data[7] = value;
            }
        }

        public byte Parameter_Value
        {
            get
            {
                return (Data[8]);
            }
            set
            {
                Data[8] = value;
            }
        }
    }
}
