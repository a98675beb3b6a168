/*
 * An acoustic gain control whose model is created only in Init, which also makes it the
 * DataContext. SetData passes register data on to that model.
 */
using Brideno;
using Brideno.Plugins;
using Brideno.Plugins.Lannolix2Auto;

using System.Windows.Controls;

namespace Plugins.UI.WPF.Lannolix2Auto
{
    public partial class LannolixAkGainControlWpf : UserControl, ILannolixAkGainControl
    {
        LannolixAkGainControlModel Model;
        public LannolixAkGainControlWpf()
        {
            InitializeComponent();
        }

        public void Init(Lannolix2AutoStatus plugin, bool twoKuSupported)
        {
            // Each call to Init builds a fresh model and rebinds the view to it, replacing any
            // earlier one.
            Model = new LannolixAkGainControlModel();
            Model.Init(plugin, twoKuSupported);
            DataContext = Model;
        }

        public void SetData(RegData rd, RegistredData data)
        {
            // The null-conditional call drops data that arrives before Init instead of throwing.
            Model?.SetData(rd, data);
        }
    }
}
