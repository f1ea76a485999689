/*
 * Shows the 16 sections of one block-detection card. The constructor adds 16 indicators, and
 * LoadCard renumbers them for the card number typed in. LoadCard runs when the window loads and
 * again on each button click. For example, card 3 gives sections (3 − 1) × 16 + 1 = 33 through 48.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace PellaVel.Controls
{
    /// <summary>
    /// LocoIndicator.xaml 的交互逻辑: 一块区间探测板的 16 个区段
    /// </summary>
    public partial class LocoIndicator : Window
    {
        public LocoIndicator()
        {
            InitializeComponent();
            for (int n = 1; n <= 16; n++)
            {
                // LoadCard finds these by their position in grid.Children, so they must stay the
                // first 16 children, in order.
                LocoIndicatorControl indicator = new LocoIndicatorControl();
                indicator.Margin = new Thickness(2);
                indicator.is_engross = false;
                grid.Children.Add(indicator);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadCard();
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            LoadCard();
        }

        /// <summary>
        /// 加载指定地址的板子: 区段号 = (卡地址 - 1) * 16 + 端口
        /// </summary>
        private void LoadCard()
        {
            try
            {
                // Text that is not a number throws here, and the catch shows the load error
                // message instead of renumbering.
                int card = Convert.ToInt32(textBox.Text);
                for (int n = 1; n <= 16; n++)
                    ((LocoIndicatorControl)grid.Children[n - 1]).Index = (ushort)((card - 1) * 16 + n);
            }
            catch
            {
                MessageBox.Show("加载错误");
            }
        }

        private void NumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                e.Handled = false;
            else
                e.Handled = true;
        }
    }
}
