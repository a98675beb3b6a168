/*
 * A WinForms user control holding a group box and five ValueItemControl fields. The constructor
 * runs InitializeComponent, and callers then pass a RegData record to SetData.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Controls
{
    public class DepthCountControl : System.Windows.Forms.UserControl
    {
        private IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// The five value items are separate fields, not an array, so each one is reached by its
        /// own name.
        /// </summary>
        private ValueItemControl valueItem1;
        private ValueItemControl valueItem2;
        private ValueItemControl valueItem3;
        private ValueItemControl valueItem4;
        private ValueItemControl valueItem5;

        public DepthCountControl()
        {
            InitializeComponent();
        }

        public void SetData(RegData d)
        {
        }

        protected override void Dispose(bool disposing)
        {
        }

        private void InitializeComponent()
        {
        }
    }
}
