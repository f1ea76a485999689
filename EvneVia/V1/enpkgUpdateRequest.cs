/*
 * Builds the 8-byte update request that names an update mode, a target device type and a target
 * address. Data[5] packs the mode into bits 6 to 4 and the target type into bits 3 to 0, Data[6]
 * holds the target address, and Data[7] is the XOR check byte of Data[2] through Data[6].
 */
namespace EvneVia.V1
{
    public enum _DXDCNET_UPDATE_MODE : byte
    {
        T_UPDATE_SELF=0x00,
        T_UPDATE_SELF_BOOT=0X01,
        T_UPDATE_DECODER_MCU_PART=0X04,
        T_UPDATE_DECODER_MCU_MAIN = 0X05,
        T_UPDATE_DECODER_FLASH = 0X06,
        T_UPDATE_DECODER_FLASH_ERASE =0X07
    }
    public class enpkgUpdateRequest : GaltalixNet_Packet
    {
        public enpkgUpdateRequest(byte address, _DXDCNET_UPDATE_MODE update_mode,
            _DXDCNET_DEVICE_TYPE target_device_type, byte target_address) : base(8)
        {
            this.Data[0] = this.Data[1] = 0xff;
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = address;
            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_UPDATE_REQUEST;
            this.Packet_Length = 0X06;
            this.Update_Mode = update_mode;
            this.Target_Device_Type = target_device_type;
            this.Target_Address = target_address;
            this.Data[7] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6]);
        }

        public enpkgUpdateRequest():base(8) { }

        public _DXDCNET_UPDATE_MODE Update_Mode
        {
            get
            {
                // Bit 7 is left out, so only modes 0 to 7 come back.
                return ((_DXDCNET_UPDATE_MODE)((Data[5]&0X70)>>4));
            }
            set
            {
                // Each setter preserves the other's bits, so either order works; mode 5 with type
                // 3 gives 0x53.
                Data[5] = (byte)((((byte)value)<<4) | (Data[5]&0X8F));
            }
        }

        public _DXDCNET_DEVICE_TYPE Target_Device_Type
        {
            get
            {
                return ((_DXDCNET_DEVICE_TYPE)(Data[5] & 0x0f));
            }
            set
            {
                Data[5] = (byte)((byte)value | (Data[5] & 0xf0));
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
