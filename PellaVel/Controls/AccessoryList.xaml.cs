/*
 * Drives a window that switches 32 outputs on one numbered board over the shared
 * GaltalixConnection link and mirrors their reported state in check boxes. Each board owns a block
 * of 32 addresses, so output i on board card is address (card - 1) * 32 + i. User ticks become
 * control packets through CheckControl and SendControl. Status packets for the current board
 * arrive on the connection's event, are marshalled to the UI thread, and set the boxes with the
 * send handlers detached, so that an echoed state sends no command back. A worker thread can also
 * pulse a run of outputs in sequence.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Input;

namespace PellaVel.Controls
{
    /// <summary>
    /// AccessoryList.xaml 的交互逻辑
    /// </summary>
    public partial class AccessoryList : Window
    {
        /// <summary>
        /// One-based board number, checked to be at least 1 in card_load_Click; every address
        /// offset, the incoming packet filter and runlight read it.
        /// </summary>
        int card = 1;//卡地址
        /// <summary>
        /// Read from txtEnd before each run; values above 32 go on into addresses past this board's
        /// block.
        /// </summary>
        int light_end = 0;//最大灯光数量
        /// <summary>
        /// Milliseconds slept after each on and each off command in runlight.
        /// </summary>
        int light_delay = 100;//灯光变幻速度

        /// <summary>
        /// 初始化
        /// </summary>
        public AccessoryList()
        {
            InitializeComponent();
        }

        #region 控件操作
        private void OP_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox c = (CheckBox)e.Source;
            CheckControl(c);
        }

        private void OP_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox c = (CheckBox)e.Source;
            CheckControl(c);
        }

        private void CheckControl(CheckBox o)
        {
            // Group boxes fan their state out to their eight outputs, and OPALL fans out to the
            // four groups. Setting a box's IsChecked raises its Checked or Unchecked event only if
            // the value changes, so one tick can cascade into one command per changed output.
            switch (o.Name.Trim().ToUpper())
            {
                case "OPALL":
                    OPC1.IsChecked = o.IsChecked;
                    OPC2.IsChecked = o.IsChecked;
                    OPC3.IsChecked = o.IsChecked;
                    OPC4.IsChecked = o.IsChecked;
                    break;
                case "OPC1":
                    OP01.IsChecked = o.IsChecked;
                    OP02.IsChecked = o.IsChecked;
                    OP03.IsChecked = o.IsChecked;
                    OP04.IsChecked = o.IsChecked;
                    OP05.IsChecked = o.IsChecked;
                    OP06.IsChecked = o.IsChecked;
                    OP07.IsChecked = o.IsChecked;
                    OP08.IsChecked = o.IsChecked;
                    break;
                case "OPC2":
                    OP09.IsChecked = o.IsChecked;
                    OP10.IsChecked = o.IsChecked;
                    OP11.IsChecked = o.IsChecked;
                    OP12.IsChecked = o.IsChecked;
                    OP13.IsChecked = o.IsChecked;
                    OP14.IsChecked = o.IsChecked;
                    OP15.IsChecked = o.IsChecked;
                    OP16.IsChecked = o.IsChecked;
                    break;
                case "OPC3":
                    OP17.IsChecked = o.IsChecked;
                    OP18.IsChecked = o.IsChecked;
                    OP19.IsChecked = o.IsChecked;
                    OP20.IsChecked = o.IsChecked;
                    OP21.IsChecked = o.IsChecked;
                    OP22.IsChecked = o.IsChecked;
                    OP23.IsChecked = o.IsChecked;
                    OP24.IsChecked = o.IsChecked;
                    break;
                case "OPC4":
                    OP25.IsChecked = o.IsChecked;
                    OP26.IsChecked = o.IsChecked;
                    OP27.IsChecked = o.IsChecked;
                    OP28.IsChecked = o.IsChecked;
                    OP29.IsChecked = o.IsChecked;
                    OP30.IsChecked = o.IsChecked;
                    OP31.IsChecked = o.IsChecked;
                    OP32.IsChecked = o.IsChecked;
                    break;
                default:
                    // Reached for names such as "OP05". The two digits after "OP" are the output
                    // number, so with card = 3 the address is 2 * 32 + 5 = 69. A suffix that is
                    // not a number throws, and the catch drops that click without sending
                    // anything.
                    if (o.Name.Trim().Length == 4)
                    {
                        try
                        {
                            ushort address = (ushort)(((card - 1) * 32) + Convert.ToInt32(o.Name.Substring(2, 2)));
                            SendControl(address, o.IsChecked == true);
                        }
                        catch { }
                    }
                    break;
            }
        }

        void SendControl(ushort address, bool On)
        {
            EvneVia.V3.enpkgAccessoryControl packet;
            // The address is absolute, so callers must add the board offset themselves; the other
            // constructor arguments are passed unchanged on every call.
            packet = new EvneVia.V3.enpkgAccessoryControl(1, address, On, true);
            GaltalixConnection.Conn_u.Send(packet);
        }
        #endregion

        #region 用户操作
        /// <summary>
        /// 加载电路板
        /// </summary>
        private void card_load_Click(object sender, RoutedEventArgs e)
        {
            // An empty box is ignored. Text that is not a number, or is below 1, goes to the
            // catch, which shows the message and leaves the current board unchanged.
            if (card_num.Text != "")
            {
                try
                {
                    int address = Convert.ToInt32(card_num.Text);
                    if (address < 1)
                        throw new ArgumentOutOfRangeException("address");
                    card = address;
                    LoadCard(card);
                }
                catch
                {
                    MessageBox.Show("加载错误");
                }
            }
        }

        /// <summary>
        /// 数字检查
        /// </summary>
        private void NumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            //判断是否是数字   
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                // Only the top-row and numpad digit keys get through. Every other key is marked
                // handled, so it is not processed further along this route.
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
        #endregion

        #region 数字处理
        /// <summary>
        /// 加载
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // These subscriptions must be removed in Window_Closed. Otherwise the shared
            // connection keeps calling into this window after it closes.
            GaltalixConnection.Conn_u.EventStatusChange += new DaltaTia.DaltaTiaStatusEventHandler(Conn_u_EventStatusChange);
            GaltalixConnection.Conn_u.EventRecievePacket += new DaltaTia.DaltaTiaPacketEventHandler(Conn_u_EventRecievePacket);
            try
            {
                LoadCard(Convert.ToInt32(card_num.Text));
            }
            catch
            {
                MessageBox.Show("加载错误");
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            // A new delegate with the same target and method compares equal to the one added in
            // Window_Loaded, so this unsubscribes it.
            GaltalixConnection.Conn_u.EventStatusChange -= new DaltaTia.DaltaTiaStatusEventHandler(Conn_u_EventStatusChange);
            GaltalixConnection.Conn_u.EventRecievePacket -= new DaltaTia.DaltaTiaPacketEventHandler(Conn_u_EventRecievePacket);
        }

        /// <summary>
        /// 读取接受到的数据
        /// </summary>
        private void Conn_u_EventRecievePacket(object sender, DaltaTia.DaltaTiaPacketEventArgs e)
        {
            if (e.Packet.Command_Type == EvneVia.V3._DXDCNET_COMMAND_TYPE.T_COMMAND_NETDEVICE_STATUS && e.Packet.Device_Type == EvneVia.V3._DXDCNET_DEVICE_TYPE.T_SINGAL_CONTROL)
            {
                // Packets for other boards are ignored. The check itself runs on the connection's
                // calling thread, and BeginInvoke queues CheckStatus on the UI thread, which owns
                // the check boxes.
                if (e.Packet.Device_Address == card)
                {
                    this.Dispatcher.BeginInvoke(new CheckChange(CheckStatus), e.Packet);
                }
            }
        }

        /// <summary>
        /// 带参委托
        /// </summary>
        /// <param name="packet"></param>
        private delegate void CheckChange(EvneVia.V3.GaltalixNet_Packet packet);

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <param name="packet"></param>
        private void CheckStatus(EvneVia.V3.GaltalixNet_Packet packet)
        {
            // The four bytes are stored in reverse order: Data[11] holds outputs 1–8, Data[10]
            // 9–16, Data[9] 17–24 and Data[8] 25–32, with bit no - 1 in each. For example, i = 19
            // reads Data[9] with no = 3, that is bit 2.
            for (int i = 1; i <= 32; i++)
            {
                byte data = 0;
                int no = i;
                if (no > 24)
                {
                    data = packet.Data[8];
                    no -= 24;
                }
                else if (no > 16)
                {
                    data = packet.Data[9];
                    no -= 16;
                }
                else if (no > 8)
                {
                    data = packet.Data[10];
                    no -= 8;
                }
                else
                {
                    data = packet.Data[11];
                }

                var op = (CheckBox)this.FindName("OP" + i.ToString("00"));
                if (op != null)
                {
                    // A box changes only when it differs from the reported bit. The handler is
                    // removed around the assignment, so taking on the board's state does not send
                    // the same command back.
                    if ((byte)((data & 0xff) >> (no - 1)) % 2 == 1 && op.IsChecked == false)
                    {
                        op.Checked -= OP_Checked;
                        op.IsChecked = true;
                        op.Checked += OP_Checked;
                    }
                    else if ((byte)((data & 0xff) >> (no - 1)) % 2 < 1 && op.IsChecked == true)
                    {
                        op.Unchecked -= OP_Unchecked;
                        op.IsChecked = false;
                        op.Unchecked += OP_Unchecked;
                    }
                }
            }
        }



        private delegate void StatusChangeDelegate(bool value);
        /// <summary>
        /// 状态改变
        /// </summary>
        private void Conn_u_EventStatusChange(object sender)
        {
            // IsConnected is read here, on the event's thread, and the value is passed to the UI
            // thread, which applies it to the controls.
            this.Dispatcher.BeginInvoke(new StatusChangeDelegate(Status_Change), GaltalixConnection.Conn_u.IsConnected);
        }

        /// <summary>
        /// 连接状态改变
        /// </summary>
        private void Status_Change(bool value)
        {
            // While disconnected, both groups of controls are disabled.
            groupBox.IsEnabled = value;
            groupBox1.IsEnabled = value;
        }
        #endregion


        /// <summary>
        /// 加载指定地址的板子
        /// </summary>
        private void LoadCard(int address)
        {
            try
            {
                for (int i = 1; i <= 32; i++)
                {
                    var textBlock = (TextBlock)this.FindName("textBlock" + i.ToString("00"));
                    // The labels show absolute addresses with four digits. For example, board 2
                    // shows 0033 to 0064.
                    if (textBlock != null) textBlock.Text = (((address - 1) * 32) + i).ToString("0000");

                    var op = (CheckBox)this.FindName("OP" + i.ToString("00"));
                    // Switching boards clears every box that is ticked, with its handler detached,
                    // so no off commands reach either board. The new board's real state appears
                    // when its next status packet arrives.
                    if (op != null && op.IsChecked == true)
                    {
                        op.Unchecked -= OP_Unchecked;
                        op.IsChecked = false;
                        op.Unchecked += OP_Unchecked;
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// 读取输入框的地址进行打开
        /// </summary>
        private void btn_on_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This is an absolute address with no board offset. Text that is not a number, or
                // is outside 0–65535, makes Convert.ToUInt16 throw, which leads to the message.
                ushort address = Convert.ToUInt16(text_num.Text);
                SendControl(address, true);
            }
            catch
            {
                MessageBox.Show("编号错误");
            }
        }

        /// <summary>
        /// 读取输入框的地址，关闭
        /// </summary>
        private void btn_off_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ushort address = Convert.ToUInt16(text_num.Text);
                SendControl(address, false);
            }
            catch
            {
                MessageBox.Show("编号错误");
            }
        }

        /// <summary>
        /// 开启执行
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                light_end = Convert.ToInt32(txtEnd.Text);//最大灯光数量
                // Each click starts another thread, and the window stays responsive while it runs.
                Thread thread = new Thread(runlight);
                thread.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("出现错误！" + ex.Message);
            }
        }

        /// <summary>
        /// 运行灯光一
        /// </summary>
        private void runlight()
        {
            // Runs off the UI thread, so only fields and the connection are used, never controls.
            // Each output is switched on, then off, with light_delay between steps, so light_end =
            // 10 takes about 10 × 2 × 100 ms = 2 s. The card value is read again for each output,
            // so changing the board mid-run moves the rest of the run to that board.
            for (int i = 1; i <= light_end; i++)
            {
                ushort address = (ushort)(((card - 1) * 32) + i);
                SendControl(address, true);
                Thread.Sleep(light_delay);
                SendControl(address, false);
                Thread.Sleep(light_delay);
            }
        }
    }
}
