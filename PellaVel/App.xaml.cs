/*
 * Starts the program by creating the main window and showing it when the application starts up.
 */
using System.Windows;

namespace PellaVel
{
    /// <summary>
    /// App.xaml 的交互逻辑: 程序入口, 打开主窗口
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            MainWindow window = new MainWindow();
            window.Show();
        }
    }
}
