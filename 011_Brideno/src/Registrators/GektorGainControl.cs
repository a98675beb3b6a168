/*
 * Provides a WinForms gain selector built on GainControl. It holds one list box, anchored to all
 * four edges, whose selection changes go to comboBoxGains_SelectedIndexChanged, and it adds a type
 * that pairs a byte code with a decimal gain. SelectedGain returns null, and SetCurrentGain,
 * SetCurrentGainCode and the handler do nothing. GektorGainCmd leaves Code and Gain at zero, and
 * its ToString returns null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Registrators.Forms;

namespace Brideno.Registrators
{
    public class GektorGainControl : GainControl
    {
        public GektorGainControl()
        {
        }

        public GektorGainCmd SelectedGain => null;

        public void SetCurrentGainCode(byte code)
        {
        }


        /// <summary>
        /// Устанавливает текущий коэффициент усиления
        /// </summary>
        /// <param name="gain"></param>
        public override void SetCurrentGain(decimal gain)
        {
        }

        private void comboBoxGains_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Releases the designer container only on an explicit dispose, where disposing is true,
        /// and a finalizer pass skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox.FormattingEnabled = true;
            this.listBox.Location = new System.Drawing.Point(3, 3);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(68, 69);
            this.listBox.TabIndex = 0;
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.comboBoxGains_SelectedIndexChanged);
            // 
            // GektorGainControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listBox);
            this.Name = "GektorGainControl";
            this.Size = new System.Drawing.Size(74, 76);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listBox;
    }

    public class GektorGainCmd
    {
        public byte Code;
        public decimal Gain;

        public GektorGainCmd(byte code)
        {
        }

        public override string ToString()
        {
            return null;
        }
    }
}
