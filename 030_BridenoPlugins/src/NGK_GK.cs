/*
 * Hosts the NGK/SGK panel plugin. StartRegistring loads the settings from an XML file under the
 * user device settings path, or uses defaults when that file is absent, and then sends the NGK
 * energy to the device. GetControl builds the panel on the current settings with the SGK part
 * hidden and wires it to the registrator's counter updates.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Brideno;


namespace Brideno.Plugins
{
    public class NGK_GK : BasePlugin
    {
        
        
        private NGK_SGK_Config config;

        
        
        
        private NgkSgkControl ngkSgkControl;

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetControl(object param)
        {
            // The panel gets whatever config is current at this moment; before StartRegistring
            // runs, that is the default instance made by the constructor.
            ngkSgkControl = new NgkSgkControl(config);
            ngkSgkControl.HideSgk();
            if (Registrator.Current != null)
            {
                // When no registrator is current, the subscription is skipped and the panel
                // receives no counter updates.
                Registrator.Current.CounterChanged += ngkSgkControl.OnCounter;
            }
            return ngkSgkControl;
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            base.StartRegistring();
            if (File.Exists(FileName))
            {
                config = (PluginConfig.FromFile(FileName, typeof(NGK_SGK_Config)) as NGK_SGK_Config);
            }
            else
            {
                config = new NGK_SGK_Config();
            }
            // The path is recorded on the config in both branches, including a fresh default for
            // which no file exists yet.
            config.FileName = FileName;
            // Only the NGK energy is pushed on start; the SGK energy and accumulation time are not
            // sent here.
            config.SetNgkEnergy();
        }

        
        private string FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Brideno.RegPaths.UserDeviceSettingsPath + "Settings\\NgkSgkConfigurator44.xml";
            }
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NGK_GK()
        {
            config = new NGK_SGK_Config();
        }
    }
}
