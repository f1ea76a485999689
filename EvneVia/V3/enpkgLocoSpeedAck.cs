/*
 * Reads the 10-byte acknowledgement of a speed command, with getters only. Its layout follows the
 * speed command: address in Data[5] and Data[6], direction and speed in Data[7], and mode in
 * Data[8].
 */
using System;

namespace EvneVia.V3
{
    public class enpkgLocoSpeedAck : GaltalixNet_Packet
    {
        public enpkgLocoSpeedAck() : base(10)
        {

        }

        /// <summary>
        /// Takes the received packet's Data after sizing at 10, rather than using the base packet
        /// constructor.
        /// </summary>
        public enpkgLocoSpeedAck(GaltalixNet_Packet packet) : base(10)
        {
            this.Data = packet.Data;
        }

        #region Property

        public bool Is_Long_Address
        {
            get
            {
                return (this.Data[6] & 0x80) > 0;
            }
        }

        public UInt16 Loco_Address
        {
            get
            {
                if (this.Is_Long_Address == true) return Convert.ToUInt16((this.Data[6] & 0x7F) * 256 + this.Data[5]);  //1024长地址
                return Convert.ToUInt16(this.Data[5]);          //128短地址机车
            }
        }

        /// <summary>
        /// 方向
        /// </summary>
        public _DXDCNET_LOCO_DIRECTION Loco_Direction
        {
            get
            {
                // Bit 7 set reads as forward and clear as reverse, the same mapping the speed
                // command uses.
                return ((this.Data[7] & 0x80) > 0 ? _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F : _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_R);
            }
        }

        /// <summary>
        /// 速度
        /// </summary>
        public byte Loco_Speed
        {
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
            get
            {
                // Masks to the low 3 bits, so a mode byte of 0x0A reads as 2.
                return (_DXDCNET_SPEED_MODE)(this.Data[8] & 7);
            }
        }

        #endregion

    }
}
