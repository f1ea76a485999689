/*
 * Builds and decodes programmer packets by packing bit fields into Data[5] through Data[9].
 * Data[5] holds the mode in bits 5-7, the op (or page-mode register, or bit position) in bits 2-4,
 * and the register MSBs in bits 0-1. Data[6] is the register low byte, Data[7] the data byte, and
 * Data[8..9] the POM address. Set the mode before the register, because the register's layout
 * depends on the mode.
 */
namespace EvneVia.V3
{
    public class enpkgProgrammerMain : GaltalixNet_Packet
    {
        public enpkgProgrammerMain(byte address, _DXDCNET_PROGRAMMER_OP op, _DXDCNET_PROGRAMMER_MODE programmer_mode, int pom_address,
            int programmer_register, byte programmer_data)
            : base(11)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;

            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PROGRAMMER;

            //Main opcodes:

            if ((op == _DXDCNET_PROGRAMMER_OP.T_MAIN_TRACK_LOCO) || (op == _DXDCNET_PROGRAMMER_OP.T_MAIN_TRACK_ACCESSORY))
            {
                Programmer_Mode = programmer_mode;
                Programmer_Op = op;
                Programmer_pom_address = pom_address;
                Programmer_Data = programmer_data;
            }

            // This comes after the mode is set, because the setter reads Programmer_Mode to choose
            // between the 3-bit page layout and the 10-bit layout.
            Programmer_Register = programmer_register;

            VerifyData();

        }
        public enpkgProgrammerMain() : base(11) { }
        public enpkgProgrammerMain(GaltalixNet_Packet packet) : base(packet) { }




        public _DXDCNET_PROGRAMMER_MODE Programmer_Mode
        {
            get
            {
                // Takes the top three bits, so a Data[5] of 0xA0 decodes to mode 5.
                return ((_DXDCNET_PROGRAMMER_MODE)((Data[5] & 0xE0) >> 5));
            }
            set
            {
                int temp = Data[5] & 0x1F;
                Data[5] = (byte)(temp | ((((byte)value) << 5)));
            }
        }

        public _DXDCNET_PROGRAMMER_OP Programmer_Op
        {
            get
            {
                return ((_DXDCNET_PROGRAMMER_OP)((Data[5] & 0x1C) >> 2));
            }
            set
            {
                // Clears only bits 2-4, keeping the mode and the register MSBs.
                int temp = (Data[5] & 0xE3);
                Data[5] = (byte)(temp | (((byte)value) << 2));
            }
        }



        public int Programmer_pom_address
        {
            get
            {
                // Little-endian, with Data[8] as the low byte, so 300 is stored as Data[8] = 44
                // and Data[9] = 1.
                return (Data[9] * 256) + Data[8];
            }
            set
            {
                Data[9] = (byte)((value >> 8) % 256);
                Data[8] = (byte)(value % 256);
            }
        }

        public int Programmer_Register
        {
            get
            {
                // In page check or write mode, the register shares bits 2-4 with Programmer_Op and
                // Programmer_Bit_Position, so writing one changes the others.
                if ((Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_CHECK_MODE) |
                    (Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_WRITE_MODE))
                    return ((Data[5] & 0x1C) >> 2);   //3 bit register in Page mode
                else
                    return ((Data[5] &0x3) * 256 + Data[6]);   //10 bit register in normal mode
            }
            set
            {
                if ((Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_CHECK_MODE) |
                    (Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_WRITE_MODE))
                    Data[5] = (byte)((((byte)value) & 7) << 2 | (Data[5] & 0xE3));         //3 bit register in Page mode
                else
                {
                    // Register 513 puts 2 in bits 0-1 of Data[5] and 1 in Data[6]. Bits above the
                    // tenth are dropped by the & 3.
                    Data[5] = (byte)((byte)(value / 256) & 3 | (Data[5] & 0xFC));      //first 2 bits are MSB in normal mode
                    Data[6] = (byte)(value % 256);                                  //8 LSBits are rest of the 10 bit address
                }
            }
        }

        /// <summary>
        /// Reads the same bits 2-4 as Programmer_Op, for bit-level operations.
        /// </summary>
        public int Programmer_Bit_Position
        {
            get
            {
                return ((Data[5] & 0x1C) >> 2);
            }
            set
            {
                Data[5] = (byte)((((byte)value) & 7) << 2 | (Data[5] & 0xE3));
            }
        }

        //at 0x7
        //bit 0: Bit to write/verify
        public byte Programmer_Data
        {
            get
            {
                return Data[7];
            }
            set { Data[7] = value; }
        }
        public _DXDCNET_PROGRAMMER_BIT_MODE Programmer_Bit_Mode
        {
            get
            {
                // Bit 1 of the data byte, so it overlaps Programmer_Data; bit 0 belongs to
                // Programmer_Bit_Value.
                return ((_DXDCNET_PROGRAMMER_BIT_MODE)((Data[7] & 0x2) >> 1));
            }
            set
            {
                // Mask 0xFD clears only bit 1 before the mode is written into it.
                Data[7] = (byte)((((byte)value) << 1) | (Data[7] & 0xFD));
            }
        }

        public bool Programmer_Bit_Value
        {
            get
            {
                return ((Data[7] & 1) > 0);
            }
            set
            {
                // Only bit 0 changes; the rest of the data byte stays as it was.
                if (value) Data[7] |= 0x1;
                else Data[7] &= 0xFE;
            }
        }


    }
}
