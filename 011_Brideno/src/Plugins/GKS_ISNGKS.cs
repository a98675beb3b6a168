/*
 * Plugin state for a BasePlugin subclass: configuration and control objects, packet and record
 * counters, a GKS43Writer, registering and writing flags, and two byte-array packet lists.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class GKS_ISNGKS : BasePlugin
	{
		private GKS_ISNGKS_Config config;

		private GKS_ISNGKS_Control control;

		private int packetCount;

		private bool isRegistering;

		private int recordIndex;

		private GKS43Writer writer;

		private bool isWriting;

		private List<byte[]> receivedPackets;

		private List<byte[]> pendingPackets;

		/// <summary>
		/// Returns null for any param.
		/// </summary>
		public override object GetControl(object param)
		{
			return null;
		}

		public override void RegDataReceived(RegData raw)
		{
		}

		public override void StartRegistring()
		{
		}

		/// <summary>
		/// Reads as null and discards any assigned value.
		/// </summary>
		private string RecordName
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public override void StartRecord()
		{
		}

		public override void StopRecord()
		{
		}

		public GKS_ISNGKS()
		{
		}
	}
}
