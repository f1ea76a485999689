/*
 * Compact indicator for one port chosen by SetAddress. While loaded, it listens to the shared
 * connection and keeps loco-block packets whose computed port number equals Key. On the UI
 * dispatcher it colours the rectangle and shows the detected and acknowledged loco addresses, or
 * "na" when they are zero.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using EvneVia.V3;

namespace PellaVel.Controls {
	/// <summary>
	/// SmallIndicatorControl.xaml 的交互逻辑
	/// </summary>
	public partial class SmallIndicatorControl : UserControl {

		/// <summary>
		/// Port number to match; it is 0 until SetAddress is called.
		/// </summary>
		private int Key = 0;

		public SmallIndicatorControl()
		{
			InitializeComponent();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			GaltalixConnection.Conn_u.EventRecievePacket += Conn_Recieve_Packet;
		}

		public bool is_engross {
			set {
				if (value) {
					rectangle1.Fill = Brushes.DarkRed;
				} else {
					rectangle1.Fill = Brushes.DarkGreen;
				}
			}
		}

		public void SetAddress(int key)
		{
			Key = key;
			// Shown zero-padded to three digits, so 7 becomes "007".
			textBlock1.Text = key.ToString("000");
		}

		private void Conn_Recieve_Packet(object sender, DaltaTia.DaltaTiaPacketEventArgs e)
		{
			if (e.Packet.Command_Type == _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_BLOCK) {
				enpkgLocoBlock packet = new enpkgLocoBlock(e.Packet);

				// Filtering before the dispatcher hop means packets for other ports are never
				// queued.
				if (((packet.Device_Address - 1) * 16 + packet.Port_Index + 1) == Key) {
					Dispatcher.BeginInvoke(new StatusChangeTDelegate(Recieve_Packet), packet);
				}
			}
		}

		/// <summary>
		/// Recieve_Packet 的委托
		/// </summary>
		private delegate void StatusChangeTDelegate(enpkgLocoBlock packet);

		private void Recieve_Packet(enpkgLocoBlock packet)
		{
			// Rechecked because SetAddress may change Key between posting and running.
			if (((packet.Device_Address - 1) * 16 + packet.Port_Index + 1) == Key) {
				is_engross = packet.Is_Engross;

				// Applied after is_engross so that a short overrides the occupancy colour with
				// black.
				if (packet.Is_Short) rectangle1.Fill = Brushes.Black;

				if (packet.Loco_Address > 0) {
					textBlock2.Text = packet.Loco_Address.ToString();
				} else {
					textBlock2.Text = "na";
				}

				if (packet.Loco_Ack_Address > 0) {
					textBlock3.Text = packet.Loco_Ack_Address.ToString();
				} else {
					textBlock3.Text = "na";
				}
			}
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribing here pairs with the subscription made in UserControl_Loaded.
			GaltalixConnection.Conn_u.EventRecievePacket -= Conn_Recieve_Packet;
		}
	}
}
