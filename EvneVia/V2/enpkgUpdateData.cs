/*
 * Builds the eleven-byte firmware update data packet. Data[5] holds an address-or-data flag in bit
 * 7 over a seven-bit length, and Data[6..9] carry four payload bytes. VerifyData runs once every
 * field is written.
 */
namespace EvneVia.V2
{
    public class enpkgUpdateData : GaltalixNet_Packet
    {
        /// <summary>
        /// 构建一个升级数据包
        /// </summary>
        public enpkgUpdateData(byte address, bool is_address, byte length, byte[] data)
            : base (11)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_UPDATE_DATA;
            Is_Address = is_address;
            // Flag and length each preserve the other's bits, so their order does not matter: a
            // true flag with length 4 gives Data[5] = 0x84.
            Length = length;
            Update_Data = data;

            VerifyData();
        }
        public enpkgUpdateData()
            : base(11)
        { }
        /// <summary>
        /// 数据格式标志，false-数据 true-地址
        /// </summary>
        public bool Is_Address
        {
            get
            {
                return ((Data[5] & 0x80) > 0);
            }
            set
            {
                if (value)
                    this.Data[5] |= 0x80;
                else
                    this.Data[5] &= 0x7F;
            }
        }
        /// <summary>
        /// 升级数据长度
        /// </summary>
        public byte Length
        {
            get
            {
                return (byte)(Data[5] & 0x7F);
            }
            set
            {
                Data[5] = (byte)((Data[5] & 0x80) | ((value & 0x7F)));
            }
        }
        /// <summary>
        /// 数据升级设备的具体数据
        /// </summary>
        public byte[] Update_Data
        {
            get
            {
                // Always copies four bytes into a new array, whatever Length says.
                byte[] ret = new byte[4];
                ret[0] = Data[6];
                ret[1] = Data[7];
                ret[2] = Data[8];
                ret[3] = Data[9];
                return ret;
             }
            set
            {
                // Only four-byte arrays are taken; others leave Data[6..9] unchanged, and null
                // throws NullReferenceException.
                if (value.Length == 4)
                {
                    Data[6] = value[0];
                    Data[7] = value[1];
                    Data[8] = value[2];
                    Data[9] = value[3];
                }
            }
        }
    }
}
