/*
 * Plugin that passes each record to the base handler and then marks it as having no new data.
 */
namespace Brideno.Plugins
{
    public class TestPlugin : BasePlugin
    {

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            raw.HasNewData = false;
        }
    }
}
