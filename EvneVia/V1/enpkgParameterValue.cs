/*
 * Builds or wraps the 8-byte parameter-value packet, whose source device type is passed in rather
 * than fixed, carrying the parameter address in Data[5] and its value in Data[6] before the XOR
 * check byte in Data[7].
 */
namespace EvneVia.V1
{
    public class enpkgParameterValue : GaltalixNet_Packet
    {
        public enpkgParameterValue(byte address, _DXDCNET_DEVICE_TYPE source_type, 
            byte parameter_address, byte parameter_value) : base(8)
        {
            this.Data[0] = this.Data[1] = 0xff;
            this.Device_Type = source_type;
            this.Device_Address = address;
            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PARAMETER_VALUE;
            this.Packet_Length = 0X06;
            this.Parameter_Address = parameter_address;
            this.Parameter_Value = parameter_value;
            this.Data[7] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6]);
        }

        public enpkgParameterValue():base(8) { }

        public enpkgParameterValue(GaltalixNet_Packet value):base(8)
        {
            // Copies the first eight bytes of the given packet, its check byte included as
            // received; a source shorter than eight bytes throws IndexOutOfRangeException.
            for (int i = 0; i < 8; i++)
                Data[i] = value.Data[i];
        }

        public byte Parameter_Address
        {
            get
            {
                return (Data[5]);
            }
            set
            {
                Data[5] = value;
            }
        }

        public byte Parameter_Value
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
