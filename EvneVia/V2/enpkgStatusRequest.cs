/*
 * Builds a throttle's 8-byte status request for one target device, with the type in the low nibble
 * of Data[5] and the address in Data[6].
 */
namespace EvneVia.V2
{
    public class enpkgStatusRequest : GaltalixNet_Packet
    {
        public enpkgStatusRequest(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address)
            :
        base(8)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_STATUS_REQUEST;
            Target_Device_Type = target_type;
            Target_Address = target_address;
            VerifyData();
        }

        public enpkgStatusRequest()
            :
            base(8)
        { }

        public _DXDCNET_DEVICE_TYPE Target_Device_Type
        {
            get { return (_DXDCNET_DEVICE_TYPE)(byte)(Data[5] & 0x0F); }
            // The high nibble of Data[5] is kept and the getter masks it away, so a type above 15
            // does not read back as written.
            set { Data[5] = (byte)((byte)value | Data[5] & 0xF0); }
        }

        public byte Target_Address
        {
            get { return Data[6]; }
            set { Data[6] = value; }
        }
    }
}
