/*
 * Opens the TCP client settings on this event, but only when the current registrator is a
 * connected TcpClientRegistrator acting as a watcher; in any other state it returns without doing
 * anything.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using Brideno;
using Brideno.Registration;
using Brideno.Registrators;
using Brideno.Controls.Registration;

using Brideno.Plugins;

namespace Registration3
{
	public partial class Main_Form : Form, IMainRegWindow
	{
		#region Events
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void ConnectTcpClient(object sender, EventArgs e)
		{
			if (!(Registrator.Current is Brideno.Registrators.TcpClientRegistrator))
				return;

			if (!Registrator.Current.Connected)
				return;

			// The type check above ensures this cast does not yield null.
			TcpClientRegistrator registrator = Registrator.Current as TcpClientRegistrator;
			if (!registrator.IsWatcher)
				return;

			AskTcpClientSettings(registrator);
		}
		#endregion
	}
}
