/*
 * Drives one locomotive over the shared GaltalixConnection.Conn_u link. Moving the speed slider or
 * clicking the direction box sends a speed packet, and clicking any of the F0–F4 boxes sends a
 * function packet, both for the address typed in. While the window is open it follows the
 * connection's status event and enables its group box only when connected. Window_Closed removes
 * the handler again. Each send parses the address afresh and shows an error box if that fails.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DaltaTia;
using EvneVia.V3;

namespace PellaVel.Controls
{
    /// <summary>
    /// LocoControl.xaml 的交互逻辑: 一台机车的速度、方向和 F0~F4 功能
    /// </summary>
    public partial class LocoControl : Window
    {
        public LocoControl()
        {
            InitializeComponent();
        }

        #region 连接状态
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies the current connection state first, so the box is right before any status
            // event arrives.
            Status_Change(GaltalixConnection.Conn_u.IsConnected);
            GaltalixConnection.Conn_u.EventStatusChange += new DaltaTiaStatusEventHandler(Conn_u_EventStatusChange);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in Window_Loaded and the connection no longer holds the closed window.
            GaltalixConnection.Conn_u.EventStatusChange -= new DaltaTiaStatusEventHandler(Conn_u_EventStatusChange);
        }

        private delegate void StatusChangeDelegate(bool value);
        private void Conn_u_EventStatusChange(object sender)
        {
            // Hands the update to the window's dispatcher because WPF controls may only be changed
            // on their own thread; IsConnected is read when the event is handled, not when the
            // update runs.
            this.Dispatcher.BeginInvoke(new StatusChangeDelegate(Status_Change), GaltalixConnection.Conn_u.IsConnected);
        }

        private void Status_Change(bool value)
        {
            groupBox.IsEnabled = value;
        }
        #endregion

        #region 用户操作
        private void sliderSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Every step of the slider sends a packet, not only the final position.
            txtSpeed.Text = ((int)sliderSpeed.Value).ToString();
            SendSpeed();
        }

        private void chkForward_Click(object sender, RoutedEventArgs e)
        {
            SendSpeed();
        }

        private void Function_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Convert.ToUInt16 throws on empty text or values above 65535; the catch turns
                // that into the address error message.
                ushort address = Convert.ToUInt16(txtAddress.Text);
                bool[] function = { F0.IsChecked == true, F1.IsChecked == true, F2.IsChecked == true, F3.IsChecked == true, F4.IsChecked == true };
                // Addresses above 127 set the long-address flag. All five boxes are sent together
                // as function group 1, so each click sends the whole F0–F4 state, not just the box
                // clicked.
                enpkgLocoFunction pkg = new enpkgLocoFunction(0x01, address > 127, address, _DXDCNET_FUNCTION_GROUP.T_FUNCTION_GROUP_1, function);
                GaltalixConnection.Conn_u.Send(pkg);
            }
            catch
            {
                MessageBox.Show("地址错误");
            }
        }

        /// <summary>
        /// 发送机车地址、方向和速度 (128 级)
        /// </summary>
        private void SendSpeed()
        {
            try
            {
                ushort address = Convert.ToUInt16(txtAddress.Text);
                _DXDCNET_LOCO_DIRECTION dir = chkForward.IsChecked == true ? _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F : _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_R;
                // The slider value is cut to a byte and sent in 128-step mode; the direction comes
                // from the check box at the moment of sending.
                enpkgLocoSpeed pkg = new enpkgLocoSpeed(0x01, address > 127, address, dir, (byte)sliderSpeed.Value, _DXDCNET_SPEED_MODE.T_SPEED_MODE_128);
                GaltalixConnection.Conn_u.Send(pkg);
            }
            catch
            {
                MessageBox.Show("地址错误");
            }
        }

        private void NumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the top-row and keypad digit keys pass through; every other key is marked
            // handled.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                e.Handled = false;
            else
                e.Handled = true;
        }
        #endregion
    }
}
