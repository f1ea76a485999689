/*
 * Builds and parses the 10-byte throttle packet that sets a locomotive's speed and direction.
 * Data[7] packs direction in bit 7 and speed in bits 0-6, and Data[8] holds the speed mode as a
 * whole byte. The constructor fills the address, then direction, speed and mode, and only then
 * calls VerifyData.
 */
using System;

namespace EvneVia.V3
{
    public class enpkgLocoSpeed : GaltalixNet_Packet
    {

        public enpkgLocoSpeed(byte source_address, bool long_address, UInt16 address, _DXDCNET_LOCO_DIRECTION dir, byte speed, _DXDCNET_SPEED_MODE mode) : base(10)
        {
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = source_address;

            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_SPEED;

            this.Is_Long_Address = long_address;
            // Depends on Is_Long_Address having been set on the line before.
            this.Loco_Address = address;
            this.Loco_Direction = dir;
            // Its order with Loco_Direction does not matter, since each setter keeps the other's
            // bits of Data[7].
            this.Loco_Speed = speed;
            this.Speed_Mode = mode;
            this.VerifyData();
        }

        public enpkgLocoSpeed() : base(10)
        {

        }

        public enpkgLocoSpeed(GaltalixNet_Packet packet) : base(packet)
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
                if (this.Is_Long_Address == true) return Convert.ToUInt16((this.Data[6] & 0x7F) * 256 + this.Data[5]);  //1024长地址
                return Convert.ToUInt16(this.Data[5]);          //128短地址机车
            }

            set
            {
                if (this.Is_Long_Address == false)
                {
                    this.Data[5] = Convert.ToByte(value % 256 & 0xFF);
                    this.Data[6] = 0;
                }
                else
                {
                    this.Data[5] = Convert.ToByte(value % 256);
                    this.Data[6] = Convert.ToByte((value / 256) | 0x80);
                }
            }
        }

        /// <summary>
        /// 方向
        /// </summary>
        public _DXDCNET_LOCO_DIRECTION Loco_Direction
        {
            set
            {
                // Any nonzero direction value sets bit 7 and zero clears it. Reading maps a set
                // bit to T_LOCO_DIRECTION_F and a clear one to T_LOCO_DIRECTION_R.
                if(Convert.ToBoolean(value) == true)
                    this.Data[7] |= 0x80;
                else
                    this.Data[7] &= 0x7F;

                return; 
            }

            get
            {
                return ((this.Data[7] & 0x80) > 0  ? _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F : _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_R);
            }
        }

        /// <summary>
        /// 速度
        /// </summary>
        public byte Loco_Speed
        {
            set
            {
                // Speed keeps only 7 bits, so its range is 0-127; 200 is stored as 72. Bit 7, the
                // direction, is carried over unchanged.
                this.Data[7] = Convert.ToByte((this.Data[7] & 0x80) | (value & 0x7F));
                return;
            }

            get
            {
                return Convert.ToByte(this.Data[7] & 0x7F);
            }
        }

        /// <summary>
        /// 模式
        /// </summary>
        public _DXDCNET_SPEED_MODE Speed_Mode
        {
            set
            {
                // The mode fills the whole byte, unmasked. The acknowledgement packet reads back
                // only its low 3 bits.
                this.Data[8] = Convert.ToByte(value);
                return;
            }

            get
            {
                return (_DXDCNET_SPEED_MODE)this.Data[8];
            }
        }

        #endregion

    }
}
