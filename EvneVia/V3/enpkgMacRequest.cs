/*
 * Builds the 8-byte throttle packet that asks a device, named by type and address, for its MAC
 * address. The low nibble of Data[5] holds the target device type and Data[6] its address.
 */
using System;

namespace EvneVia.V3
{
    public class enpkgMacRequest : GaltalixNet_Packet
    {

        public enpkgMacRequest(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address) : base(8)
        {
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = address;

            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_MAC_REQUEST;

            this.Target_Device_Type = target_type;
            this.Target_Address = target_address;
            this.VerifyData();
        }

        public enpkgMacRequest() : base(8)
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
                // Keeps the high nibble of Data[5] and ORs the type in; for example, type 3 with
                // Data[5]=0x20 gives 0x23. The getter masks with 0x0F, so any type bits above the
                // nibble are dropped on reading.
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

        #endregion
    }
}
