/*
 * Builds and decodes the eight-byte track power packet a throttle sends: the booster module ID
 * goes in Data[5] and the requested output setting in Data[6], after which VerifyData runs. The
 * packet-wrapping constructor passes the given packet to the base constructor.
 */
namespace EvneVia.V2
{
    /// <summary>
    /// 轨道电源控制
    /// </summary>
    public class enpkgTrackPower : GaltalixNet_Packet
    {
        /// <summary>
        /// 构建一个轨道电源控制包
        /// </summary>
        /// <param name="address">调速器ID</param>
        /// <param name="target_address">电源模块ID</param>
        public enpkgTrackPower(byte address, byte target_address, _DXDCNET_BOOSTER_OUTPUT_V output)
            : base(8)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER;
            Target_Address = target_address;
            OUTPUT_V = output;
            VerifyData();
        }
        /// <summary>
        /// 构建轨道电源控制包，Data.Length = 8
        /// </summary>
        public enpkgTrackPower()
            : base(8)
        { }
        public enpkgTrackPower(GaltalixNet_Packet packet)
            : base(packet)
        { }
        /// <summary>
        /// 电源模块ID
        /// </summary>
        public byte Target_Address
        {
            set
            {
                Data[5] = value;
            } 
            get
            {
                return Data[5];
            }
        }
        /// <summary>
        /// 输出电压控制
        /// </summary>
        public _DXDCNET_BOOSTER_OUTPUT_V OUTPUT_V
        {
            set
            {
                // The cast keeps the low eight bits of the enum value, and the getter casts the
                // byte straight back, so any byte reads as an enum value even if none is named for
                // it.
                Data[6] = (byte)value;
            }
            get
            {
                return (_DXDCNET_BOOSTER_OUTPUT_V)Data[6];
            }
        }
    }
}
