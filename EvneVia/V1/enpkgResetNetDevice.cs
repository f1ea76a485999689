/*
 * Builds the 8-byte command that asks a network device to reset, addressed by target type in
 * Data[5] and target address in Data[6], followed by the XOR check byte of Data[2] to Data[6].
 */
using System;

namespace EvneVia.V1
{
    public class enpkgResetNetDevice : GaltalixNet_Packet
    {
        public enpkgResetNetDevice(byte address, 
            _DXDCNET_DEVICE_TYPE target_type, byte target_address) : base(8)
        {
            this.Data[0] = this.Data[1] = 0xff;
            this.Packet_Length = 0X06;
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = address;
            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_UPDATE_RESET_NET_DEVICE;
            this.Target_Type = target_type;
            this.Target_Address = target_address;
            this.Data[7] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] );
        }

        public enpkgResetNetDevice():base(8) { }

        public _DXDCNET_DEVICE_TYPE Target_Type
        {
            get
            {
                // Unlike the other request packets here, the whole Data[5] byte holds the type,
                // with no nibble masking.
                return ((_DXDCNET_DEVICE_TYPE)Data[5]);
            }
            set
            {
                Data[5] = Convert.ToByte(value);
            }
        }

        public byte Target_Address
        {
            get
            {
                return (Data[6]);
            }
            set
            {
                Data[6] = value;
            }
        }
    }
}
