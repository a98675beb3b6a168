using System.Threading.Tasks;
using Brideno;
using Brideno.Plugins;
using Xunit;

namespace Tests
{
    /// <summary>
    /// PluginUIService loads a UI assembly by name and hands a plug-in the panel of the provider
    /// registered for the plug-in's interface. Plugins.UI.WPF's own providers build WPF controls,
    /// which Mono cannot load (no PresentationFramework): its type list fails there, so the
    /// registration rule is run here on a provider of this assembly.
    /// </summary>
    public class PluginUIServiceTests
    {
        public class KronosPanelProvider : PlugunUIProvider
        {
            public KronosPanelProvider()
            {
                SidePanelInterface = typeof(IKronosPluginControl);
                CustomUIActions.Add("Echo");
            }

            public override object CreateSidePanel(string name = "", object prm = null) => new KronosPanel { Name = name };

            public override Task<object> PerformCustomAction(string actionName, object prm) => Task.FromResult<object>("echo " + prm);
        }

        public class KronosPanel : IKronosPluginControl
        {
            public string Name;
        }

        [Fact]
        public async Task RegistersTheAssemblysProvidersAndHandsOutThePanelForAPluginInterface()
        {
            var service = new PluginUIService();
            service.RegisterPluginsUI("Tests");

            var panel = service.CreateSidePanel<IKronosPluginControl>("left") as KronosPanel;
            Assert.NotNull(panel);
            Assert.Equal("left", panel.Name);
            Assert.Null(service.CreateSidePanel<IGKS_BGOControl>());
            Assert.Equal("echo 5", await service.PerformCustomAction("Echo", 5));
            Assert.Null(await service.PerformCustomAction("NoSuchAction", 5));
        }
    }
}
