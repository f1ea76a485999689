/*
 * Builds a throttle's 8-byte command to reset a target device. The target type is a whole byte in
 * Data[5] and the target address is in Data[6].
 */
using System;

namespace EvneVia.V2
{
    public class enpkgResetNetDevice : GaltalixNet_Packet
    {
        public enpkgResetNetDevice(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address)
            :
        base(8)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_UPDATE_RESET_NET_DEVICE;
            Target_Type = target_type;
            Target_Address = target_address;
            VerifyData();
        }

        public enpkgResetNetDevice()
            :
            base(8)
        { }

        public _DXDCNET_DEVICE_TYPE Target_Type
        {
            get { return (_DXDCNET_DEVICE_TYPE)Data[5]; }
            // Unlike the other target-type setters, this writes the full byte. Convert.ToByte
            // throws OverflowException for type numbers outside 0–255.
            set { Data[5] = Convert.ToByte(value); }
        }

        public byte Target_Address
        {
            get { return Data[6]; }
            set { Data[6] = value; }
        }
    }
}
