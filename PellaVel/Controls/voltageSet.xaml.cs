/*
 * A small dialog that edits the byte VOL: it shows the current value when it loads and stores the
 * typed number when confirmed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PellaVel.Controls
{
    /// <summary>
    /// voltageset.xaml 的交互逻辑
    /// </summary>
    public partial class voltageSet : Window
    {
        public byte VOL = 190;

        public voltageSet()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Convert.ToByte throws for text that is not a whole number from 0 to 255. That
                // lands in the catch and shows the error message. Success sets DialogResult so the
                // caller can read VOL.
                VOL = Convert.ToByte(textVol.Text);
                if (VOL < 0 || VOL > 255)
                {
                    MessageBox.Show("请填写正确数字");
                    return;
                }
                this.DialogResult = true;
                this.Close();
            }
            catch
            {
                MessageBox.Show("请填写正确数字");
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textVol.Text = VOL.ToString();
        }
    }
}
