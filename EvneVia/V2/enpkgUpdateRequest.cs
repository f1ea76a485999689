/*
 * Builds the eight-byte firmware update request. Data[5] packs an update mode in bits 4 to 6 and a
 * target device type in bits 0 to 3, and Data[6] holds the target ID. VerifyData runs after all
 * fields are set.
 */
namespace EvneVia.V2
{
    /// <summary>
    /// 升级请求包
    /// </summary>
    public class enpkgUpdateRequest : GaltalixNet_Packet
    {
        /// <summary>
        /// 构建一个升级请求包
        /// </summary>
        /// <param name="address">调速器ID</param>
        /// <param name="update_mode">升级模式</param>
        /// <param name="target_device_type">目标包类型</param>
        /// <param name="target_address">目标ID</param>
        public enpkgUpdateRequest(byte address, _DXDCNET_UPDATE_MODE update_mode, _DXDCNET_DEVICE_TYPE target_device_type, byte target_address)
            : base(8)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_UPDATE_REQUEST;
            Update_Mode = update_mode;
            Target_Device_Type = target_device_type;
            Target_Address = target_address;

            VerifyData();
        }
        public enpkgUpdateRequest()
            : base(8)
        { }
        /// <summary>
        /// 升级模式
        /// </summary>
        public _DXDCNET_UPDATE_MODE Update_Mode
        {
            get
            {
                // The 0x70 mask keeps bit 7 and the type nibble out of the mode: mode 2 with type
                // 3 stores 0x23 when bit 7 starts clear.
                return (_DXDCNET_UPDATE_MODE)((byte)((Data[5] & 0x70) >> 4));
            }
            set
            {
                // The mode is shifted without masking, so a value above 7 spills into bit 7; the
                // 0x8F mask keeps bit 7 and the type nibble.
                Data[5] = (byte)((((byte)value) << 4) | (Data[5] & 0x8F));
            }
        }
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
                Data[5] = (byte)((byte)value | (Data[5] & 0xF0));
            }
        }
        /// <summary>
        /// 目标ID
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
