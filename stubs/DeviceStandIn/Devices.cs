// 网络设备的替身 (stand-in): 不是真实的 DXDCNet 设备, 只保存各设备的状态并给出它们的状态报告。
using System.Collections.Generic;
using System.Linq;
using EvneVia.V3;

namespace DeviceStandIn
{
    /// <summary>
    /// 各设备的状态: 增压器的电源和电压, 灯光控制板的 32 路输出, 道岔控制板的 8 个道岔, 区间探测板的 16 个区段
    /// </summary>
    class Devices
    {
        private Dictionary<int, enpkgBoosterPowerDCC> boosters = new Dictionary<int, enpkgBoosterPowerDCC>();
        private Dictionary<int, uint> signals = new Dictionary<int, uint>();
        private Dictionary<int, byte> switches = new Dictionary<int, byte>();
        private Dictionary<int, ushort> blocks = new Dictionary<int, ushort>();

        /// <summary>
        /// 执行收到的指令, 返回相关设备的状态报告
        /// </summary>
        public List<GaltalixNet_Packet> Answer(GaltalixNet_Packet packet)
        {
            List<GaltalixNet_Packet> reports = new List<GaltalixNet_Packet>();
            lock (this)
            {
                switch (packet.Command_Type)
                {
                    case _DXDCNET_COMMAND_TYPE.T_COMMAND_STATUS_REQUEST:
                        reports.Add(Report((_DXDCNET_DEVICE_TYPE)(packet.Data[5] & 0x0F), packet.Data[6]));
                        break;

                    case _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER:
                        enpkgBoosterPowerDCC power = new enpkgBoosterPowerDCC(packet);
                        boosters[power.Target_Address] = power;
                        reports.Add(Report(_DXDCNET_DEVICE_TYPE.T_BOOSTER, power.Target_Address));
                        break;

                    case _DXDCNET_COMMAND_TYPE.T_COMMAND_ACCESSORY_CONTROL:
                        enpkgAccessoryControl accessory = new enpkgAccessoryControl(packet);
                        if (accessory.Target_Address == 0) break;
                        int output = accessory.Target_Address - 1;          //输出 = (卡地址 - 1) * 32 + n
                        int card = output / 32 + 1;
                        uint bit = 1u << (output % 32);
                        signals[card] = accessory.Is_Open ? (Get(signals, card) | bit) : (Get(signals, card) & ~bit);
                        reports.Add(Report(_DXDCNET_DEVICE_TYPE.T_SINGAL_CONTROL, card));
                        break;

                    case _DXDCNET_COMMAND_TYPE.T_COMMAND_SWITCH_CONTROL:
                        enpkgSwitchControl turnout = new enpkgSwitchControl(packet);
                        if (turnout.Target_Address == 0)                    //全部道岔
                        {
                            foreach (int board in switches.Keys.ToList())
                            {
                                switches[board] = (byte)(turnout.Is_Left ? 0xFF : 0x00);
                                reports.Add(Report(_DXDCNET_DEVICE_TYPE.T_SWITCH_CONTROL, board));
                            }
                            break;
                        }
                        int number = turnout.Target_Address - 1;            //道岔 = (卡地址 - 1) * 8 + k
                        int switchCard = number / 8 + 1;
                        byte position = (byte)(1 << (number % 8));
                        switches[switchCard] = (byte)(turnout.Is_Left ? (Get(switches, switchCard) | position) : (Get(switches, switchCard) & ~position));
                        reports.Add(Report(_DXDCNET_DEVICE_TYPE.T_SWITCH_CONTROL, switchCard));
                        break;
                }
            }
            return reports;
        }

        /// <summary>
        /// 区段 N 的占用报告: 板 (N-1)/16+1, 端口 (N-1)%16
        /// </summary>
        public GaltalixNet_Packet Block(int section, bool engross)
        {
            lock (this)
            {
                int card = (section - 1) / 16 + 1;
                int port = (section - 1) % 16;
                ushort bit = (ushort)(1 << port);
                blocks[card] = (ushort)(engross ? (Get(blocks, card) | bit) : (Get(blocks, card) & ~bit));

                enpkgLocoBlock report = new enpkgLocoBlock((byte)card, 0, 0, 0);
                report.Data[5] = (byte)((engross ? 0x80 : 0x00) | port);
                report.VerifyData();
                return report;
            }
        }

        /// <summary>
        /// 设备的状态报告, 按 enpkgDeviceFeedback 的格式
        /// </summary>
        private GaltalixNet_Packet Report(_DXDCNET_DEVICE_TYPE type, int address)
        {
            enpkgDeviceFeedback report = new enpkgDeviceFeedback(type, (byte)address, 0, 0, 0);
            enpkgBoosterPowerDCC power;
            switch (type)
            {
                case _DXDCNET_DEVICE_TYPE.T_BOOSTER:
                    if (boosters.TryGetValue(address, out power))
                    {
                        bool on = power.POWER == _DXDCNET_BOOSTER_POWER.ON;
                        report.Data[5] = power.OutVoltage;                  //设置电压
                        report.Data[6] = on ? power.OutVoltage : (byte)0;   //轨道电压
                        report.Data[11] = (byte)((on ? 0x80 : 0x00) | (power.AUTO_REPORT == _DXDCNET_BOOSTER_AUTO_REPORT.ON ? 0x10 : 0x00));
                    }
                    break;
                case _DXDCNET_DEVICE_TYPE.T_SINGAL_CONTROL:
                    uint outputs = Get(signals, address);                   //输出 1~8 在 Data[11], 25~32 在 Data[8]
                    report.Data[8] = (byte)(outputs >> 24);
                    report.Data[9] = (byte)(outputs >> 16);
                    report.Data[10] = (byte)(outputs >> 8);
                    report.Data[11] = (byte)outputs;
                    break;
                case _DXDCNET_DEVICE_TYPE.T_SWITCH_CONTROL:
                    report.Data[8] = Get(switches, address);                //道岔 k 为 1 时在左
                    break;
                case _DXDCNET_DEVICE_TYPE.T_FEEDBACK:
                    ushort sections = Get(blocks, address);
                    report.Data[8] = (byte)(sections >> 8);
                    report.Data[9] = (byte)sections;
                    break;
            }
            report.VerifyData();
            return report;
        }

        private static T Get<T>(Dictionary<int, T> states, int address)
        {
            T value;
            states.TryGetValue(address, out value);
            return value;
        }
    }
}
