/*
 * Builds the 10-byte throttle packet that writes one parameter on a target device. The low nibble
 * of Data[5] names the target type, Data[6] its address, Data[7] the parameter address and Data[8]
 * the new value. The constructor fills all four before calling VerifyData. No constructor here
 * wraps a received packet.
 */
using System;

namespace EvneVia.V3
{
    public class enpkgParameterConfig : GaltalixNet_Packet
    {

        public enpkgParameterConfig(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address, byte parameter_address, byte parameter_value) : base(10)
        {
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = address;

            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PARAMETER_CONFIG;

            this.Target_Device_Type = target_type;
            this.Target_Address = target_address;
            this.Parameter_Address = parameter_address;
            this.Parameter_Value = parameter_value;
            // Runs last, so it works from the finished payload.
            this.VerifyData();
        }

        public enpkgParameterConfig() : base(10)
        {

        }

        #region Property


        /// <summary>
        /// 目标设备类型
        /// </summary>
        public _DXDCNET_DEVICE_TYPE Target_Device_Type
        {
            get
            {
                return (_DXDCNET_DEVICE_TYPE)(this.Data[5] & 0x0F);
            }
            set
            {
                // Keeps the high nibble of Data[5] and ORs the type in, which the getter reads
                // back through a 0x0F mask. For example, type 5 over Data[5]=0x00 gives 0x05.
                this.Data[5] = Convert.ToByte(Convert.ToByte(value) | (this.Data[5] & 0xF0));
            }
        }

        /// <summary>
        /// 设备ID
        /// </summary>
        public byte Target_Address
        {
            get
            {
                return this.Data[6];
            }
            set
            {
                this.Data[6] = value;
            }
        }


        /// <summary>
        /// 参数地址
        /// </summary>
        public byte Parameter_Address
        {
            get
            {
                return this.Data[7];
            }
            set
            {
                this.Data[7] = value;
            }
        }

        /// <summary>
        /// 参数值
        /// </summary>
        public byte Parameter_Value
        {
            get
            {
                return this.Data[8];
            }
            set
            {
                // One byte only, so parameter values range from 0 to 255.
                this.Data[8] = value;
            }
        }

        #endregion
    }
}
