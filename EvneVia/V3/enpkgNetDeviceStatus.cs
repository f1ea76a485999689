/*
 * Reads a 13-byte device status report whose bytes Data[5] to Data[10] mean different things
 * depending on the sender's Device_Type. Signal controllers report switch and short status in
 * Data[5] and Data[6]. Feedback devices report block and short state as big-endian 16-bit words.
 * Boosters report voltages, current, temperature and an alarm byte, converted through Formula.
 * Every getter except BoosterVoltageSet checks Device_Type first and returns zero for a sender of
 * another type.
 */
using System;

namespace EvneVia.V3
{
    public class enpkgNetDeviceStatus : GaltalixNet_Packet
    {


        /// <summary>
        /// Fills only the sender type, address and command before VerifyData. No payload property
        /// here has a setter.
        /// </summary>
        public enpkgNetDeviceStatus(_DXDCNET_DEVICE_TYPE source_type, byte source_address, byte car_address, UInt16 car_position, byte car_charge) : base(13)
        {
            this.Device_Type = source_type;
            this.Device_Address = source_address;

            this.Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_NETDEVICE_STATUS;

            this.VerifyData();
        }

        public enpkgNetDeviceStatus() : base(13)
        {

        }

        public enpkgNetDeviceStatus(GaltalixNet_Packet packet) : base(13)
        {
            this.Data = packet.Data;
        }

        #region Property


        /// <summary>
        ///  表示信号机驱动状态信息
        /// </summary>
        public Byte AccessorySwitchStatus
        {
            get
            {
                // Data[5] counts only for T_SINGAL_CONTROL senders; any other type reads 0.
                return (this.Device_Type == _DXDCNET_DEVICE_TYPE.T_SINGAL_CONTROL) ? this.Data[5] : (byte)0;
            }
        }

        public Byte AccessoryShortStatus
        {
            get
            {
                return (this.Device_Type == _DXDCNET_DEVICE_TYPE.T_SINGAL_CONTROL) ? this.Data[6] : (byte)0;
            }
        }

        public Int16 FeedbackBlock
        {
            get
            {
                if (this.Device_Type == _DXDCNET_DEVICE_TYPE.T_FEEDBACK)
                {
                    // Data[5] is the high byte, so 0x01 and 0x02 give 258. Values from 0x8000 up
                    // read as a negative Int16.
                    return (Int16)((Data[5] << 8) + Data[6]);
                }
                return 0;
            }
        }

        public Int16 FeedbackShort
        {
            get
            {
                if (this.Device_Type == _DXDCNET_DEVICE_TYPE.T_FEEDBACK)
                {
                    // Same big-endian layout, taken from Data[9] and Data[10].
                    return (Int16)((Data[9] << 8) + Data[10]);
                }
                return 0;
            }
        }


        /// <summary>
        /// 电压设置
        /// </summary>
        public Byte BoosterVoltageSet
        {
            get
            {
                // Returns Data[5] for any device type, while the other booster getters return 0
                // unless the sender is a booster.
                return this.Data[5];
            }
        }

        /// <summary>
        /// 电压输出
        /// </summary>
        public Double BoosterVoltageOut
        {
            get
            {
                if (this.Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                {
                    // The raw byte's conversion is left to Formula.DataToVoltage; the input
                    // reading below goes through the same function.
                    return Formula.DataToVoltage(this.Data[6]);
                }

                return 0.0;
            }
        }

        /// <summary>
        /// 电压输入
        /// </summary>
        public Double BoosterVoltageIn
        {
            get
            {
                if (this.Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                {
                    return Formula.DataToVoltage(this.Data[7]);
                }

                return 0.0;
            }
        }

        /// <summary>
        /// 电流输出
        /// </summary>
        public Double BoosterCurrentOut
        {
            get
            {
                if (this.Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                {
                    return Formula.DataToAmp(this.Data[8]);
                }

                return 0.0;
            }
        }

        /// <summary>
        /// 温度
        /// </summary>
        public Double BoosterTemperature
        {
            get
            {
                if (this.Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                {
                    return Formula.DataToTemperature(this.Data[9]);
                }

                return 0.0;
            }
        }

        /// <summary>
        /// 告警
        /// </summary>
        public Byte BoosterAlarm
        {
            get
            {
                if (this.Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                {
                    // Returns the raw alarm byte with no conversion.
                    return this.Data[10];
                }

                return 0;
            }
        }

        #endregion
    }


}
