/*
 * Builds and parses the 8-byte throttle packet that releases control of a locomotive, named by a
 * short or long address. The address sits in Data[5] and Data[6], and bit 7 of Data[6] flags a
 * long address. The Loco_Address setter branches on that flag, so the constructor writes
 * Is_Long_Address first.
 */
using System;

namespace EvneVia.V3
{
    public class enpkgLocoControlRelease : GaltalixNet_Packet
    {

        public enpkgLocoControlRelease(byte source_address, bool long_address, UInt16 address) : base(8)
        {
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = source_address;

            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_RELEASE;

            this.Is_Long_Address = long_address;
            // Must come after Is_Long_Address, which picks the encoding. For example, long address
            // 1000 stores Data[5]=232 and Data[6]=0x83.
            this.Loco_Address = address;
            // Runs after every field is written, so it works from the final payload bytes.
            this.VerifyData();
        }

        public enpkgLocoControlRelease() : base(8)
        {

        }

        public enpkgLocoControlRelease(GaltalixNet_Packet packet) : base(packet)
        {

        }

        #region Property

        public bool Is_Long_Address
        {
            get
            {
                return (this.Data[6] & 0x80) > 0;
            }
            set
            {
                if (value == true) this.Data[6] |= 0x80;
                else this.Data[6] &= 0x7F;
            }
        }

        public UInt16 Loco_Address
        {
            get
            {
                // Worked example: Data[6]=0x83 and Data[5]=232 give 3*256+232 = 1000.
                if (this.Is_Long_Address == true) return Convert.ToUInt16((this.Data[6] & 0x7F) * 256 + this.Data[5]);  //1024长地址
                return Convert.ToUInt16(this.Data[5]);          //128短地址机车
            }

            set
            {
                if (this.Is_Long_Address == false)
                {
                    // Short addresses keep only the low byte, so 300 is stored as 44.
                    this.Data[5] = Convert.ToByte(value % 256 & 0xFF);
                    // Zeroing the whole byte also clears the long flag, which matches this short
                    // branch.
                    this.Data[6] = 0;
                }
                else
                {
                    this.Data[5] = Convert.ToByte(value % 256);
                    // The flag bit is ORed back in, so it survives the overwrite of Data[6].
                    this.Data[6] = Convert.ToByte((value / 256) | 0x80);
                }
            }
        }

        #endregion
    }
}
