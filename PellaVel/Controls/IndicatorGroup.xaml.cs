/*
 * Fills this window's grid with 80 small indicators, added in order, numbered 1 to 80 through
 * SetAddress, and each starting with is_engross false.
 */
using System.Windows;

namespace PellaVel.Controls
{
    /// <summary>
    /// IndicatorGroup.xaml 的交互逻辑: 5 块区间探测板, 每块 16 个区段, 共 80 个
    /// </summary>
    public partial class IndicatorGroup : Window
    {
        public IndicatorGroup()
        {
            InitializeComponent();
            for (int key = 1; key <= 80; key++)
            {
                SmallIndicatorControl indicator = new SmallIndicatorControl();
                indicator.Margin = new Thickness(1);
                indicator.is_engross = false;
                indicator.SetAddress(key);
                grid.Children.Add(indicator);
            }
        }
    }
}
