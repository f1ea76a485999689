/*
 * Builds the eight-byte version request a throttle sends to one target: target type in the low
 * nibble of Data[5] and target ID in Data[6], then VerifyData once both are set.
 */
namespace EvneVia.V2
{
    /// <summary>
    /// 版本信息请求
    /// </summary>
    public class enpkgVersionRequest : GaltalixNet_Packet
    {
        /// <summary>
        /// 构建一个版本信息请求包
        /// </summary>
        /// <param name="address">调速器ID</param>
        /// <param name="target_type">目标包类型</param>
        /// <param name="target_address">目标ID</param>
        public enpkgVersionRequest(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address)
            : base (8)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_VERSION_REQUEST;
            Target_Device_Type = target_type;
            Target_Address = target_address;
            VerifyData();
        }
        public enpkgVersionRequest()
            : base(8)
        { }
        /// <summary>
        /// 目标包类型
        /// </summary>
        public _DXDCNET_DEVICE_TYPE Target_Device_Type
        {
            get
            {
                // The high nibble is masked off on read.
                return (_DXDCNET_DEVICE_TYPE)((byte)(Data[5] & 0x0F));
            }
            set
            {
                // Keeps the high nibble of Data[5] and ORs the type in unmasked, so type 3 over a
                // zero byte stores 0x03, while a type above 15 also sets high-nibble bits.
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
