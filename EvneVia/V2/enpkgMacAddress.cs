/*
 * Builds a 13-byte throttle packet with command T_COMMAND_MAC_REQUEST. Its only payload field is
 * an address-type byte stored whole in Data[5]; the other payload bytes are left as the base sets
 * them.
 */
namespace EvneVia.V2
{
    public class enpkgMacAddress : GaltalixNet_Packet
    {
        public enpkgMacAddress(byte address, _DXDCNET_MAC_ADDRESS_TYPE address_type)
            :
        base(13)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_MAC_REQUEST;
            Address_Type = address_type;
            VerifyData();
        }

        public enpkgMacAddress()
            :
            base(13)//begin at 5, 13 end
        { }

        public _DXDCNET_MAC_ADDRESS_TYPE Address_Type
        {
            get { return (_DXDCNET_MAC_ADDRESS_TYPE)Data[5]; }
            set { Data[5] = (byte)value; }
        }
    }
}
