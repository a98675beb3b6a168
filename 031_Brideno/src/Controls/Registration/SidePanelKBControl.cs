/*
 * Shows channel data from a Registrator in a KBKAListControl. The checkbox picks the source: when
 * checked, data comes from DataReceived; when unchecked, from TestDataReceived.
 */
using System.Windows.Forms;

namespace Brideno.Controls.Registration
{
    public partial class SidePanelKBControl : UserControl
    {
        /// <summary>
        /// Subscribes to no events and leaves Cfg null.
        /// </summary>
        public SidePanelKBControl()
        {
            InitializeComponent();
        }

        public SidePanelKBControl(Registrator reg)
        {
            InitializeComponent();
            reg.DataReceived += OnDataReceived;
            reg.TestDataReceived += OnTestDataReceived;
            kbkaListControl1.Cfg = reg.CurrentConfig;
        }

        void OnDataReceived(object sender, DataReceiveEventArgs e)
        {
            // A hidden panel skips processed data, while the test handler below only checks for
            // disposal.
            if (this.IsDisposed || !this.Visible)
                return;
            if (AfterProc_checkBox.Checked)
            {
                kbkaListControl1.SetData(e.Data.DataB);
            }
        }

        void OnTestDataReceived(object sender, DataReceiveEventArgs e)
        {
            if (this.IsDisposed)
                return;
            if (!AfterProc_checkBox.Checked)
            {
                kbkaListControl1.SetData(e.Data.DataB);
            }
        }
    }
}
