/*
 * Shows the state of one track port, numbered by Index. While the control is loaded it listens to
 * the shared connection's packet event and keeps only loco-block packets, posting each one to the
 * control's Dispatcher. On the UI thread, Recieve_Packet keeps packets whose computed port number
 * equals Index. It then colours the rectangle and fills the RailCom and ack labels.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using EvneVia.V3;

namespace PellaVel.Controls
{
	/// <summary>
	/// LocoIndicatorControl.xaml 的交互逻辑
	/// </summary>
	public partial class LocoIndicatorControl : UserControl
	{
		/// <summary>
		/// Port number this control matches against; it is 0 until Index is assigned.
		/// </summary>
		ushort index = 0;
		public ushort Index {
			get {
				return index;
			}
			set {
				index = value;
				label_title.Content = "Indicator(" + value + ")";
			}
		}

		/// <summary>
		/// Write-only: it only repaints the rectangle and stores nothing, so the current state
		/// lives only in the fill.
		/// </summary>
		public bool is_engross {
			set {
				if (value) {
					rectangle_main.Fill = Brushes.DarkRed;
				} else {
					rectangle_main.Fill = Brushes.DarkGreen;
				}
			}
		}

		public LocoIndicatorControl()
		{
			InitializeComponent();
			label_title.Content = "Indicator(" + index + ")";
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			GaltalixConnection.Conn_u.EventRecievePacket += Conn_Recieve_Packet;
		}

		private void Conn_Recieve_Packet(object sender, DaltaTia.DaltaTiaPacketEventArgs e)
		{
			if (e.Packet.Command_Type == _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_BLOCK) {
				enpkgLocoBlock packet = new enpkgLocoBlock(e.Packet);
				// Every loco-block packet is posted here and filtered only after the hop, so WPF
				// elements are touched on the Dispatcher's thread.
				Dispatcher.BeginInvoke(new StatusChangeTDelegate(Recieve_Packet), packet);
			}
		}

		/// <summary>
		/// Recieve_Packet 的委托
		/// </summary>
		private delegate void StatusChangeTDelegate(enpkgLocoBlock packet);

		private void Recieve_Packet(enpkgLocoBlock packet)
		{
			// Ports are numbered 16 per device, starting at device 1; for example, device 2, port
			// 3 gives (2-1)*16+3+1 = 20.
			if (((packet.Device_Address - 1) * 16 + packet.Port_Index + 1) == index) {
				Console.WriteLine(packet.ToDataString());

				is_engross = packet.Is_Engross;

				// Runs after is_engross so that a short overrides the red or green colour with
				// black.
				if (packet.Is_Short) rectangle_main.Fill = Brushes.Black;

				if(packet.Loco_Address > 0) {
					label_railcom.Content = packet.Loco_Address.ToString();
					if (packet.Is_Direction_Flag) {
						// Optional parts are appended with dashes after the address.
						label_railcom.Content += "-" + packet.Loco_Direction;
					}
					if (packet.Is_Speed_Flag) {
						label_railcom.Content += "-" + packet.Loco_Speed;
					}
					if (packet.Loco_Temperature > 0) {
						label_railcom.Content += "-" + packet.Loco_Temperature + "℃";
					}
				} else {
					label_railcom.Content = "";
				}

				if(packet.Loco_Ack_Address > 0) {
					label_ack_railcom.Content = packet.Loco_Ack_Address.ToString();
				} else {
					label_ack_railcom.Content = "";
				}
			}
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			// Detaching stops packets from updating, and the shared connection from referencing, a
			// control that has left the tree.
			GaltalixConnection.Conn_u.EventRecievePacket -= Conn_Recieve_Packet;
		}
	}
}
