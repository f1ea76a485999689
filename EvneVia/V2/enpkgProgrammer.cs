/*
 * Builds a throttle's 9-byte programming command. Data[5] packs a 3-bit mode in bits 5–7, plus
 * either a 3-bit page register or bit position in bits 2–4, or the two high bits of a 10-bit
 * register in bits 0–1. Data[6] holds the register's low byte. Data[7] holds the data byte, or, in
 * direct bit mode, a bit-mode flag in bit 1 and the bit value in bit 0. Because the register
 * layout depends on the mode, both constructors set Programmer_Mode first.
 */
namespace EvneVia.V2
{
    public class enpkgProgrammer : GaltalixNet_Packet
    {
        public enpkgProgrammer(byte address, _DXDCNET_PROGRAMMER_MODE programmer_mode, int programmer_register, byte programmer_data)
            :
        base(9)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PROGRAMMER;
            Programmer_Mode = programmer_mode;
            Programmer_Register = programmer_register;
            Programmer_Data = programmer_data;
            VerifyData();
        }


        public enpkgProgrammer(byte address, _DXDCNET_PROGRAMMER_BIT_MODE programmer_bit_mode, int programmer_register, byte bit_position, bool bit_value)
            :
        base(9)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PROGRAMMER;
            // Bit writes always use direct bit mode, which is not one of the page modes, so the
            // register takes the 10-bit form.
            Programmer_Mode = _DXDCNET_PROGRAMMER_MODE.T_DIRECT_BIT_MODE;
            Programmer_Bit_Mode = programmer_bit_mode;
            Programmer_Register = programmer_register;
            Programmer_Bit_Position = bit_position;
            // Set after Programmer_Bit_Mode. Both setters keep the other bits of Data[7], so their
            // order is free.
            Programmer_Bit_Value = bit_value;
            VerifyData();
        }

        public enpkgProgrammer()
            :
            base(9)
        { }

        public _DXDCNET_PROGRAMMER_MODE Programmer_Mode
        {
            // Reads the top three bits, so 0xA0 gives mode 5.
            get { return (_DXDCNET_PROGRAMMER_MODE)(byte)((Data[5] & 0xE0) >> 5); }
            // Keeps bits 0–4. Mode numbers above 7 lose their high bits in the byte cast.
            set { Data[5] = (byte)((byte)value << 5 | Data[5] & 0x1F); }
        }

        public int Programmer_Register
        {
            get
            {
                // Page modes read bits 2–4 of Data[5], the same bits as Programmer_Bit_Position.
                // Every other mode reads a 10-bit register.
                if (Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_CHECK_MODE |
                        Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_WRITE_MODE)
                    return (Data[5] & 0x1C) >> 2;
                else
                    return (Data[5] & 0x03) * 256 + Data[6];
            }
            set
            {
                // Page modes store 0–7 in bits 2–4, and the 0xE3 mask keeps the mode bits and bits
                // 0–1. Other modes split a 10-bit value.
                if (Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_CHECK_MODE |
                        Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_WRITE_MODE)
                    Data[5] = (byte)(((byte)value & 0x07) << 2 | Data[5] & 0xE3);
                else
                {
                    // Example: 300 (0x12C) puts 1 in bits 0–1 of Data[5] and 0x2C in Data[6].
                    // Anything above 1023 loses its high bits.
                    Data[5] = (byte)((byte)(value / 256) & 0x03 | Data[5] & 0xFC);
                    Data[6] = (byte)(value % 256);
                }
            }
        }

        public int Programmer_Bit_Position
        {
            get { return (Data[5] & 0x1C) >> 2; }
            // Positions range from 0 to 7; larger values keep only their low three bits.
            set { Data[5] = (byte)(((byte)value & 0x07) << 2 | Data[5] & 0xE3); }
        }

        public byte Programmer_Data
        {
            get { return Data[7]; }
            // Writes the whole byte, so it also overwrites the bit-mode and bit-value fields used
            // in direct bit mode.
            set { Data[7] = value; }
        }

        //only for Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_DIRECT_BIT_MODE;
        public _DXDCNET_PROGRAMMER_BIT_MODE Programmer_Bit_Mode
        {
            get { return (_DXDCNET_PROGRAMMER_BIT_MODE)(byte)((Data[7] & 0x02) >> 1); }
            // Uses bit 1 of Data[7]; the 0xFD mask keeps the other bits.
            set { Data[7] = (byte)((byte)value << 1 | Data[7] & 0xFD); }
        }

        public bool Programmer_Bit_Value
        {
            get { return (Data[7] & 0x01) > 0; }
            set
            {
                if (value)
                    Data[7] = (byte)(Data[7] | 0x01);
                else
                    Data[7] = (byte)(Data[7] & ~(0x01));
            }
        }
    }
}
