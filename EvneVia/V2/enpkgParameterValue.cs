/*
 * Builds or wraps an 8-byte packet reporting a parameter's value. It is sent under the
 * caller-given device type and address, with the parameter address in Data[5] and its value in
 * Data[6].
 */
namespace EvneVia.V2
{
    public class enpkgParameterValue : GaltalixNet_Packet
    {
        public enpkgParameterValue(byte address, _DXDCNET_DEVICE_TYPE source_type, byte parameter_address, byte parameter_value)
            :
        base(8)
        {
            // The source type comes from the caller, unlike the requests, which always send as a
            // throttle.
            Device_Type = source_type;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PARAMETER_VALUE;
            Parameter_Address = parameter_address;
            Parameter_Value = parameter_value;
            VerifyData();
        }

        public enpkgParameterValue()
            :
            base(8)
        { }

        public enpkgParameterValue(GaltalixNet_Packet packet)
            :
            base(packet)
        {
        }

        public byte Parameter_Address
        {
            get { return Data[5]; }
            set { Data[5] = value; }
        }

        public byte Parameter_Value
        {
            get { return Data[6]; }
            set { Data[6] = value; }
        }
    }
}
