/*
 * Builds a throttle programmer packet that carries a decoder MAC. The constructor sets the device
 * and command fields, then the operation, then the MAC, and calls VerifyData last.
 */
namespace EvneVia.V3
{
    public class enpkgProgrammerMac : GaltalixNet_Packet
    {
        public enpkgProgrammerMac(byte address, uint mac)
            : base(11)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;

            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PROGRAMMER;
            Programmer_Type = _DXDCNET_PROGRAMMER_OP.T_DECODER_MAC;
            MAC = mac;

            VerifyData();

        }

        public _DXDCNET_PROGRAMMER_OP Programmer_Type
        {
            set
            {
                // Mask 0xE3 keeps bits 0-1 and 5-7, and the op goes into bits 2-4, so
                // T_DECODER_MAC (3) becomes 0x0C.
                Data[5] = (byte)(Data[5] & 0xE3 | ((byte)value & 0x7) << 2);
            }
        }


        public uint MAC
        {
            get
            {
                return Data[6] * 0x1000000u + Data[7] * 0x10000u + Data[8] * 0x100u + Data[9];
            }
            set
            {
                // Big-endian split, so 0x01020304 gives Data[6] through Data[9] = 1, 2, 3, 4.
                Data[6] = (byte)(value / 0x1000000);
                Data[7] = (byte)((value % 0x1000000) / 0x10000);
                Data[8] = (byte)((value % 0x10000) / 0x100);
                Data[9] = (byte)(value % 0x100);
            }
        }

    }
}
