/*
 * Holds a 13-byte device status report whose payload means different things depending on the
 * sender's Device_Type. Signal controls give switch and short bytes in Data[5..6], and feedback
 * modules give 16-bit block and short fields. Boosters give voltage, current, temperature and
 * alarm bytes in Data[6..10], converted through Formula. Each type-gated getter returns zero when
 * Device_Type does not match, so reading the wrong group yields 0 rather than another device's
 * bytes.
 */
using System;

namespace EvneVia.V2
{
    public class enpkgNetDeviceStatus : GaltalixNet_Packet
    {
        public enpkgNetDeviceStatus(_DXDCNET_DEVICE_TYPE source_type, byte source_address, byte car_address, UInt16 car_position, byte car_charge)
            :
        base(13)
        {
            Device_Type = source_type;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_NETDEVICE_STATUS;
            VerifyData();
        }

        public enpkgNetDeviceStatus()
            :
            base(13)
        { }

        public enpkgNetDeviceStatus(GaltalixNet_Packet packet)
            :
            base(13)
        {
            // Wraps a received status packet: Data is taken from it after base(13).
            Data = packet.Data;
        }

        public byte AccessorySwitchStatus
        {
            get { return Device_Type == _DXDCNET_DEVICE_TYPE.T_SINGAL_CONTROL ? Data[5] : (byte)0; }
        }

        public byte AccessoryShortStatus
        {
            get { return Device_Type == _DXDCNET_DEVICE_TYPE.T_SINGAL_CONTROL ? Data[6] : (byte)0; }
        }

        public Int16 FeedbackBlock
        {
            get
            {
                if (Device_Type == _DXDCNET_DEVICE_TYPE.T_FEEDBACK)
                {
                    // Data[5] is the high byte, so 0x01 and 0x02 give 258. A Data[5] of 0x80 or
                    // more wraps negative in the Int16 cast.
                    return (Int16)((Data[5] << 8) + Data[6]);
                }
                return 0;
            }
        }

        public Int16 FeedbackShort
        {
            get
            {
                if (Device_Type == _DXDCNET_DEVICE_TYPE.T_FEEDBACK)
                {
                    // Uses the same high-byte-first packing, from Data[9] and Data[10].
                    return (Int16)((Data[9] << 8) + Data[10]);
                }

                return 0;
            }
        }

        public byte BoosterVoltageSet
        {
            // Unlike the other booster fields, this is not gated on Device_Type, so it returns
            // Data[5] for any sender.
            get { return Data[5]; }
        }

        public Double BoosterVoltageOut
        {
            get
            {
                if (Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                {
                    // Data[6] is passed through Formula.DataToVoltage. Data[7], Data[8] and
                    // Data[9] follow the same pattern with their own Formula helpers.
                    return Formula.DataToVoltage(Data[6]);
                }
                return 0.0;
            }
        }

        public Double BoosterVoltageIn
        {
            get
            {
                if (Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                {
                    return Formula.DataToVoltage(Data[7]);
                }
                return 0.0;
            }
        }

        public Double BoosterCurrentOut
        {
            get
            {
                if (Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                {
                    return Formula.DataToAmp(Data[8]);
                }
                return 0.0;
            }
        }

        public Double BoosterTemperature
        {
            get
            {
                if (Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                {
                    return Formula.DataToTemperature(Data[9]);
                }
                return 0.0;
            }
        }

        public byte BoosterAlarm
        {
            get
            {
                if (Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                {
                    return Data[10];
                }
                return 0;
            }
        }
    }
}
