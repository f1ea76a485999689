/*
 * Holds three packets for decoder programming: the 9-byte enpkgProgrammer command, the 7-byte
 * enpkgProgrammerAck and the 11-byte enpkgProgrammerValue reply. The programmer packets pack a
 * 3-bit mode into bits 7-5 of Data[5]. The rest of Data[5], together with Data[6], holds either a
 * 3-bit page register or a 10-bit register, depending on the mode. In bit mode, bits 4-2 of
 * Data[5] also hold a 3-bit bit position. Because the register getter and setter branch on
 * Programmer_Mode, the mode must be written first. Data[7] holds either a whole data byte or, in
 * bit mode, a bit-mode flag and a bit value.
 */
using System;

namespace EvneVia.V3
{
    public class enpkgProgrammer : GaltalixNet_Packet
    {
        public enpkgProgrammer(byte address, _DXDCNET_PROGRAMMER_MODE programmer_mode, Int32 programmer_register, byte programmer_data) : base(9)
        {
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = address;

            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PROGRAMMER;

            // Set first, because Programmer_Register reads this mode to choose between the page
            // and 10-bit layouts.
            this.Programmer_Mode = programmer_mode;
            this.Programmer_Register = programmer_register;
            this.Programmer_Data = programmer_data;
            this.VerifyData();
        }

        /// <summary>
        /// This variant fixes the mode to T_DIRECT_BIT_MODE, so the register takes the 10-bit
        /// layout. That leaves bits 4-2 of Data[5] free for the bit position.
        /// </summary>
        public enpkgProgrammer(byte address, _DXDCNET_PROGRAMMER_BIT_MODE programmer_bit_mode, Int32 programmer_register, byte bit_position, bool bit_value) : base(9)
        {
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            this.Device_Address = address;

            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PROGRAMMER;

            this.Programmer_Mode = _DXDCNET_PROGRAMMER_MODE.T_DIRECT_BIT_MODE;
            // Bit mode and bit value share Data[7] as bits 1 and 0, so no separate data byte is
            // written.
            this.Programmer_Bit_Mode = programmer_bit_mode;
            this.Programmer_Register = programmer_register;
            this.Programmer_Bit_Position = bit_position;
            this.Programmer_Bit_Value = bit_value;
            this.VerifyData();
        }

        public enpkgProgrammer() : base(9)
        {

        }

        public enpkgProgrammer(GaltalixNet_Packet packet) : base(packet)
        {

        }

        #region Property

        public _DXDCNET_PROGRAMMER_MODE Programmer_Mode
        {
            get
            {
                return (_DXDCNET_PROGRAMMER_MODE)((Data[5] & 0xE0) >> 5);
            }
            set
            {
                // The mode occupies bits 7-5. Values 0-7 fit, and higher bits are lost in the byte
                // cast. For example, mode 5 with Data[5]=0x12 gives 0xB2.
                Data[5] = (byte)(((byte)value << 5) | (Data[5] & 0x1F));
            }
        }

        public Int32 Programmer_Register
        {
            get
            {
                // Page modes keep a 3-bit register in bits 4-2. Every other mode uses bits 1-0 of
                // Data[5] above Data[6], giving 0-1023; for example, Data[5]=0x01 and Data[6]=44
                // read as 300.
                if (Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_CHECK_MODE | Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_WRITE_MODE)
                    return (Data[5] & 0x1C) >> 2;
                else
                    return ((Data[5] & 0x03) * 256) + (Data[6]);
            }
            set
            {
                if (Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_CHECK_MODE | Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_WRITE_MODE)
                    Data[5] = (byte)(((byte)value & 0x07) << 2 | Data[5] & 0xE3);
                else
                {
                    // Only bits 1-0 of value/256 are kept. Register 1100 is 4*256+76, so it is
                    // stored and read back as 76.
                    Data[5] = (byte)((byte)(value / 256) & 0x03 | (Data[5] & 0xFC));
                    Data[6] = (byte)(value % 256);
                }
            }
        }

        public Int32 Programmer_Bit_Position
        {
            get
            {
                // Shares bits 4-2 with the page register, so in page modes the two properties read
                // the same bits.
                return ((Data[5] & 0x1C) >> 2);
            }
            set
            {
                Data[5] = (byte)(((byte)value & 0x07) << 2 | Data[5] & 0xE3);
            }
        }

        public byte Programmer_Data
        {
            get
            {
                return Data[7];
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
                // In bit mode, bit 1 of Data[7] is the bit-mode flag and bit 0 the bit value.
                // Programmer_Data reads the same byte whole.
                return (_DXDCNET_PROGRAMMER_BIT_MODE)((Data[7] & 0x02) >> 1);
            }
            set
            {
                Data[7] = (byte)(((byte)value << 1) | (Data[7] & 0xFD));
            }
        }

