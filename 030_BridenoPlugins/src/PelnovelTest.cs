/*
 * Opens a PelnovelClbForm window when registration starts, forwards calculated channel data to it,
 * and closes it through RealClose when registration stops.
 */
namespace Brideno.Plugins
{
    public class PelnovelTest : BasePlugin
    {
        private PelnovelClbForm form = new PelnovelClbForm();

        public override void StartRegistring()
        {
            base.StartRegistring();

            form = new PelnovelClbForm();
            form.Show();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Data for a disposed window, or frames without new raw data, are ignored.
            if (form != null && !form.IsDisposed)
            {
                if (!raw.HasNewData) return;
                form.AddData(data);
            }
        }

        public override void StopRegistring()
        {
            form.RealClose();
        }
    }
}
