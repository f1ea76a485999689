/*
 * Sends accessory commands over the shared UDP connection in GaltalixConnection.Conn_u. Each
 * checkbox click builds a package from the textBox1 address and both checkbox states, then sends
 * it. While the window is open it listens for connection status changes and hands each one to the
 * UI thread.
 */
using DaltaTia;
using EvneVia.V3;
using EvneVia;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PellaVel.Controls
{
    /// <summary>
    /// AccessoryControl.xaml 的交互逻辑
    /// </summary>
    public partial class AccessoryControl : Window
    {
        public AccessoryControl() 
        {
            InitializeComponent();
            // Read once, when the window is built, so the checkboxes are only usable if the
            // connection was already up.
            this.checkBox1.IsEnabled = GaltalixConnection.Conn_u.IsConnected;
        }

        private void checkBox1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Convert.ToUInt16 turns "300" into 300, but text that is not a number or is
                // outside 0 to 65535, such as "70000", throws and ends in the catch, as does any
                // failure in Send.
                enpkgAccessoryControl pkg = new enpkgAccessoryControl(0, Convert.ToUInt16(this.textBox1.Text), Convert.ToBoolean(checkBox1.IsChecked), Convert.ToBoolean(checkBox2.IsChecked));

                GaltalixConnection.Conn_u.Send(pkg);
            }
            catch { MessageBox.Show("地址错误"); }
        }

        private void checkBox2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This builds the same package as checkBox1_Click, so both checkbox states are
                // sent together whichever one changed.
                enpkgAccessoryControl pkg = new enpkgAccessoryControl(0, Convert.ToUInt16(this.textBox1.Text), Convert.ToBoolean(checkBox1.IsChecked), Convert.ToBoolean(checkBox2.IsChecked));

                GaltalixConnection.Conn_u.Send(pkg);
            }
            catch { MessageBox.Show("地址错误"); }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            enpkgAccessoryControl Pkg = new enpkgAccessoryControl(0, Convert.ToUInt16(this.textBox1.Text), Convert.ToBoolean(checkBox1.IsChecked), Convert.ToBoolean(checkBox2.IsChecked));
            Console.WriteLine(Pkg.ToString());
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            enpkgAccessoryControl Pkg = new enpkgAccessoryControl(0, Convert.ToUInt16(this.textBox1.Text), Convert.ToBoolean(checkBox1.IsChecked), Convert.ToBoolean(checkBox2.IsChecked));
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Unsubscribing stops the static connection from holding this closed window and
            // calling its handler.
            GaltalixConnection.Conn_u.EventStatusChange -= new DaltaTiaStatusEventHandler(Conn_u_EventStatusChange);
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            GaltalixConnection.Conn_u.EventStatusChange += new DaltaTiaStatusEventHandler(Conn_u_EventStatusChange);
        }


        private void Conn_u_EventStatusChange(object sender)
        {
            // BeginInvoke queues Status_Change on the window's dispatcher with the connected flag
            // read now, without blocking the caller.
            this.Dispatcher.BeginInvoke(new StatusChangeDelegate(Status_Change), GaltalixConnection.Conn_u.IsConnected);
        }


        private delegate void StatusChangeDelegate(bool value);
        private void Status_Change(bool value)
        {

        }
    }
}
