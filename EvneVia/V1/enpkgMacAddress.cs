/*
 * Builds a 13-byte packet with the T_COMMAND_MAC_REQUEST command and an address type in Data[5],
 * then XORs Data[2] to Data[11] into Data[12]. Data[6] to Data[11] are not set here, so they stay
 * zero and add nothing to the XOR.
 */
namespace EvneVia.V1
{
    /// <summary>
    /// MAC_ADDRESS包
    /// </summary>
    public class enpkgMacAddress : GaltalixNet_Packet 
    {
        public enpkgMacAddress(byte address, _DXDCNET_MAC_ADDRESS_TYPE address_type)
            : base(13)
        {
            Data[0] = 0xff;
            Data[1] = 0xff;
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_MAC_REQUEST;
            Packet_Length = 11;
            Address_Type = address_type;
            Data[12] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7] ^ Data[8] ^ Data[9] ^ Data[10] ^ Data[11]);
        }
        public enpkgMacAddress()
            : base(13)
        { }
        /// <summary>
        /// 地址类型
        /// </summary>
        public _DXDCNET_MAC_ADDRESS_TYPE Address_Type
        {
            get
            {
                return (_DXDCNET_MAC_ADDRESS_TYPE)Data[5];
            }
            set
            {
                // The cast keeps only the low eight bits of the enum value.
                Data[5] = (byte)value;
            }
        }
    }
}
