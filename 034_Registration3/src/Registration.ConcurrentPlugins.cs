using Brideno;

namespace Registration3
{
    public abstract partial class Registration
    {
        /// <summary>
        /// The handler of the plug-ins that run beside the registration: the session's plug-ins,
        /// which LoadPlugins makes and Main_Form starts with StartRegistring when registering starts.
        /// </summary>
        public static ConcurrentPluginHandler HandlerCuncurentPlugin { get; } = new ConcurrentPluginHandler();

        /// <summary>
        /// Stops a plug-in that runs beside the registration (the StopRegistring that answers the
        /// StartRegistring it got when registering started).
        /// </summary>
        public static void StopPlugin(IRegPlugin plugin)
        {
            plugin.StopRegistring();
        }

        public sealed class ConcurrentPluginHandler
        {
            public IRegPlugin[] GetPlugins()
            {
                return Plugins;
            }
        }
    }
}
