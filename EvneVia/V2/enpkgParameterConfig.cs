/*
 * Builds a throttle's 10-byte command that writes one parameter on a target device. The target
 * type is in the low nibble of Data[5] and the target address in Data[6], followed by the
 * parameter address and value in Data[7] and Data[8].
 */
namespace EvneVia.V2
{
    public class enpkgParameterConfig : GaltalixNet_Packet
    {
        public enpkgParameterConfig(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address, byte parameter_address, byte parameter_value)
            :
        base(10)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PARAMETER_CONFIG;
            Target_Device_Type = target_type;
            Target_Address = target_address;
            Parameter_Address = parameter_address;
            Parameter_Value = parameter_value;
            VerifyData();
        }

        public enpkgParameterConfig()
            :
            base(10)//begin at 5, 10 end
        { }

        public _DXDCNET_DEVICE_TYPE Target_Device_Type
        {
            get { return (_DXDCNET_DEVICE_TYPE)(byte)(Data[5] & 0x0F); }
            // ORs the type into Data[5] while keeping its high nibble, so a type above 15 would
            // also set high-nibble bits.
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
            set { Data[7] = value; }
        }

        public byte Parameter_Value
        {
            get { return Data[8]; }
            // Both parameter fields are plain bytes, from 0 to 255.
            set { Data[8] = value; }
        }
    }
}
