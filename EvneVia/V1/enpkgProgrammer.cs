/*
 * Encodes the programmer command and its acknowledgement as fixed-size packets with an XOR check
 * byte last. In the 9-byte command, Data[5] packs a 3-bit mode in bits 7 to 5, a page register or
 * bit position in bits 4 to 2, and the two high bits of a 10-bit register whose low byte is
 * Data[6]; Data[7] holds a data byte or, in bit mode, a bit-mode flag and a bit value. The mode
 * must be written before the register, since the register setter reads it to choose a layout.
 */
namespace EvneVia.V1
{
    public class enpkgProgrammer : GaltalixNet_Packet
    {
        public enpkgProgrammer(byte address, _DXDCNET_PROGRAMMER_MODE programmer_mode,
            int programmer_register, byte programmer_data) : base(9)
        {
            this.Data[0] = this.Data[1] = 0xff;
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = address;
            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PROGRAMMER;
            this.Packet_Length =0x07;
            this.Programmer_Mode = programmer_mode;
            this.Programmer_Register = programmer_register;
            this.Programmer_Data = programmer_data;
            this.Data[8] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7]);

        }

        public enpkgProgrammer(byte address,
            _DXDCNET_PROGRAMMER_BIT_MODE programmer_bit_mode,
            int programmer_register, 
            byte bit_position, bool bit_value) : base(9)
        {
            this.Data[0] = this.Data[1] = 0xff;
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = address;
            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PROGRAMMER;
            this.Packet_Length = 0x07;
            this.Programmer_Mode = _DXDCNET_PROGRAMMER_MODE.T_DIRECT_BIT_MODE;
            this.Programmer_Bit_Mode = programmer_bit_mode;
            this.Programmer_Register = programmer_register;
            this.Programmer_Bit_Position = bit_position;
            this.Programmer_Bit_Value = bit_value;
            this.Data[8] = (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5] ^ Data[6] ^ Data[7]);

        }

        public enpkgProgrammer():base(9) { }

        public _DXDCNET_PROGRAMMER_MODE Programmer_Mode
        {
            get
            {
                // Top three bits of Data[5]; for example 0xA5 reads as mode 5.
                return ((_DXDCNET_PROGRAMMER_MODE)((Data[5] & 0xE0) >> 5));
            }

            set
            {
                Data[5] = (byte)(((byte)value << 5) | (Data[5] & 0X1F));
            }
        }

        public int Programmer_Register
        {
            get
            {
                
                if ((Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_CHECK_MODE) |
                    (Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_WRITE_MODE))
                {
                    // Page modes keep a 3-bit register in bits 4 to 2; 0x14 in those bits reads as
                    // register 5.
                    return((((byte)(Data[5] & 0x1C) >> 2)));
                }
                else
                    return(((Data[5] & 0x03) * 256 + Data[6]));
                
            }
            set
            {
                if ((Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_CHECK_MODE) |
                    (Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_WRITE_MODE))
                {
                    // Only the low three bits are kept, so register 9 is stored as 1; bits outside
                    // 4 to 2 are preserved.
                    Data[5] =(byte)(((byte)(value & 0x07) << 2) | (Data[5] & 0xE3));
                }
                else
                {
                    // Other modes store 10 bits: 300 puts 300 / 256 = 1 in the low two bits of
                    // Data[5] and 300 % 256 = 44 in Data[6], and the getter rebuilds 1 * 256 + 44
                    // = 300; bits above 1023 are lost.
                    Data[5] = (byte)(((byte)(value / 256) & 0x03) | (Data[5] & 0xfc));
                    Data[6] = (byte)(value % 256);
                }
            }
        }

        public int Programmer_Bit_Position
        {
            get
            {
                return ((Data[5] & 0x1C) >> 2);
            }
            set
            {
                // Uses the same bits 4 to 2 as the page register, so setting one overwrites the
                // other.
                Data[5] = (byte)(((byte)(value & 0x07) << 2 ) | (Data[5] & 0xE3));
            }
        }

        public byte Programmer_Data
        {
            get
            {
                return (Data[7]);
            }
            set
            {
                Data[7] = value;
            }
        }

        public _DXDCNET_PROGRAMMER_BIT_MODE Programmer_Bit_Mode
        {
            get
            {
                // Bit 1 of Data[7], the byte Programmer_Data returns whole, so in bit mode that
                // property reads these flags.
                return ((_DXDCNET_PROGRAMMER_BIT_MODE)((Data[7] & 0X02) >> 1));
            }

            set
            {
                Data[7] = (byte)(((byte)value << 1) | (Data[7] & 0XFD));
            }
        }

        public bool Programmer_Bit_Value
        {
            get
            {
                return ((Data[7] & 0X01) > 0);
            }

            set
            {
                if (value)
                    Data[7] |= 0X01;
                else
                    Data[7] &= 0XFE;
            }
        }
    }
    #region 编程命令应答数据包
    /// <summary>
    /// Four answer codes that fit in the two bits read back from Data[5].
    /// </summary>
    public enum _DXDCNET_PROGRAMMER_ACK_MODE : byte
    {
        T_PROGRAMMER_BUSY = 0X00,
        T_PROGRAMMER_OVERLOAD = 0X01,
        T_PROGRAMMER_NOLOC=0X02,
        T_PROGRAMMER_ACK =0X03
    }

    public class enpkgProgrammerAck : GaltalixNet_Packet
    {
        
        public enpkgProgrammerAck(_DXDCNET_PROGRAMMER_ACK_MODE mode)
            : base(7)
        {
            this.Data[0] = this.Data[1] = 0xff;
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_SPECIAL;
            this.Device_Address = 0X00;
            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PROGRAMMER_ACK;
            this.Packet_Length = 0X05;
            this.Programmer_Ack_Mode = mode;
            this.Data[6]= (byte)(Data[2] ^ Data[3] ^ Data[4] ^ Data[5]);
        }

        public enpkgProgrammerAck():base(7) { }

        public _DXDCNET_PROGRAMMER_ACK_MODE Programmer_Ack_Mode
        {
            get
            {
                return ((_DXDCNET_PROGRAMMER_ACK_MODE)(Data[5] & 0X03));
            }

            set
            {
                // Writes the whole byte, while the getter reads only the low two bits.
                Data[5] = (byte)(value);
            }
        }
    }
    #endregion
}
