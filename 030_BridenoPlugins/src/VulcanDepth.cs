/*
 * Supplies one side panel control shared by every instance through a static field. It creates the
 * control on first request and again after it has been disposed. Both data callbacks pass the raw
 * packet on to the control, and packets that arrive before the panel exists or after it is
 * disposed are dropped.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Brideno.WinForms;

namespace Brideno.Plugins
{
	public class VulcanDepth : BasePlugin
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object GetSidePanelControl()
		{
			if (vdC == null || vdC.IsDisposed)
			{
				VulcanDepthControl vulcanDepthControl = new VulcanDepthControl();
				vulcanDepthControl.Tag = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(36220);
				vdC = vulcanDepthControl;
			}
			return vdC;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegDataReceived(RegData raw)
		{
			if (vdC != null && !vdC.IsDisposed)
			{
				vdC.UpdateData(raw);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			if (vdC != null && !vdC.IsDisposed)
			{
				vdC.UpdateData(raw);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public VulcanDepth()
		{
			jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
		}

		/// <summary>
		/// Static, so all VulcanDepth instances feed the same control.
		/// </summary>
		private static VulcanDepthControl vdC;
	}
}
