/*
 * Builds a 13-byte throttle packet carrying a MAC address type in Data[5], and reads a six-byte
 * MAC from Data[6] through Data[11]. When building, only the type is written. The MAC bytes have
 * no setter here and are only read from received data.
 */
namespace EvneVia.V3
{
    public class enpkgMacAddress : GaltalixNet_Packet
    {

        public enpkgMacAddress(byte address, _DXDCNET_MAC_ADDRESS_TYPE address_type) : base(13)
        {
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = address;

            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_MAC_ADDRESS;
            this.Address_Type = address_type;

            this.VerifyData();
        }

        public enpkgMacAddress() : base(13)
        {

        }

        public enpkgMacAddress(GaltalixNet_Packet packet) : base(packet)
        {

        }

        #region Property

        public _DXDCNET_MAC_ADDRESS_TYPE Address_Type
        {
            get
            {
                // The whole byte is cast to the type, with no mask.
                return (_DXDCNET_MAC_ADDRESS_TYPE)this.Data[5];
            }
            set
            {
                this.Data[5] = (byte)value;
            }
        }


        public byte[] MAC
        {
            get
            {
                byte[] mac = new byte[6];

                // The bytes are stored in reverse order: Data[6] becomes the last MAC byte and
                // Data[11] the first. Each call returns a new array.
                mac[5] = Data[6];
                mac[4] = Data[7];
                mac[3] = Data[8];
                mac[2] = Data[9];
                mac[1] = Data[10];
                mac[0] = Data[11];

                return mac;
            }
        }
        #endregion
    }
}
