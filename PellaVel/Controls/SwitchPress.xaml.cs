/*
 * A window that sends switch-control packets to addresses chosen with checkboxes. A click on the
 * left or right button reads the delay and records the direction. SendAllControl then rebuilds the
 * port mask and the card list from the checkboxes and starts ThreadTest on a new thread. That
 * thread reads ports, card, isLeft and delay without a lock, and the IsAlive checks stop the UI
 * from rewriting them while a run is in progress.
 */
using IxdaFen;
using EvneVia.V3;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading;

namespace PellaVel.Controls
{
    /// <summary>
    /// SwitchPress.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchPress : Window
    {
        private Thread t;
        private byte ports = 0;
        private List<int> card = new List<int>();
        private bool isLeft = true;
        private int delay = 0;

        public SwitchPress()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            t = new Thread(ThreadTest);
        }

        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            // Ignores the click while a run is still going, or when the delay text is not an
            // integer. The parsed value is the pause in milliseconds after each port step.
            if (t.IsAlive || !int.TryParse(txtDelay.Text, out delay)) return;
            isLeft = true;
            SendAllControl();
        }

        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            if (t.IsAlive || !int.TryParse(txtDelay.Text, out delay)) return;
            isLeft = false;
            SendAllControl();
        }

        private void SendAllControl()
        {
            card.Clear();

            // Each bit is set or cleared explicitly, so the mask left from an earlier run never
            // carries over. P1 maps to bit 0 and P8 to bit 7.
            if (ckP1.IsChecked == true) ports |= 0x01; else ports &= 0xfe;
            if (ckP2.IsChecked == true) ports |= 0x02; else ports &= 0xfd;
            if (ckP3.IsChecked == true) ports |= 0x04; else ports &= 0xfb;
            if (ckP4.IsChecked == true) ports |= 0x08; else ports &= 0xf7;
            if (ckP5.IsChecked == true) ports |= 0x10; else ports &= 0xef;
            if (ckP6.IsChecked == true) ports |= 0x20; else ports &= 0xdf;
            if (ckP7.IsChecked == true) ports |= 0x40; else ports &= 0xbf;
            if (ckP8.IsChecked == true) ports |= 0x80; else ports &= 0x7f;

            // Card checkboxes are looked up by name, S01 to S40. A name that is not registered
            // returns null and is skipped.
            for (int i = 1; i <= 40; i++)
            {
                var item = grid.FindName("S" + i.ToString("00"));
                if (item != null)
                {
                    var ck = (CheckBox)item;
                    if (ck.IsChecked == true) card.Add(i);
                }
            }

            // A Thread that has finished cannot be started again, so each run creates a fresh one.
            if(!t.IsAlive)
            {
                t = new Thread(ThreadTest);
                t.Start();
            }
            else Console.WriteLine("thread running");
        }

        private void ThreadTest()
        {
            for (int i = 0; i < card.Count; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    // Each card owns eight consecutive addresses starting at 1. For example, card
                    // 3 with bit 2 checked gives (3-1)*8+1+2 = 19. The sleep runs for every bit,
                    // checked or not, so each card takes 8 × delay ms.
                    if ((ports & (0x01 << j)) == (0x01 << j)) SendControl((ushort)(((card[i] - 1) * 8) + 1 + j), isLeft);
                    Thread.Sleep(delay);
                }
            }
        }

        private void SendControl(ushort address, bool left)
        {
            enpkgSwitchControl pkg = new enpkgSwitchControl(1, address, left);
            GaltalixConnection.Conn_u.Send(pkg);
        }
    }
}
