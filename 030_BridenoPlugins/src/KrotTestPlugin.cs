/*
 * Forwards each received RegData to one shared KrotTestForm, showing that form when registering
 * starts and hiding it when registering stops, each after the base handling runs.
 */
using Brideno;

namespace Brideno.Plugins
{
    public class KrotTestPlugin : BasePlugin
    {
        /// <summary>
        /// Static, so every instance of this plugin feeds, shows and hides the same form.
        /// </summary>
        private static KrotTestForm form = new KrotTestForm();

        public override void RegDataReceived(RegData raw)
        {
            form.ProcessData(raw);
        }

        public override void StartRegistring()
        {
            base.StartRegistring();
            form.Show();
        }

        public override void StopRegistring()
        {
            base.StopRegistring();
            form.Hide();
        }

        public KrotTestPlugin()
        {
        }
    }
}
