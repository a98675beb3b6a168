/*
 * A Windows Forms user control whose plugin constructor chains to the parameterless one before
 * storing the XCO reference. Dispose releases the components container only when disposing and it
 * exists, then calls the base.
 */
using System.Windows.Forms;


namespace Brideno.Plugins
{
    public class XCOControl : UserControl
    {
        private XCO xco = null;
        private int XCO_Count = 0;
        private System.ComponentModel.IContainer components = null;
        private KeyValueControl keyValueControl;


        public XCOControl()
        {
            InitializeComponent();
        }
        public XCOControl(XCO plugin) :this()
        {
            xco = plugin;
        }

        void InitializeComponent()
        {
           
        }

        public void OnData(RegData rd)
        {
         
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
