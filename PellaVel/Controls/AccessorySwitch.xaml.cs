/*
 * A WPF window that drives a block of eight two-way switch channels over a shared network
 * connection and shows their state. On load it matches the group box to the connection state and
 * subscribes to the status and packet events; on close it unsubscribes. Both event handlers pass
 * their work to the UI thread through the Dispatcher. The address typed in the text box picks the
 * block of eight channels used by the labels, the state display and every command, with global
 * channel numbers of (card_address - 1) * 8 + k.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using DaltaTia;
using EvneVia.V3;
namespace PellaVel.Controls

{
    /// <summary>
    /// AccessorySwitch.xaml 的交互逻辑
    /// </summary>
    public partial class AccessorySwitch : Window
    {
        /// <summary>
        /// Current card address, starting at 1. The packet filter, the label numbers and every
        /// command read it. It is replaced only after the text box value parses.
        /// </summary>
        private int card_address = 1;
        private delegate void CheckChange(GaltalixNet_Packet packet);
        public AccessorySwitch()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies the current connection state before subscribing, so the group box is correct
            // even if no status event follows.
            Status_Change(GaltalixConnection.Conn_u.IsConnected);
            GaltalixConnection.Conn_u.EventStatusChange += new DaltaTiaStatusEventHandler(Conn_u_EventStatusChange);             //网络状态改变
            GaltalixConnection.Conn_u.EventRecievePacket += new DaltaTiaPacketEventHandler(Conn_u_EventRecievePacket);             //数据事件接收
            if (textBox.Text != "")
            {
                try
                {
                    // If parsing fails or overflows, the catch shows the message and the previous
                    // address is kept.
                    card_address = Convert.ToInt32(textBox.Text);
                    LoadControl();
                }
                catch
                {
                    MessageBox.Show("加载错误");
                }
            }
        }
        void Conn_u_EventStatusChange(object sender)
        {
            // The connection state is read again and applied through BeginInvoke, so the group box
            // is only touched on the UI thread. The call is queued, not awaited.
            this.Dispatcher.BeginInvoke(new StatusChangeDelegate(Status_Change), GaltalixConnection.Conn_u.IsConnected);


        }
        private delegate void StatusChangeDelegate(bool value);
        void Conn_u_EventRecievePacket(object sender, DaltaTia.DaltaTiaPacketEventArgs e)         //网络有数据返回
        {
            //判断是否为状态包，且地址是否一致
            if ((e.Packet.Command_Type == _DXDCNET_COMMAND_TYPE.T_COMMAND_NETDEVICE_STATUS) && (e.Packet.Device_Type == _DXDCNET_DEVICE_TYPE.T_SWITCH_CONTROL) && (e.Packet.Device_Address == card_address))
            {
                // Only matching status packets are queued to the UI thread. CheckStatus tests
                // again there because card_address may change before the queued call runs.
                this.Dispatcher.BeginInvoke(new CheckChange(CheckStatus), e.Packet);
            }
        }
        private void Status_Change(bool value)
        {
            groupBox.IsEnabled = value;
        }
        void CheckStatus(GaltalixNet_Packet packet)
        {
            if ((packet.Command_Type == _DXDCNET_COMMAND_TYPE.T_COMMAND_NETDEVICE_STATUS) && (packet.Device_Type == _DXDCNET_DEVICE_TYPE.T_SWITCH_CONTROL) && (packet.Device_Address == card_address))
            {
                Brush brush_p = Brushes.Gray;
                Brush brush_n = Brushes.GhostWhite;
                // Bit k-1 of Data[8] holds channel k. For Data[8] = 0x05, channels 1 and 3 get a
                // gray left button and a white right button, and the other channels get the
                // reverse.
                for (int k = 1; k <= 8; k++)
                {
                    // If a button name is not found, FindName yields null and setting Background
                    // throws. A Data array shorter than nine bytes also throws. Either exception
                    // is swallowed and that channel keeps its old colours.
                    try
                    {
                        Button button_l = (Button)this.FindName("button_l" + k.ToString());
                        Button button_r = (Button)this.FindName("button_r" + k.ToString());
                        if (((packet.Data[8] >> (k - 1)) & 0x01) == 1)
                        {
                            button_l.Background = brush_p;
                            button_r.Background = brush_n;
                        }
                        else
                        {
                            button_l.Background = brush_n;
                            button_r.Background = brush_p;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        private void LoadControl()
        {
            for (int k = 1; k <= 8; k++)
            {
                System.Windows.Controls.TextBlock textBlock = (System.Windows.Controls.TextBlock)this.FindName("textBlock_s" + k.ToString("0"));
                // Labels show the block's global channel numbers, padded to three digits. Address
                // 3 gives 017 to 024.
                textBlock.Text = ((card_address - 1) * 8 + k).ToString("000");
            }

        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            if (textBox.Text != "")
            {
                try
                {
                    int address = Convert.ToInt32(textBox.Text);
                    // Zero or below would give channel numbers of zero or less. Throwing here
                    // sends it to the same message as a parse failure, and card_address is
                    // assigned only after this check.
                    if (address < 1)
                        throw new ArgumentOutOfRangeException("address");
                    card_address = address;
                    LoadControl();
                }
                catch
                {
                    MessageBox.Show("加载错误");
                }
            }
        }


        private void button_sw_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)e.Source;

            // Characters 7 and 8 of the upper-cased button name choose the action. For example,
            // "button_l3" becomes "BUTTON_L3" and gives "L3".
            switch (button.Name.ToUpper().Substring(7, 2))
            {
                case "LA":
                    // With checkAll ticked, one command with address 0 is sent instead of eight
                    // per-channel commands.
                    if (checkAll.IsChecked == true)
                        SendControl(0, true);
                    else
                        for (int k = 1; k <= 8; k++)
                            SendControl((ushort)((card_address - 1) * 8 + k), true);
                    break;
                case "RA":
                    if (checkAll.IsChecked == true)
                        SendControl(0, false);
                    else
                        for (int k = 1; k <= 8; k++)
                            SendControl((ushort)((card_address - 1) * 8 + k), false);
                    break;
                case "L1":
                case "L2":
                case "L3":
                case "L4":
                case "L5":
                case "L6":
                case "L7":
                case "L8":
                    try
                    {
                        // The digit at index 8 of the name is the channel within the block. With
                        // address 2, button_l5 sends channel 13 with true. Parse errors are
                        // swallowed.
                        SendControl((ushort)((card_address - 1) * 8 + Convert.ToInt32(button.Name.Substring(8, 1))), true);
                    }
                    catch
                    {
                    }
                    break;
                case "R1":
                case "R2":
                case "R3":
                case "R4":
                case "R5":
                case "R6":
                case "R7":
                case "R8":
                    try
                    {
                        SendControl((ushort)((card_address - 1) * 8 + Convert.ToInt32(button.Name.Substring(8, 1))), false);
                    }
                    catch
                    {
                    }
                    break;
                case "TS":
                    // Runs the sequence on its own thread so the 500 ms sleeps do not freeze the
                    // window. It reads card_address at each step, so an address change during the
                    // run shifts the later commands.
                    Thread thread = new Thread(new ThreadStart(ThreadTest));
                    thread.Start();
                    break;
                default:
                    break;
            }
        }
        private void button_yl_Click(object sender, RoutedEventArgs e)
        {
            SwitchPress switchPress = new SwitchPress();
            switchPress.Show();
        }
        /// <summary>
        /// Sets each channel of the block to the left side in turn, then to the right side, 500 ms
        /// apart. That is about eight seconds in all.
        /// </summary>
        private void ThreadTest()
        {
            for (int k = 1; k <= 8; k++)
            {
                SendControl((ushort)((card_address - 1) * 8 + k), true);
                Thread.Sleep(500);
            }
            for (int k = 1; k <= 8; k++)
            {
                SendControl((ushort)((card_address - 1) * 8 + k), false);
                Thread.Sleep(500);
            }
        }


        private void SendControl(ushort address, Boolean left)
        {
            // Builds the switch-control packet from 0x01, the channel address and the side, then
            // sends it on the shared connection.
            enpkgSwitchControl enpkg = new enpkgSwitchControl(0x01, address, left);
            GaltalixConnection.Conn_u.Send((GaltalixNet_Packet)enpkg);
        }

        private void NumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only top-row and keypad digit keys reach the text box. Every other key is marked
            // handled and dropped.
            if (((e.Key >= Key.D0) && (e.Key <= Key.D9)) || ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9)))
            {
                e.Handled = false;
                return;
            }
            e.Handled = true;
            return;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Removing a new delegate instance works because delegate equality compares target and
            // method. Without this, the shared connection would keep the closed window referenced
            // and keep calling its handlers.
            GaltalixConnection.Conn_u.EventStatusChange -= new DaltaTiaStatusEventHandler(Conn_u_EventStatusChange);             //网络状态改变
            GaltalixConnection.Conn_u.EventRecievePacket -= new DaltaTiaPacketEventHandler(Conn_u_EventRecievePacket);             //数据事件接收
        }


    }
}
