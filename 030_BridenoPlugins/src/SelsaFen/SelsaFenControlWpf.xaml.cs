/*
 * A WPF user control implementing the plugin control interface; it keeps whatever data objects
 * callers assign to its three properties, and its disconnect and registration callbacks are empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace Brideno.Plugins.SelsaFen
{
    /// <summary>
    /// Interaction logic for SelsaFenControlWpf.xaml
    /// </summary>
    public partial class SelsaFenControlWpf :UserControl, Brideno.Plugins.SelsaFen.ISelsaFen_GGKLP_PluginControl 
    {


        public SelsaFenControlWpf()
        {
            // Builds the XAML-defined content; named elements are null before this runs.
            InitializeComponent();
        }

        public Brideno.RegData CurrentRegData { get; set; }

        public PrivaVio.AccelData CurrentAccelData { get; set; }

        public PrivaVio.TechDataFrame CurrentTechDataFrame { get; set; }
        public void OnDisconnected()
        {
           
        }

        public void OnStartRegistring()
        {
            
        }

        public void OnStopRegistring()
        {
            
        }
    }
}
