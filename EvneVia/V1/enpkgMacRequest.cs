/*
 * Builds the eight-byte MAC request a throttle sends for one target device. The target type goes
 * in the low nibble of Data[5] and the target address in Data[6], and then Data[2] to Data[6] are
 * XORed into Data[7].
 */
namespace EvneVia.V1
{
    /// <summary>
    /// 调速器发送MAC地址请求包
    /// </summary>
    public class enpkgMacRequest : GaltalixNet_Packet
    {
        public enpkgMacRequest(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address)
            : base(8)
        {
            Data[0] = 0xff;
            Data[1] = 0xff;
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_MAC_REQUEST;
            Packet_Length = 6;
            Target_Device_Type = target_type;
            Target_Address = target_address;
            Data[7] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6]);
        }
        public enpkgMacRequest()
            : base(8)
        { }

        /// <summary>
        /// 目标包类型
        /// </summary>
        public _DXDCNET_DEVICE_TYPE Target_Device_Type
        {
            get
            {
                return (_DXDCNET_DEVICE_TYPE)((byte)(Data[5] & 0x0F));
            }
            set
            {
                // Keeps the high nibble and ORs the type in without masking, so a type above 15
                // also sets bits in the high nibble.
                Data[5] = (byte)((byte)value | (Data[5] & 0xF0));
            }
        }
        /// <summary>
        /// 目标包ID
        /// </summary>
        public byte Target_Address
        {
            get
            {
                return Data[6];
            }
            set
            {
                Data[6] = value;
            }
        }
    }
}
