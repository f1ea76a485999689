/*
 * Builds or reads a 7-byte programming acknowledgement from the special device type, with a 2-bit
 * ack mode in Data[5]. The constructor leaves Device_Address unset.
 */
namespace EvneVia.V2
{
    public class enpkgProgrammerAck : GaltalixNet_Packet
    {
        public enpkgProgrammerAck(_DXDCNET_PROGRAMMER_ACK_MODE mode)
            :
            base(7)//begin at 5, 7 end
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_SPECIAL;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_PROGRAMMER_ACK;
            Programmer_Ack_Mode = mode;
            VerifyData();
        }

        public enpkgProgrammerAck()
            :
            base(7)//begin at 5, 7 end
        { }

        public _DXDCNET_PROGRAMMER_ACK_MODE Programmer_Ack_Mode
        {
            get { return (_DXDCNET_PROGRAMMER_ACK_MODE)(byte)(Data[5] & 0x03); }
            // Stores the whole byte, but the getter reads only bits 0–1.
            set { Data[5] = (byte)value; }
        }
    }
}
