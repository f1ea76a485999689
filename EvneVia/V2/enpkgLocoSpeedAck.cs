/*
 * Read-only view of a 10-byte speed acknowledgement, with the same address, direction and speed
 * layout as the speed command.
 */
using System;

namespace EvneVia.V2
{
    public class enpkgLocoSpeedAck : GaltalixNet_Packet
    {
        public enpkgLocoSpeedAck()
            :
            base(10)
        { }

        public enpkgLocoSpeedAck(GaltalixNet_Packet packet)
            :
            base(10)
        {
            // Fields are read from the received packet's Data, assigned after base(10).
            Data = packet.Data;
        }

        public bool Is_Long_Address
        {
            get { return (Data[6] & 0x80) > 0; }
        }

        public UInt16 Loco_Address
        {
            get
            {
                if (Is_Long_Address)
                    return Convert.ToUInt16((((Data[6] & 0x7F) * 256) + Data[5]));
                else
                    return Convert.ToUInt16((Data[5]));
            }
        }

        public _DXDCNET_LOCO_DIRECTION Loco_Direction
        {
            get { return (Data[7] & 0x80) > 0 ? _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F : _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_R; }
        }

        public byte Loco_Speed
        {
            get { return (Convert.ToByte(Data[7] & 0x7F)); }
        }

        public _DXDCNET_SPEED_MODE Speed_Mode
        {
            // Only the low three bits of Data[8] count here, whereas the command packet reads the
            // whole byte.
            get { return (_DXDCNET_SPEED_MODE)(byte)(Data[8] & 0x07); }
        }
    }
}
