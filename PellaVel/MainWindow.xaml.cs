/*
 * Runs the main window of a device test tool that connects through GaltalixConnection.Conn_u, logs
 * packets and sends booster power commands. Received packets are formatted by category and put on
 * a locked, capped queue. A background thread drains that queue into the list view through the
 * Dispatcher. Sent packets skip the queue and are drawn at once. The three byte counters are
 * written by the packet handlers and the drain thread and shown by ChangeDataBytes. Window_Loaded
 * must run first, because it sets up tracing, subscribes the handlers and starts the thread, and
 * Window_Closed stops the thread and ends the process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DaltaTia;
using System.Net;
using System.Diagnostics;
using PellaVel.Controls;

namespace PellaVel
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 主窗口构造函数
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }

        #region 屬性變量

        /// <summary>
        /// Mirrors the power button state and decides whether the next click sends OFF (true) or ON
        /// (false); it is set by the button itself and by booster status reports through
        /// ChangePowerStatusA.
        /// </summary>
        private bool power = false;             //電源開關狀態
        private bool traceon = false;           //記錄打開開關
        /// <summary>
        /// Selects the auto-report flag written into every booster power packet; menu parameter
        /// "90" toggles it.
        /// </summary>
        private bool autoreport = true;         //自動回報開關

        /// <summary>
        /// Master display gate: a received packet is queued only when this flag and the flag for
        /// its category are both true; trace logging does not depend on any of these flags.
        /// </summary>
        private bool showRecv = true;           //接收數據顯示開關
        private bool showRecvstatus = true;     //接收數據顯示開關  狀態類
        private bool showRecvblock = true;      //接收數據顯示開關　區段占用類
        private bool showRecvother = true;      //接收數據顯示開關　其他指令類
        private bool showSend = true;           //發送數據顯示開關
        /// <summary>
        /// Upper bound on rows kept in listViewLog; ChangeListTextBox re-reads it from txtLogLength
        /// before every insertion, so this initial value only holds until that box has parseable
        /// text.
        /// </summary>
        private int log_show_count = 100;       //日志显示数量
        /// <summary>
        /// Queue cap: the oldest entry is dropped only when Count exceeds this value, so the queue
        /// can briefly hold 1025 entries before the next enqueue trims it.
        /// </summary>
        private int log_queue_buff = 1024;      //消息缓存数量
        /// <summary>
        /// byteRecv and byteSend count the payload bytes of every packet received or sent, whether
        /// shown or not; byteShow counts only payloads the drain thread actually drew.
        /// </summary>
        private long byteRecv = 0;
        private long byteShow = 0;
        private long byteSend = 0;
        /// <summary>
        /// Booster the power button addresses: 0 makes it send one packet to each of boosters 1 to
        /// 4, and 1 to 5 addresses that single booster.
        /// </summary>
        private byte boosterID = 0x00;          //進入自動操作編號
        /// <summary>
        /// Passed as the last argument of every power packet; only the voltage dialog changes it,
        /// and only when the dialog is confirmed.
        /// </summary>
        private byte boosterVoltage = 150;      //運行時 設置的功率電壓

        /// <summary>
        /// Holds MessageInfo items, filled by Conn_Recieve_Packet and emptied by PushMessage; every
        /// access locks on this queue object.
        /// </summary>
        private Queue msgList = new Queue();    //消息隊列
        private Thread msgPush = null;           //用於從消息隊列中読取消息輸出到窗口的線程
        /// <summary>
        /// Polled once per pass by the PushMessage loop.
        /// </summary>
        private bool msgStopPush = false;     //停止線程的控制變量

        #endregion

        #region 挿件被加載的事件
        /// <summary>
        /// 挿件被加載的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The title shows the last write time of the running assembly file.
            this.Title = "设备测试程序，版本时间 : " + System.IO.File.GetLastWriteTime(this.GetType().Assembly.Location).ToString("yyyy-MM-dd HH:mm:ss");

            string curpath = System.Environment.CurrentDirectory;

            // Tracing is set up before the packet handlers are attached, so the first packet can
            // already be traced.
            TraceLog.Init(curpath, "Trace", true);                      //日志记录初始化
            TraceLog.LOGON = true;
            TraceLog.CONSOLE = false;
            TraceLog.WriteLine("Start");

            // The handlers touch the UI only through Dispatcher calls.
            GaltalixConnection.Conn_u.EventRecievePacket += Conn_Recieve_Packet;     //監聽事件捆綁
            GaltalixConnection.Conn_u.EventSendedPacket += Conn_Sended_Packet;       //監聽事件捆綁
            GaltalixConnection.Conn_u.EventStatusChange += Conn_Status_Change;       //監聽事件捆綁

            // The drain thread starts once per load and runs until msgStopPush is set in
            // Window_Closed.
            msgPush = new Thread(PushMessage);                      //從消息隊列獲取消息，給窗口線程方式
            msgPush.Start();                                        //啓動消息線程

            LoadIni();                                              //加載INI文件
        }

        private void LoadIni()
        {
            // The config file is looked up next to the executable, while the trace folder above
            // uses the current working directory; the two can differ.
            string inipath = AppDomain.CurrentDomain.BaseDirectory + "config.ini";

            INIClass myIni = new INIClass(inipath);                 //加載INI

            if (myIni.ExistINIFile())
            {
                try
                {
                    int delay = Convert.ToInt32(myIni.IniReadValue("Basic", "commanddelay"));
                }
                catch
                {

                }
            }
        }
        #endregion

        #region 消息消費者
        /// <summary>
        /// One queued log line: the direction and endpoint prefix, the formatted text, and the
        /// payload length that PushMessage adds to byteShow once the line is drawn.
        /// </summary>
        private class MessageInfo
        {
            public string Remote = "";
            public string message = "";
            public int datalength = 0;

        }

        /// <summary>
        /// 消息消費者訂閱處理
        /// </summary>
        private void PushMessage()
        {
            // Each pass dequeues at most one item while holding the lock, then releases it before
            // the UI call, so producers never wait on the Dispatcher.
            while (!msgStopPush)
            {
                MessageInfo info = null;

                lock (msgList)
                {
                    if (msgList.Count > 0)
                        info = (MessageInfo)msgList.Dequeue();
                }

                if (info != null)
                {
                    // Invoke waits for the UI thread, so lines appear in queue order; padding the
                    // prefix to 27 characters keeps the message column aligned, and true selects
                    // the received colour.
                    Dispatcher.Invoke(new ChangeListDelegate(ChangeListTextBox), info.Remote.PadRight(27, ' ') + "\t " + info.message, true);
                    byteShow += info.datalength;
                }

                // The counter label is refreshed on every pass, even when nothing was dequeued.
                Dispatcher.BeginInvoke(new ChangeByteDelegate(ChangeDataBytes), true);

                // Every pass sleeps at least one millisecond, which caps how fast queued lines can
                // be drawn.
                Thread.Sleep(1);
            }
        }

        #endregion

        #region  委託
        /// <summary>
        /// These delegates match the signatures of the UI update methods so the methods can be
        /// passed to Dispatcher.Invoke and BeginInvoke.
        /// </summary>
        private delegate void ChangeTextDelegate(string value);
        private delegate void ChangePowerStatus(bool value);
        private delegate void ChangeListDelegate(string value, bool recieve);
        private delegate void ChangeByteDelegate(bool value);
        #endregion




        #region 挿件被關閉後退出程序


        /// <summary>
        /// 挿件被關閉後退出程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Disconnect is only attempted while connected.
            if (GaltalixConnection.Conn_u.IsConnected)
            {
                GaltalixConnection.Conn_u.Disconnect();
            }

        }
        #endregion


        #region 網絡數據包處理

        /// <summary>
        /// Sent packets bypass the queue: the line is drawn synchronously in the send colour
        /// (false), and byteSend grows even when showSend is off.
        /// </summary>
        private void Conn_Sended_Packet(object sender, DaltaTiaPacketEventArgs e)
        {
            string remotemsg = ">>> : unknown";

            if (e.Remote != null)
                remotemsg = ">>> : " + e.Remote.ToString();

            if (showSend)
                Dispatcher.Invoke(new ChangeListDelegate(ChangeListTextBox), remotemsg.PadRight(27, ' ') + "\t " + e.Packet.ToDataString(), false);

            if (traceon)
                TraceLog.WriteLine(remotemsg.PadRight(27, ' ') + "\t " + e.Packet.ToDataString());

            byteSend += e.Packet.Data.Length;
        }

        /// <summary>
        /// 收到网络包后的处理
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">数据包</param>
        private void Conn_Recieve_Packet(object sender, DaltaTiaPacketEventArgs e)
        {
            // "unknown" is kept when the packet carries no remote endpoint.
            string remotemsg = "<<< : unknown";

            if (e.Remote != null)
                remotemsg = "<<< : " + e.Remote.ToString();

            string msg = "";

            // A MessageInfo is built for every packet but only enqueued when the matching display
            // flags allow it.
            MessageInfo msginfo = new MessageInfo();

            msginfo.datalength = e.Packet.Data.Length;

            // Packets split three ways by command type (loco block, device status, everything
            // else), and each branch is gated by its own display flag.
            if (e.Packet.Command_Type == EvneVia.V3._DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_BLOCK)
            {
                if (e.Packet.Device_Type == EvneVia.V3._DXDCNET_DEVICE_TYPE.T_WIRELESS)
                {
                    EvneVia.V3.enpkgLocoBlock pkg = new EvneVia.V3.enpkgLocoBlock(e.Packet);

                    // The loco number comes from Data[6] and is printed with at least two digits,
                    // so 7 shows as "07".
                    UInt16 locoid = pkg.Data[6];
                    // The tag is read little-endian from Data[8] to Data[11]: bytes 0x78, 0x56,
                    // 0x34, 0x12 give 0x12345678, printed both in hex and in decimal.
                    UInt32 locorfid = (UInt32)(pkg.Data[11] * 0x1000000 + pkg.Data[10] * 0x10000 + pkg.Data[9] * 0x100 + pkg.Data[8]);
                    msg = "RFID ---- LOCO : "
                            + locoid.ToString("00")
                            + " AT "
                            + locorfid.ToString("X")
                            + " (" + locorfid.ToString() + ") "
                            + "\t[" + e.Packet.ToString() + "]";
                }
                else if (e.Packet.Device_Type == EvneVia.V3._DXDCNET_DEVICE_TYPE.T_FEEDBACK)       //如果收到的是反馈信息，则根据地址计算出区段号
                {
                    // The low nibble of Data[5] is a channel from 0 to 15; bit 6 marks a short and
                    // bit 7 an occupancy.
                    int pos = e.Packet.Data[5] & 0x0F;     //获取通道点
                    int data = ((e.Packet.Data[6] & 0x7F) << 8) + e.Packet.Data[7];     //获取数据

                    bool isShort = (e.Packet.Data[5] & 0x40) > 0;
                    bool isOccupy = (e.Packet.Data[5] & 0x80) > 0;

                    // Each device address covers 16 one-based sections: address 3 with channel 4
                    // gives (3-1)*16+4+1 = 37, shown as "037"; a short outranks occupancy, and
                    // neither flag means released.
                    int sec = (e.Packet.Device_Address - 1) * 16 + pos + 1;   //计算区段
                    msg = sec.ToString().PadLeft(3, '0')
                        + (isShort ? " - 短路" : (isOccupy ? " - 占用" : " - 释放"))
                        + "\t[" + e.Packet.ToString() + "]";

                    if (e.Packet.Device_Address == 2)
                    {
                        // Feedback from device address 2 is also echoed to the console.
                        Console.WriteLine(msg);
                    }

                }
                else
                    msg = e.Packet.ToString();

                // Under the lock, the oldest entry is dropped once the cap is exceeded, then the
                // new line is added; the same pattern repeats in the other two branches.
                if (showRecv && showRecvblock)
                {
                    lock (msgList)
                    {
                        msginfo.Remote = remotemsg;
                        msginfo.message = msg;

                        if (msgList.Count > log_queue_buff)
                            msgList.Dequeue();

                        msgList.Enqueue(msginfo);
                    }
                }

            }
            else if (e.Packet.Command_Type == EvneVia.V3._DXDCNET_COMMAND_TYPE.T_COMMAND_NETDEVICE_STATUS)
            {
                msg = e.Packet.ToString();
                if (showRecv && showRecvstatus)
                {
                    lock (msgList)
                    {
                        msginfo.Remote = remotemsg;
                        msginfo.message = msg;

                        if (msgList.Count > log_queue_buff)
                            msgList.Dequeue();

                        msgList.Enqueue(msginfo);
                    }
                }

                // The booster power indication is applied whatever the display flags say, so the
                // power button follows the state the booster itself reports.
                EvneVia.V3.enpkgDeviceFeedback pkg = new EvneVia.V3.enpkgDeviceFeedback(e.Packet);

                if (pkg.Device_Type == EvneVia.V3._DXDCNET_DEVICE_TYPE.T_BOOSTER)
                {
                    // BeginInvoke does not wait, so this handler returns before the button colour
                    // changes.
                    Dispatcher.BeginInvoke(new ChangePowerStatus(ChangePowerStatusA), pkg.BOOSTER_ON == EvneVia.V3._DXDCNET_BOOSTER_POWER.ON);
                }

            }
            else
            {
                // Packets of any other command type are shown as their raw data string.
                msg = e.Packet.ToDataString();

                if (showRecv && showRecvother)
                {
                    lock (msgList)
                    {
                        msginfo.Remote = remotemsg;
                        msginfo.message = msg;

                        if (msgList.Count > log_queue_buff)
                            msgList.Dequeue();

                        msgList.Enqueue(msginfo);
                    }
                }
            }

            // Tracing uses the same prefix and text as the display but ignores every display flag.
            if (traceon && msg != "")
                TraceLog.WriteLine(remotemsg.PadRight(27, ' ') + "\t " + msg);

            // Every received payload is counted, including packets that were never queued.
            byteRecv += e.Packet.Data.Length;
        }
        /// <summary>
        /// 網絡包發送事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">数据包</param>
        #endregion

        #region USB-MODE模式連接狀態事件
        /// <summary>
        /// 網絡設備連接狀態事件
        /// </summary>
        /// <param name="sender"></param>
        private void Conn_Status_Change(object sender)
        {
            // A connected state shows the listening text and the byte counters; a disconnected
            // state shows the paused text and blanks the counter label.
            if (GaltalixConnection.Conn_u.IsConnected)
            {
                Label_COM.Dispatcher.BeginInvoke(new ChangeTextDelegate(ChangeStatusReport), "服务正在监听");
                Dispatcher.BeginInvoke(new ChangeByteDelegate(ChangeDataBytes), true);
            }
            else
            {
                Label_COM.Dispatcher.BeginInvoke(new ChangeTextDelegate(ChangeStatusReport), "服务暂停");
                Dispatcher.BeginInvoke(new ChangeByteDelegate(ChangeDataBytes), false);
            }
        }
        #endregion

        #region 更改電源狀態界面
        /// <summary>
        /// 更改電源狀態界面
        /// </summary>
        /// <param name="value">true on,false off</param>
        private void ChangePowerStatusA(bool value)
        {
            // Runs on the UI thread through the Dispatcher; the colour and the power flag always
            // change together.
            if (value)
            {
                Button_Power.Background = Brushes.LightGreen;
                power = true;
            }
            else
            {
                Button_Power.Background = Brushes.DarkRed;
                power = false;
            }
        }
        #endregion

        #region 更改當前本地接收緩衝區顯示

        /// <summary>
        /// 更改當前本地接收緩衝區顯示內容
        /// </summary>
        /// <param name="value"></param>
        /// <param name="recieve"></param>
        private void ChangeListTextBox(string value, bool recieve)
        {
            // The row limit is re-read before each insertion, and a value that fails to parse
            // leaves the previous limit in place.
            lock (listViewLog)
            {
                if (txtLogLength.Text != "")
                {
                    try
                    {
                        log_show_count = Int32.Parse(txtLogLength.Text);
                    }
                    catch
                    {

                    }
                }

                // Rows are removed from the bottom, which holds the oldest lines, until the count
                // is under the limit; the Count > 0 guard ends the loop on an empty list, so a
                // limit of 0 still leaves one row after the insert below.
                while (listViewLog.Items.Count >= log_show_count && listViewLog.Items.Count > 0)
                    listViewLog.Items.RemoveAt(listViewLog.Items.Count - 1);

                ListViewItem item = new ListViewItem();
                item.Content = value;
                if (recieve)
                    item.Foreground = Brushes.Brown;
                else
                    item.Foreground = Brushes.DarkBlue;

                // The newest line goes to the top.
                listViewLog.Items.Insert(0, item);
            }
        }
        #endregion

        #region 更改端口狀態信息
        /// <summary>
        /// 更改端口狀態信息
        /// </summary>
        /// <param name="value"></param>
        private void ChangeStatusReport(string value)
        {
            Label_COM.Content = value;
        }

        /// <summary>
        /// false blanks the label; true shows the received, displayed and sent totals, one per
        /// line.
        /// </summary>
        private void ChangeDataBytes(bool show)
        {
            if (!show)
                Label_Byte.Content = "";
            else
            {
                Label_Byte.Content = "接收:\t" + (FormatByteLength(byteRecv)) + "\r\n" +
                                     "显示:\t" + (FormatByteLength(byteShow)) + "\r\n" +
                                     "发送:\t" + (FormatByteLength(byteSend));
            }
        }

        /// <summary>
        /// Uses decimal units of 1000: 999 gives "999 B", 1536 gives "1.54 KB" and 2,500,000 gives
        /// "2.50 MB"; anything of 1,000,000,000 or more is shown in GB.
        /// </summary>
        private string FormatByteLength(long length)
        {
            int unit = 1000;

            if (length < unit)
                return length.ToString() + " B";
            else if (length < unit * unit)
                return ((double)length / unit).ToString("0.00") + " KB";
            else if (length < unit * unit * unit)
                return ((double)length / (unit * unit)).ToString("0.00") + " MB";
            else
                return ((double)length / (unit * unit * unit)).ToString("0.00") + " GB";
        }
        #endregion

        #region 連接/断开按钮
        /// <summary>
        /// 連接/断开按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConnect_Click(object sender, RoutedEventArgs e)
        {
            // Any parse or connect failure goes to the message box and leaves the button and port
            // box unchanged; they switch to the connected state only after Connect returns without
            // throwing.
            if (!GaltalixConnection.Conn_u.IsConnected)
            {
                try
                {
                    IPAddress server_ip = IPAddress.Parse(txtServerIp.Text.Trim());
                    int server_port = Int32.Parse(txtServerPort.Text);

                    IPEndPoint remote = new IPEndPoint(server_ip, server_port);

                    int local_port = Int32.Parse(txtLocalPort.Text);

                    GaltalixConnection.Conn_u.Connect(remote, local_port);

                    btnConnect.Content = "断开";
                    txtLocalPort.IsEnabled = false;

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Connect Exception : " + ex.Message);
                }
            }
            else
            {
                // Disconnecting also re-enables the local port box so a different port can be used
                // next time.
                GaltalixConnection.Conn_u.Disconnect();

                btnConnect.Content = "连接";
                txtLocalPort.IsEnabled = true;
            }
        }
        #endregion

        #region 電源按鈕
        /// <summary>
        /// 電源按鈕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Power_Click(object sender, RoutedEventArgs e)
        {
            // The power button needs a connection; the current power flag picks OFF or ON, and
            // boosterID picks one booster or boosters 1 to 4.
            if (!GaltalixConnection.Conn_u.IsConnected)
            {
                MessageBox.Show("服务器没有连接");
            }
            else if (power)
            {
                if (boosterID == 0x00)
                {
                    // With boosterID 0, four packets are sent for booster numbers 1, 2, 3 and 4.
                    for (byte i = 1; i <= 4; i++)
                    {
                        EvneVia.V3.enpkgBoosterPowerDCC pkg = new EvneVia.V3.enpkgBoosterPowerDCC(0x00, i, EvneVia.V3._DXDCNET_BOOSTER_POWER.OFF, autoreport ? EvneVia.V3._DXDCNET_BOOSTER_AUTO_REPORT.ON : EvneVia.V3._DXDCNET_BOOSTER_AUTO_REPORT.OFF, boosterVoltage);
                        GaltalixConnection.Conn_u.Send(pkg);

                        // The colour and flag change right away instead of waiting for a report; a
                        // later booster status report can still overwrite them through
                        // ChangePowerStatusA.
                        Button_Power.Background = Brushes.DarkRed;
                    }
                    power = false;
                }
                else
                {
                    EvneVia.V3.enpkgBoosterPowerDCC pkg = new EvneVia.V3.enpkgBoosterPowerDCC(0x00, boosterID, EvneVia.V3._DXDCNET_BOOSTER_POWER.OFF, autoreport ? EvneVia.V3._DXDCNET_BOOSTER_AUTO_REPORT.ON : EvneVia.V3._DXDCNET_BOOSTER_AUTO_REPORT.OFF, boosterVoltage);
                    GaltalixConnection.Conn_u.Send(pkg);

                    Button_Power.Background = Brushes.DarkRed;
                    power = false;
                }
            }
            else
            {
                if (boosterID == 0x00)
                {
                    for (byte i = 1; i <= 4; i++)
                    {
                        EvneVia.V3.enpkgBoosterPowerDCC pkg = new EvneVia.V3.enpkgBoosterPowerDCC(0x00, i, EvneVia.V3._DXDCNET_BOOSTER_POWER.ON, autoreport ? EvneVia.V3._DXDCNET_BOOSTER_AUTO_REPORT.ON : EvneVia.V3._DXDCNET_BOOSTER_AUTO_REPORT.OFF, boosterVoltage);
                        GaltalixConnection.Conn_u.Send(pkg);

                        Button_Power.Background = Brushes.LightGreen;
                    }

                    power = true;
                }
                else
                {
                    EvneVia.V3.enpkgBoosterPowerDCC pkg = new EvneVia.V3.enpkgBoosterPowerDCC(0x00, boosterID, EvneVia.V3._DXDCNET_BOOSTER_POWER.ON, autoreport ? EvneVia.V3._DXDCNET_BOOSTER_AUTO_REPORT.ON : EvneVia.V3._DXDCNET_BOOSTER_AUTO_REPORT.OFF, boosterVoltage);
                    GaltalixConnection.Conn_u.Send(pkg);

                    Button_Power.Background = Brushes.LightGreen;

                    power = true;
                }

            }
        }
        #endregion

        #region 菜单项
        /// <summary>
        /// 菜单项
        /// </summary>
        /// <param name="sender">菜单源</param>
        /// <param name="e">没什么用</param>
        private void MenuItemG_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mi = (MenuItem)sender;
                switch (mi.CommandParameter.ToString())
                {
                    case "0":
                        {
                            break;
                        }
                    case "1":
                        {
                            break;
                        }
                    case "2":
                        {
                            break;
                        }
                    case "3":
                        {
                            break;
                        }
                    case "4":
                        {
                            break;
                        }
                    case "5":
                        {
                            break;
                        }
                    case "99":
                        {
                            break;
                        }
                }

                // The booster label is refreshed after the menu choice.
                Label_Booster.Content = boosterID.ToString();
            }
            catch
            {

            }
        }

        /// <summary>
        /// 菜单项
        /// </summary>
        /// <param name="sender">菜单源</param>
        /// <param name="e">没什么用</param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The item's CommandParameter text selects the action: "0" to "5" choose the booster,
            // "99" opens the voltage dialog and "90" toggles auto-report; any other value only
            // refreshes the label, and any exception, such as a null parameter, is swallowed
            // without refreshing it.
            try
            {
                MenuItem mi = (MenuItem)sender;
                switch (mi.CommandParameter.ToString())
                {
                    case "0":
                        {
                            boosterID = 0;
                            break;
                        }
                    case "1":
                        {
                            boosterID = 1;
                            break;
                        }
                    case "2":
                        {
                            boosterID = 2;
                            break;
                        }
                    case "3":
                        {
                            boosterID = 3;
                            break;
                        }
                    case "4":
                        {
                            boosterID = 4;
                            break;
                        }
                    case "5":
                        {
                            boosterID = 5;
                            break;
                        }
                    case "99":
                        {
                            // The dialog is modal and centred on this window; it starts from the
                            // current voltage, and the value is copied back only when it returns
                            // true, so Cancel keeps the old voltage.
                            voltageSet vSet = new voltageSet();
                            vSet.Owner = this;
                            vSet.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                            vSet.VOL = boosterVoltage;
                            vSet.ShowDialog();

                            if (vSet.DialogResult == true)
                                boosterVoltage = vSet.VOL;

                            break;
                        }
                    case "90":
                        {
                            MenuItem m = (MenuItem)sender;
                            // After each toggle the menu header names the action that the next
                            // click will perform.
                            if (autoreport)
                            {
                                autoreport = false;
                                m.Header = "打开自动回报";
                            }
                            else
                            {
                                autoreport = true;
                                m.Header = "关闭自动回报";
                            }
                            break;
                        }
                }

                Label_Booster.Content = boosterID.ToString();
            }
            catch
            {

            }
        }
        #endregion

        #region 機車

        /// <summary>
        /// Each click opens a new modeless window, so several instances can be open at once; the
        /// same holds for the other tool buttons below.
        /// </summary>
        private void btnLoco_Click(object sender, RoutedEventArgs e)
        {
            LocoControl lc = new LocoControl();
            lc.Show();
        }
        #endregion

        #region 道岔

        private void btnAcce_Click(object sender, RoutedEventArgs e)
        {
            AccessoryList lc = new AccessoryList();
            lc.Show();
        }
        #endregion

        #region 道岔二

        private void btnSwit_Click(object sender, RoutedEventArgs e)
        {
            AccessorySwitch lc = new AccessorySwitch();
            lc.Show();
        }
        #endregion

        #region 狀態

        private void btnStau_Click(object sender, RoutedEventArgs e)
        {
            Controls.Status lc = new Controls.Status();
            lc.Show();
        }
        #endregion

        #region 區段

        private void btnBlock_Click(object sender, RoutedEventArgs e)
        {
            LocoIndicator lc = new LocoIndicator();
            lc.Show();
        }

        private void btnBlockG_Click(object sender, RoutedEventArgs e)
        {
            IndicatorGroup lc = new IndicatorGroup();
            lc.Show();
        }
        #endregion

        #region 清空記錄緩衝區
        /// <summary>
        /// 清空記錄緩衝區
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Only the visible rows are cleared; the queue and the byte counters are left as they
            // are.
            listViewLog.Items.Clear();
        }
        #endregion


        #region 記錄選擇框和顯示端口數據數量選擇框
        /// <summary>
        /// 日志选择框被选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkLog_Checked(object sender, RoutedEventArgs e)
        {
            // The clicked checkbox is found by name, and its flag is set to whether it is checked;
            // IsChecked == true treats the indeterminate (null) state as off.
            CheckBox chk = (CheckBox)e.Source;

            switch (chk.Name)
            {
                case "chkLog":
                    traceon = chkLog.IsChecked == true;
                    break;
                case "chkRecv":
                    showRecv = chkRecv.IsChecked == true;
                    break;
                case "chkSend":
                    showSend = chkSend.IsChecked == true;
                    break;
                case "chk_status":
                    showRecvstatus = chk_status.IsChecked == true;
                    break;
                case "chk_block":
                    showRecvblock = chk_block.IsChecked == true;
                    break;
                case "chk_other":
                    showRecvother = chk_other.IsChecked == true;
                    break;
            }

        }

        /// <summary>
        /// 日志选择框选中被取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkLog_Unchecked(object sender, RoutedEventArgs e)
        {

            // Same body as chkLog_Checked: both events write the box's current state, so either
            // one leaves the flag correct.
            CheckBox chk = (CheckBox)e.Source;

            switch (chk.Name)
            {
                case "chkLog":
                    traceon = chkLog.IsChecked == true;
                    break;
                case "chkRecv":
                    showRecv = chkRecv.IsChecked == true;
                    break;
                case "chkSend":
                    showSend = chkSend.IsChecked == true;
                    break;
                case "chk_status":
                    showRecvstatus = chk_status.IsChecked == true;
                    break;
                case "chk_block":
                    showRecvblock = chk_block.IsChecked == true;
                    break;
                case "chk_other":
                    showRecvother = chk_other.IsChecked == true;
                    break;
            }

        }
        #endregion

        #region 控件輸入數據範圍控制
        /// <summary>
        /// 數字房文本框键盘输入控制，只有数字可以输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only top-row and keypad digit keys are let through; every other key that reaches
            // this handler is marked handled, so it is not typed.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// IP地址文本框输入控制，只有数字和点可以输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IpTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Same as the number filter, plus the keypad decimal key and the main period key for
            // the dots in an address.
            if (((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.Key == Key.Decimal)) || e.Key == Key.OemPeriod)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
        #endregion


        private void Window_Closed(object sender, EventArgs e)
        {
            // The stop flag is set before the thread is ended, and Environment.Exit(0) then ends
            // the whole process, including any tool windows opened from this one.
            msgStopPush = true;
            msgPush.Abort();
            msgPush = null;

            Environment.Exit(0);
        }

    }
}
