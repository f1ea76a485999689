/*
 * Builds the 8-byte throttle packet that asks a network device, named by type and address, to
 * reset, under T_COMMAND_UPDATE_RESET_NET_DEVICE. The target type fills the whole of Data[5] and
 * the target address Data[6].
 */
using System;

namespace EvneVia.V3
{
    public class enpkgResetDevice
    {
        public enpkgResetDevice()
        {

        }
    }

    public class enpkgResetNetDevice : GaltalixNet_Packet
    {

        public enpkgResetNetDevice(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address) : base(8)
        {
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = address;

            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_UPDATE_RESET_NET_DEVICE;

            this.Target_Type = target_type;
            this.Target_Address = target_address;
            // Called after both target fields are in place.
            this.VerifyData();
        }

        public enpkgResetNetDevice() : base(8)
        {

        }

        #region Property

        public _DXDCNET_DEVICE_TYPE Target_Type
        {
            get
            {
                return (_DXDCNET_DEVICE_TYPE)this.Data[5];
            }
            set
            {
                // Stores the whole type byte, unlike the status and MAC requests, which keep the
                // type in the low nibble and preserve the high one.
                this.Data[5] = Convert.ToByte(value);
            }
        }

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
        #endregion

    }
}
