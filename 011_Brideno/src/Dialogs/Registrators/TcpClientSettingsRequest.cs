/*
 * Sends a client name as one length-prefixed string with WriteTo; ReadFrom reads that string back
 * into a new request.
 */
using System.IO;
using System.Net.Sockets;

namespace Brideno.Dialogs.Registrators
{
	public class TcpClientSettingsRequest
	{
		public string ClientName { get; set; }

		internal void WriteTo(NetworkStream stream)
		{
			new BinaryWriter(stream).Write(ClientName);
		}

		/// <summary>
		/// The argument must be a Stream, or the cast throws.
		/// </summary>
		internal static TcpClientSettingsRequest ReadFrom(object stream)
		{
			TcpClientSettingsRequest tcpClientSettingsRequest = new TcpClientSettingsRequest();
			tcpClientSettingsRequest.ClientName = new BinaryReader((Stream)stream).ReadString();
			return tcpClientSettingsRequest;
		}
	}
}
