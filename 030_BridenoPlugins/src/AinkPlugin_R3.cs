/*
 * Wraps an AinkPlugin instance, created by the constructor, in a plugin whose registration step
 * does nothing.
 */
namespace Brideno.Plugins
{
    public class AinkPlugin_R3 : BasePlugin
    {
        private AinkPlugin Plugin;

        public override void StartRegistring()
        {
        }

        public AinkPlugin_R3()  // конструктор
        {
            Plugin = new AinkPlugin();
        }


    }
}
