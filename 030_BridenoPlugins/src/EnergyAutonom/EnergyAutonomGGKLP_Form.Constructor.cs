using System.Windows.Forms;

namespace Brideno.Plugins.EnergyAutonom
{
    public partial class EnergyAutonomGGKLP_Form : Form
    {
        /// <summary>
        /// The window of the EnergyAutonom GGK-LP plug-in: its panel and the start/stop buttons
        /// (the designer piece); no piece held the constructor that builds them.
        /// </summary>
        public EnergyAutonomGGKLP_Form()
        {
            InitializeComponent();
        }
    }
}
