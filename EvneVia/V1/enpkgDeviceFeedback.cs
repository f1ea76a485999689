/*
 * Builds a 13-byte device feedback packet with the caller's device type and address and a body
 * length of 11, then XORs Data[2] to Data[11] into Data[12]. New arrays start zeroed, so bytes the
 * constructor does not set count as zero. The packet-wrapping constructor shares the given array.
 */
namespace EvneVia.V1
{
    /// <summary>
    /// 设备反馈
    /// 主控->支持设备 广播报文 带小车位置
    /// 一个数据包，可以被101个设备获取
    /// </summary>
    public class enpkgDeviceFeedback : GaltalixNet_Packet 
    {
        public enpkgDeviceFeedback(_DXDCNET_DEVICE_TYPE source_type,byte source_address, byte car_address, ushort car_position, byte car_charge)
            : base(13)
        {
            Data[0] = 0xff;
            Data[1] = 0xff;
            Device_Type = source_type;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DEVICE_FEEDBACK;
            Packet_Length = 11;
            Data[12] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7] ^ Data[8] ^ Data[9] ^ Data[10] ^ Data[11]);
        }
        public enpkgDeviceFeedback()
            : base(13)
        { }
        public enpkgDeviceFeedback(GaltalixNet_Packet packet)
            : base(13)
        {
            this.Data = packet.Data;
        }
    }
}
