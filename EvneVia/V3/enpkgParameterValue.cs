/*
 * Builds and parses the 8-byte packet that reports a parameter's value, with the parameter address
 * in Data[5] and the value in Data[6]. The sender type comes from the caller rather than being
 * fixed to a throttle, so any device type can build this reply.
 */
namespace EvneVia.V3
{
    public class enpkgParameterValue : GaltalixNet_Packet
    {

        public enpkgParameterValue(byte address, _DXDCNET_DEVICE_TYPE source_type, byte parameter_address, byte parameter_value) : base(8)
        {
            this.Device_Type = source_type;
            this.Device_Address = address;

            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PARAMETER_VALUE;

            this.Parameter_Address = parameter_address;
            this.Parameter_Value = parameter_value;
            // Runs after both payload bytes are written.
            this.VerifyData();
        }

        public enpkgParameterValue() : base(8)
        {

        }

        public enpkgParameterValue(GaltalixNet_Packet packet) : base(packet)
        {

        }

        #region Property


        /// <summary>
        /// 参数地址
        /// </summary>
        public byte Parameter_Address
        {
            get
            {
                return this.Data[5];
            }
            set
            {
                this.Data[5] = value;
            }
        }

        /// <summary>
        /// 参数值
        /// </summary>
        public byte Parameter_Value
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

        #endregion
    }
}
