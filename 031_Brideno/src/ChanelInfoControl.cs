/*
 * Edits one channel mapping in a row of three controls: a source name box, a processing-type combo
 * and a destination name box. The ChanelInfo property moves data between these controls and a
 * single cached ChanelInfo object. The row's delete button and its context menu both raise the
 * Delete event.
 */
using System;

using WinForms = System.Windows.Forms;

namespace Brideno
{
    public partial class ChanelInfoControl : System.Windows.Forms.UserControl
    {
        private ChanelInfo _ChanelInfo = new ChanelInfo();

        public ChanelInfoControl()
        {
            this.InitializeComponent();
            // Fills the combo with every ProcessingType value and selects the first, so the
            // getter's cast always has a selected item to read.
            foreach (ProcessingType pt in Enum.GetValues(typeof(ProcessingType)))
            {
                this.ProcessingType_comboBox.Items.Add(pt);
            }
            this.ProcessingType_comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// The getter writes the current control contents into the cached object and returns that
        /// same instance. The setter fills only the two text boxes, and the next get overwrites
        /// ProcessingType with the combo's selection.
        /// </summary>
        public ChanelInfo ChanelInfo
        {
            get
            {
                this._ChanelInfo.ChanelName = this.DestChanel_textBox.Text;
                this._ChanelInfo.ChanelSource = this.SourceChanel_textBox.Text;
                this._ChanelInfo.ProcessingType = (ProcessingType)this.ProcessingType_comboBox.SelectedItem;
                return this._ChanelInfo;
            }
            set
            {
                this._ChanelInfo = value;
                this.DestChanel_textBox.Text = this._ChanelInfo.ChanelName;
                this.SourceChanel_textBox.Text = this._ChanelInfo.ChanelSource;
            }
        }

        /// <summary>
        /// Both delete paths raise Delete with this control as sender and null event args.
        /// </summary>
        private void Delete_toolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Delete != null)
            {
                this.Delete(this, null);
            }
        }
        public event EventHandler<EventArgs> Delete;

        private void Delete_button_Click(object sender, EventArgs e)
        {
            if (this.Delete != null)
            {
                this.Delete(this, null);
            }
        }
    }
}
