/*
 * Builds and reads the 10-byte acknowledgement a command station sends for a locomotive control
 * request. It carries the locomotive address, a target device type and the throttle address. The
 * address layout matches the request packet, with bit 7 of Data[6] flagging a long address. The
 * low nibble of Data[7] is the target device type, which is read-only here. The low 7 bits of
 * Data[8] hold the throttle address.
 */
using System;

namespace EvneVia.V3
{
    public class enpkgLocoControlRequestAck : GaltalixNet_Packet
    {

        public enpkgLocoControlRequestAck(bool long_address, UInt16 address, byte throttle) : base(10)
        {
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION;
            // The sender is the command station, so its own address is fixed at 0.
            this.Device_Address = 0;

            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_REQUEST_ACK;

            // Set before Loco_Address, whose setter chooses short or long encoding from this flag.
            this.Is_Long_Address = long_address;
            this.Loco_Address = address;
            this.Throttle_Address = throttle;
            this.VerifyData();
        }

        public enpkgLocoControlRequestAck() : base(10)
        {

        }
        /// <summary>
        /// Sizes the packet at 10 and then takes packet.Data, instead of handing the packet to the
        /// base constructor as the request packets do.
        /// </summary>
        public enpkgLocoControlRequestAck(GaltalixNet_Packet packet) : base(10)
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

        public _DXDCNET_DEVICE_TYPE Target_Device
        {
            get
            {
                // Only the low nibble is the type; the upper four bits of Data[7] are ignored.
                return (_DXDCNET_DEVICE_TYPE)(this.Data[7] & 0x0F);
            }
        }

        public byte Throttle_Address
        {
            get
            {
                return Convert.ToByte((this.Data[8] & 0x7F));
            }
            set
            {
                // Keeps bit 7 of Data[8] and clears the rest before the new address is ORed in.
                // For example, Data[8]=0x85 with value 0x12 gives 0x92. An address above 127 loses
                // its bit 7.
                this.Data[8] = Convert.ToByte(this.Data[8] & 0x80);
                this.Data[8] = Convert.ToByte(this.Data[8] | (value & 0x7F));
            }
        }

        #endregion

    }
}