        public bool Programmer_Bit_Value
        {
            get
            {
                return (Data[7] & 0x01) > 0;
            }
            set
            {
                if (value == true) Data[7] |= 0x01;
                else Data[7] &= 0xFE;
            }
        }

        #endregion
    }

    /// <summary>
    /// Acknowledgement from a T_SPECIAL sender, carrying a result code in Data[5]; no device
    /// address is set.
    /// </summary>
    public class enpkgProgrammerAck : GaltalixNet_Packet
    {
        public enpkgProgrammerAck(_DXDCNET_PROGRAMMER_ACK_MODE mode) : base(7)
        {
            this.Device_Type = _DXDCNET_DEVICE_TYPE.T_SPECIAL;
            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PROGRAMMER_ACK;

            this.Programmer_Ack_Mode = mode;
            this.VerifyData();
        }
        public enpkgProgrammerAck() : base(7)
        {

        }
        public enpkgProgrammerAck(GaltalixNet_Packet packet) : base(packet)
        {

        }

        #region Property

        public _DXDCNET_PROGRAMMER_ACK_MODE Programmer_Ack_Mode
        {
            get
            {
                return (_DXDCNET_PROGRAMMER_ACK_MODE)(Data[5] & 0x07);
            }
            set
            {
                // Writes the whole byte, while the getter keeps only the low 3 bits, so only
                // values 0-7 read back unchanged.
                Data[5] =(byte)(value);

            }
        }
        #endregion
    }

    /// <summary>
    /// Reply packet with the programmer fields in the same positions, plus the responding device
    /// type in Data[8] and its ID in Data[9]. It has only an empty constructor and one that wraps a
    /// received packet.
    /// </summary>
    public class enpkgProgrammerValue : GaltalixNet_Packet
    {

        public enpkgProgrammerValue() : base(11)
        {

        }
        public enpkgProgrammerValue(GaltalixNet_Packet packet) : base(packet)
        {

        }

        #region Property

        public _DXDCNET_PROGRAMMER_MODE Programmer_Mode
        {
            get
            {
                return (_DXDCNET_PROGRAMMER_MODE)((Data[5] & 0xE0) >> 5);
            }
            set
            {
                Data[5] = (byte)(((byte)value << 5) | (Data[5] & 0x1F));
            }
        }

        public Int32 Programmer_Register
        {
            get
            {
                if (Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_CHECK_MODE | Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_WRITE_MODE)
                    return (Data[5] & 0x1C) >> 2;
                else
                    return ((Data[5] & 0x03) * 256) + (Data[6]);
            }
            set
            {
                if (Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_CHECK_MODE | Programmer_Mode == _DXDCNET_PROGRAMMER_MODE.T_PAGE_WRITE_MODE)
                    Data[5] = (byte)(((int)value & 0x07) << 2 | Data[5] & 0xE3);
                else
                {
                    Data[5] = (byte)((byte)(value / 256) & 0x03 | (Data[5] & 0xFC));
                    Data[6] = (byte)(value % 256);
                }
            }
        }

        public Int32 Programmer_Bit_Position
        {
            get
            {
                return ((Data[5] & 0x1C) >> 2);
            }
            set
            {
                Data[5] = (byte)(((byte)value & 0x07) << 2 | Data[5] & 0xE3);
            }
        }

        public byte Programmer_Data
        {
            get
            {
                return Data[7];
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
                return (_DXDCNET_PROGRAMMER_BIT_MODE)((Data[7] & 0x02) >> 1);
            }
            set
            {
                Data[7] = (byte)(((byte)value << 1) | (Data[7] & 0xFD));
            }
        }

        public bool Programmer_Bit_Value
        {
            get
            {
                return (Data[7] & 0x01) > 0;
            }
            set
            {
                if (value == true) Data[7] |= 0x01;
                else Data[7] &= 0xFE;
            }
        }

        public _DXDCNET_DEVICE_TYPE Programmer_Device
        {
            get
            {
                // The whole byte is taken as the device type, unlike the 0x0F masks used for
                // target types in the request packets.
                return (_DXDCNET_DEVICE_TYPE)(this.Data[8]);
            }
            set
            {
                this.Data[8] = (byte)value;
            }
        }

        public byte Programmer_Device_ID
        {
            get
            {
                return this.Data[9];
            }
            set
            {
                this.Data[9] = value;
            }
        }

        #endregion

    }
}
