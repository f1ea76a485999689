/*
 * Shows live readings from one networked device, picked by kind and address. Choosing a kind in
 * the combo box sets the type to listen for and the captions of four values, and the button sets
 * the address. The packet handler keeps only status packets for that type and address and passes
 * them to SetText on the UI thread, which fills in the values and a status line. A background loop
 * counts 100 ms ticks since the last accepted packet and zeroes the display once there are more
 * than 20. Window_Loaded subscribes to the connection events and starts that loop, and
 * Window_Closed undoes both.
 */
using EvneVia.V3;
using System;
using System.Windows;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PellaVel.Controls
{
    public partial class Status : Window
    {
        /// <summary>
        /// These delegates run SetText, SetTextZero and Status_Change through the window's
        /// Dispatcher, from the packet handler, the status handler and the check thread.
        /// </summary>
        private delegate void SetTextDelegate(enpkgDeviceFeedback value);
        private delegate void SetTextZeroDelegate();
        private delegate void StatusChangeDelegate(bool value);

        /// <summary>
        /// T_THROTTLE stands for "nothing selected". The packet handler drops every packet while
        /// this value is set, and combo index 0 sets it back.
        /// </summary>
        private _DXDCNET_DEVICE_TYPE device_type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;//设备类型
        /// <summary>
        /// A packet is displayed only when its Device_Address equals this value, which button_Click
        /// sets.
        /// </summary>
        private int device_address = 0;//设备地址

        private Thread onlineCheck = null;//检测设备上线线程
        private bool onlineCheckRun = false;//线程是否运行
        /// <summary>
        /// The packet handler resets this to 0 and the check thread increments it, so one tick
        /// means about 100 ms without an accepted packet.
        /// </summary>
        private int onlineCheckCounter = 0;//在线检测计数器

        public Status()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Applies the typed address and clears the display, so values from the previous address
        /// are not left lit. An empty box is ignored. Text that Convert.ToInt32 rejects, such as a
        /// number too large for an int, shows a message and keeps the old address.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            if(textBox.Text != "")
            {
                try
                {
                    device_address = Convert.ToInt32(textBox.Text);
                    SetTextZero();
                }
                catch { MessageBox.Show("加载错误"); }
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Unsubscribing stops packets and status changes from reaching this window. Clearing
            // the flag then ends checkThread's loop, and the 300 ms sleep is longer than one 100
            // ms tick of that loop.
            GaltalixConnection.Conn_u.EventStatusChange -= Conn_u_EventStatusChange;
            GaltalixConnection.Conn_u.EventRecievePacket -= Conn_Recieve_Packet;
            onlineCheckRun = false;
            Thread.Sleep(300);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The position of each entry is the index handled by comboBox_SelectionChanged. Adding
            // or reordering entries means changing that switch as well.
            comboBox.Items.Add("-请选择-");
            comboBox.Items.Add("1003 电源板");
            comboBox.Items.Add("2010 命令站");
            comboBox.Items.Add("2011 通信信号放大板");
            comboBox.Items.Add("2501 区间探测板");
            comboBox.Items.Add("6113 灯光控制板");
            comboBox.Items.Add("6115 道岔控制板");
            comboBox.Items.Add("6410 红外探测板");

            // Sets the grid from the current connection state before subscribing, so it is right
            // even if no status change event is raised.
            Status_Change(GaltalixConnection.Conn_u.IsConnected);

            GaltalixConnection.Conn_u.EventStatusChange += Conn_u_EventStatusChange;
            GaltalixConnection.Conn_u.EventRecievePacket += Conn_Recieve_Packet;

            // IsBackground is not set, so this is a foreground thread. It runs until Window_Closed
            // clears onlineCheckRun.
            onlineCheck = new Thread(new ThreadStart(checkThread));
            onlineCheckRun = true;
            onlineCheck.Start();
        }

        /// <summary>
        /// After more than 20 ticks, which is about 2 seconds, SetTextZero is invoked. The counter
        /// is then set to 21 and incremented to 22, so it stays over the limit. The display is
        /// zeroed again on every later tick until a packet resets the counter to 0, and the int
        /// never grows without bound.
        /// </summary>
        private void checkThread()
        {
            while(onlineCheckRun)
            {
                if(onlineCheckCounter > 20)
                {
                    // Invoke waits until the UI thread has run SetTextZero, because the text
                    // blocks can only be changed on that thread.
                    Dispatcher.Invoke(new SetTextZeroDelegate(SetTextZero));
                    onlineCheckCounter = 21;
                }
                onlineCheckCounter ++;
                Thread.Sleep(100);
            }
        }


        /// <summary>
        /// Each index sets the device type and the four captions. Indexes 0 and 4 use "--"
        /// captions, and for index 4 SetText fills only the status line. An index outside 0 to 7,
        /// such as -1, leaves the type unchanged, but SetTextZero still clears the values.
        /// </summary>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch(comboBox.SelectedIndex)
            {
                case 0:
                    device_type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
                    text_B1.Text = "--";
                    text_B2.Text = "--";
                    text_B3.Text = "--";
                    text_B4.Text = "--";
                    txt_status.Text = "";
                    break;
                case 1:
                    device_type = _DXDCNET_DEVICE_TYPE.T_SPECIAL;
                    text_B1.Text = "12V电压";
                    text_B2.Text = "12V电流";
                    text_B3.Text = "24V电压";
                    text_B4.Text = "24V电流";
                    txt_status.Text = "";
                    break;
                case 2:
                    device_type = _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION;
                    text_B1.Text = "DXDCNET电压";
                    text_B2.Text = "DXDCNET电流";
                    text_B3.Text = "TRACK电压";
                    text_B4.Text = "TRACK电流";
                    txt_status.Text = "";
                    break;
                case 3:
                    device_type = _DXDCNET_DEVICE_TYPE.T_BOOSTER;
                    text_B1.Text = "设置电压";
                    text_B2.Text = "轨道电压";
                    text_B3.Text = "电流";
                    text_B4.Text = "温度";
                    txt_status.Text = "";
                    break;
                case 4:
                    device_type = _DXDCNET_DEVICE_TYPE.T_FEEDBACK;
                    text_B1.Text = "--";
                    text_B2.Text = "--";
                    text_B3.Text = "--";
                    text_B4.Text = "--";
                    txt_status.Text = "";
                    break;
                case 5:
                    device_type = _DXDCNET_DEVICE_TYPE.T_SINGAL_CONTROL;
                    text_B1.Text = "设置电压";
                    text_B2.Text = "输出电压";
                    text_B3.Text = "电流";
                    text_B4.Text = "--";
                    txt_status.Text = "";
                    break;
                case 6:
                    device_type = _DXDCNET_DEVICE_TYPE.T_SWITCH_CONTROL;
                    text_B1.Text = "设置电压";
                    text_B2.Text = "输出电压";
                    text_B3.Text = "电流";
                    text_B4.Text = "--";
                    txt_status.Text = "";
                    break;
                case 7:
                    device_type = _DXDCNET_DEVICE_TYPE.T_IR_SEND;
                    text_B1.Text = "设置电压";
                    text_B2.Text = "输出电压";
                    text_B3.Text = "电流";
                    text_B4.Text = "--";
                    txt_status.Text = "";
                    break;
            }
            SetTextZero();
        }

        /// <summary>
        /// A packet is accepted only when a kind is selected, its command is
        /// T_COMMAND_NETDEVICE_STATUS, and both its type and its address match the selection.
        /// enpkgDeviceFeedback is built only after these checks pass.
        /// </summary>
        private void Conn_Recieve_Packet(object sender, DaltaTia.DaltaTiaPacketEventArgs e)
        {
            if(device_type != _DXDCNET_DEVICE_TYPE.T_THROTTLE && e.Packet.Command_Type == _DXDCNET_COMMAND_TYPE.T_COMMAND_NETDEVICE_STATUS && e.Packet.Device_Type == device_type && e.Packet.Device_Address == device_address)
            {
                enpkgDeviceFeedback status = new enpkgDeviceFeedback(e.Packet);
                try
                {
                    // Resetting the counter keeps the check thread from zeroing the values. Invoke
                    // then runs SetText on the UI thread, and any exception it throws is only
                    // written to the console.
                    onlineCheckCounter = 0;
                    this.Dispatcher.Invoke(new SetTextDelegate(SetText), status);
                }
                catch (Exception err)
                {
                    Console.WriteLine(err.Message);
                }
            }
        }

        /// <summary>
        /// Reads IsConnected again rather than taking a value from the event. It posts the result
        /// with BeginInvoke, so the raising thread does not wait for the UI.
        /// </summary>
        private void Conn_u_EventStatusChange(object sender)
        {
            this.Dispatcher.BeginInvoke(new StatusChangeDelegate(Status_Change), GaltalixConnection.Conn_u.IsConnected);
        }

        /// <summary>
        /// Enables or disables the element named Grid to match the connection state.
        /// </summary>
        private void Status_Change(bool value)
        {
            Grid.IsEnabled = value;
        }

        /// <summary>
        /// Grey values with the text 00.00 mark "no current data". SetText turns the values back to
        /// Lime.
        /// </summary>
        private void SetTextZero()
        {
            text_V1.Foreground = Brushes.LightGray;
            text_V2.Foreground = Brushes.LightGray;
            text_V3.Foreground = Brushes.LightGray;
            text_V4.Foreground = Brushes.LightGray;
            
            text_V1.Text = "00.00";
            text_V2.Text = "00.00";
            text_V3.Text = "00.00";
            text_V4.Text = "00.00";
        }

        /// <summary>
        /// The "00.00" format pads to at least two integer digits and rounds to two decimals. For
        /// example, 5 becomes 05.00 and 123.456 becomes 123.46. For T_FEEDBACK only the status line
        /// is written, so the value texts stay as they were but turn Lime. Each SetStatus call
        /// picks its overload by the static type of the field passed.
        /// </summary>
        private void SetText(enpkgDeviceFeedback value)
        {
            text_V1.Foreground = Brushes.Lime;
            text_V2.Foreground = Brushes.Lime;
            text_V3.Foreground = Brushes.Lime;
            text_V4.Foreground = Brushes.Lime;

            switch(value.Device_Type)
            {
                case _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION:
                    text_V1.Text = value.DXDCNET_V.ToString("00.00");
                    text_V2.Text = value.DXDCNET_A.ToString("00.00");
                    text_V3.Text = value.TRACK_V.ToString("00.00");
                    text_V4.Text = value.TRACK_A.ToString("00.00");
                    // These kinds pass a literal 0, so the status line shows "0".
                    SetStatus((uint)0);
                    break;

                case _DXDCNET_DEVICE_TYPE.T_SPECIAL:
                    text_V1.Text = value.DCC1003V12.ToString("00.00");
                    text_V2.Text = value.DCC1003A12.ToString("00.00");
                    text_V3.Text = value.DCC1003V24.ToString("00.00");
                    text_V4.Text = value.DCC1003A24.ToString("00.00");
                    SetStatus((uint)0);
                    break;

                case _DXDCNET_DEVICE_TYPE.T_POWER_COMMUNICATION:
                    text_V1.Text = value.DCC1003V12.ToString("00.00");
                    text_V2.Text = value.DCC1003A12.ToString("00.00");
                    text_V3.Text = value.DCC1003V24.ToString("00.00");
                    text_V4.Text = value.DCC1003A24.ToString("00.00");
                    SetStatus((uint)0);
                    break;

                case _DXDCNET_DEVICE_TYPE.T_SINGAL_CONTROL:
                    text_V1.Text = value.SIGNAL_SET_V.ToString("00.00");
                    text_V2.Text = value.SIGNAL_OUT_V.ToString("00.00");
                    text_V3.Text = value.SIGNAL_OUT_A.ToString("00.00");
                    text_V4.Text = "00.00";
                    SetStatus(value.SINGAL_STATUS);
                    break;

                case _DXDCNET_DEVICE_TYPE.T_SWITCH_CONTROL:
                    text_V1.Text = value.SWITCH_SET_V.ToString("00.00");
                    text_V2.Text = value.SWITCH_OUT_V.ToString("00.00");
                    text_V3.Text = value.SWITCH_OUT_A.ToString("00.00");
                    // For example, SWITCH_STATUS 5 is shown as "0x05". In binary it is 101, padded
                    // to 00000101, and the status becomes RRRRRLRL: one letter per bit, highest
                    // bit first, with L for 1 and R for 0. PadLeft never truncates, so wider
                    // values give longer strings.
                    text_V4.Text = "0x"+value.SWITCH_STATUS.ToString("X2");
                    SetStatus(Convert.ToString(value.SWITCH_STATUS, 2).PadLeft(8, '0').Replace("1","L").Replace("0","R"));
                    break;

                case _DXDCNET_DEVICE_TYPE.T_BOOSTER:
                    text_V1.Text = value.BOOSTER_SET_V.ToString("00.00");
                    text_V2.Text = value.BOOSTER_OUT_V.ToString("00.00");
                    text_V3.Text = value.BOOSTER_OUT_A.ToString("00.00");
                    text_V4.Text = value.BOOSTER_TEMP.ToString("00.00");

                    string str_status = "";

                    str_status += "电源" + (value.BOOSTER_ON == _DXDCNET_BOOSTER_POWER.ON ? " ON" : " OFF");
                    if (value.BOOSTER_ON == _DXDCNET_BOOSTER_POWER.ON)
                    {
                        str_status += " 模式" + (value.BOOSTER_MODE == _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC ? " DCC" : " DC");
                        if (value.BOOSTER_MODE == _DXDCNET_BOOSTER_OUTPUT_MODE.V_DC)
                            str_status += (value.BOOSTER_DC_DIR == _DXDCNET_BOOSTER_DC_DIRECTION.POSITIVE ? " 正向" : " 反向");
                    }

                    if (value.BOOSTER_V_ALARM) str_status += "　输入电压报警";
                    if (value.BOOSTER_T_ALARM) str_status += "　温度报警";
                    if (value.BOOSTER_A_ALARM) str_status += "　电流过载报警";

                    SetStatus(str_status);
                    break;

                case _DXDCNET_DEVICE_TYPE.T_FEEDBACK:
                    SetStatus(value.BLOCK_STATUS);
                    break;

                case _DXDCNET_DEVICE_TYPE.T_IR_SEND:
                    text_V1.Text = value.IR_SET_V.ToString("00.00");
                    text_V2.Text = value.IR_OUT_V.ToString("00.00");
                    text_V3.Text = value.IR_OUT_A.ToString("00.00");
                    text_V4.Text = "00.00";
                    SetStatus(value.IR_STATUS);
                    break;
            }
        }

        private void SetStatus(bool vl)
        {
        }

        private void SetStatus(byte vl)
        {
        }

        /// <summary>
        /// Shows the value in binary with no leading zeros, so 6 becomes "110" and 0 becomes "0".
        /// </summary>
        private void SetStatus(ushort vl)
        {
            txt_status.Text = Convert.ToString(vl, 2);
        }

        private void SetStatus(uint vl)
        {
            txt_status.Text = Convert.ToString(vl, 2);
        }

        /// <summary>
        /// Text containing 报警 turns the status line red. Any other string sets it back to black.
        /// The numeric overloads do not change the colour.
        /// </summary>
        private void SetStatus(string vl)
        {
            if (vl.IndexOf("报警") >= 0) txt_status.Foreground = Brushes.Red;
            else txt_status.Foreground = Brushes.Black;
            txt_status.Text = vl;
        }

        /// <summary>
        /// Lets through only the top-row and keypad digit keys. Every other key, including
        /// Backspace, Delete and the arrows, is marked handled and so blocked.
        /// </summary>
        private void NumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key >= Key.D0 && e.Key <= Key.D9)
                || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                e.Handled = false;
            else
                e.Handled = true;
        }
    }
}
