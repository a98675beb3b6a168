using System;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;

namespace Registration3
{
	/// <summary>
	/// Main window chat management. We have to be able to open the Server's chat forms and a connection from the client
	/// </summary>
	public partial class Main_Form : Form, IMainRegWindow
	{
		#region Events
		/// <summary>
		/// Prefers the client-side chat when this instance is a connected TCP client; otherwise
		/// falls back to the server chat, which only opens when a client is connected.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OpenChatClick(object a, EventArgs b)
		{
			if (Registrator.Current is TcpClientRegistrator && IsRegistratorConnected(Registrator.Current))
				(Registrator.Current as TcpClientRegistrator).OpenChatForm();
			else if (IsClientConnected)
				OpenServerChatForm();
		}
		#endregion
	}
}
