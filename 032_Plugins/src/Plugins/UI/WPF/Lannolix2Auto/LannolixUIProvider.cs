using Brideno;
using Brideno.Plugins;

namespace Plugins.UI.WPF.Lannolix2Auto
{
    public class LannolixGGKLP_UIProvider : PlugunUIProvider
    {
        public LannolixGGKLP_UIProvider()
        {
            SpectrsPanelInterface = typeof(ILannolixGGKLPControl);
        }

        /// <summary>
        /// RegPaths.IsWinForms picks the desktop-form control or the WPF one; both must implement
        /// ILannolixGGKLPControl.
        /// </summary>
        public override object CreateSpectrsPanel()
        {
            if (RegPaths.IsWinForms)
            {
                return new LannolixGGKLPControl();
            }
            else
            {
                return new LannolixGGKLPControlWpf();
            }
        }
    }
}


namespace Plugins.UI.WPF.Lannolix2Auto
{
    public class Lannolix2Auto_UIProvider : PlugunUIProvider
    {
        public Lannolix2Auto_UIProvider()
        {
            MainWindowInterface = typeof(ILannolix2AutoForm);
            AcousticPanelInterface = typeof(Brideno.Plugins.Lannolix2Auto.ILannolixAkGainControl);
        }

        /// <summary>
        /// Returns the form or the window depending on RegPaths.IsWinForms; either must satisfy
        /// ILannolix2AutoForm.
        /// </summary>
        public override object CreateMainWindow()
        {
            if (RegPaths.IsWinForms)
            {
                return new Brideno.Plugins.Lannolix2AutoForm();
            }
            else
            {
                return new Lannolix2AutoWindow();
            }
        }

        /// <summary>
        /// Each mode has its own acoustic gain control, both behind ILannolixAkGainControl.
        /// </summary>
        public override object CreateAcousticPanel()
        {
            if (RegPaths.IsWinForms)
            {
                return new Brideno.Plugins.Lannolix2Auto.LannolixAkGainControl();
            }
            else
            {
                return new LannolixAkGainControlWpf();
            }
        }
    }
}
