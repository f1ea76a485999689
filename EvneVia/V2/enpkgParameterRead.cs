/*
 * Builds a throttle's 9-byte request to read one parameter from a target device. It has the same
 * first three fields as the config packet and no value byte.
 */
namespace EvneVia.V2
{
    public class enpkgParameterRead : GaltalixNet_Packet
    {
        public enpkgParameterRead(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address, byte parameter_address)
            :
        base(9)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PARAMETER_READ;
            Target_Device_Type = target_type;
            Target_Address = target_address;
            Parameter_Address = parameter_address;
            VerifyData();
        }

        public enpkgParameterRead()
            :
            base(9)
        { }

        public _DXDCNET_DEVICE_TYPE Target_Device_Type
        {
            get { return (_DXDCNET_DEVICE_TYPE)(byte)(Data[5] & 0x0F); }
            // The high nibble of Data[5] is preserved, and the getter masks it off again, so only
            // the low four bits round-trip.
            set { Data[5] = (byte)((byte)value | Data[5] & 0xF0); }
        }

        public byte Target_Address
        {
            get { return Data[6]; }
            set { Data[6] = value; }
        }

        public byte Parameter_Address
        {
            get { return Data[7]; }
            // Holds only the parameter number; this packet carries no value.
            set { Data[7] = value; }
        }
    }
}
