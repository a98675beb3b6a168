/*
 * Plugin that reports oscilloscope support and opens one AMK2000O_SC_Form, held in a static field
 * shared by all instances.
 */
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
	public class AMK2000SK_OSC : BasePlugin
	{
		public override bool HasOSC
		{
			get
			{
				return true;
			}
		}

		public override void StartOSC()
		{
			base.StartOSC();
			// A closed form is disposed, so a new one is built only when none exists or the old
			// one was disposed.
			if (AMK2000SK_OSC.oscForm == null || AMK2000SK_OSC.oscForm.IsDisposed)
			{
				AMK2000SK_OSC.oscForm = new AMK2000O_SC_Form();
			}
			if (!AMK2000SK_OSC.oscForm.Visible)
			{
				AMK2000SK_OSC.oscForm.Show();
			}
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			base.ChannelsCalculated(data, raw);
		}

		public AMK2000SK_OSC()
		{
		}

		private static AMK2000O_SC_Form oscForm;
	}
}
