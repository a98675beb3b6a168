/*
 * Opens an oscilloscope form on StartOSC and passes each calculated channel set to it while the
 * form stays open; the form sits in a static field, so all instances share one window and starting
 * again closes the previous one.
 */
using Brideno;

namespace Brideno.Plugins
{
    public class AMK2000SK_OSC : BasePlugin
    {
        static AMK2000O_SC_Form amk2000SK_OSCForm;

        public override bool HasOSC
        {
            get 
            {
                return true;
            }
        }

        public override void StartOSC()
        {
            if (amk2000SK_OSCForm != null)
                amk2000SK_OSCForm.Close();
            amk2000SK_OSCForm = new AMK2000O_SC_Form();
            amk2000SK_OSCForm.Show();
            base.StartOSC();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (amk2000SK_OSCForm == null || amk2000SK_OSCForm.IsDisposed)
                return;
            amk2000SK_OSCForm.SetData(data);
        }
    }
}
