/*
 * Gives the plugin a side panel. Each call to GetSidePanelControl builds a new COMB_NGK_Control,
 * which reports a 4-byte request size and address 1 and lays out two numeric fields with labels
 * and a 1x1 button.
 */
#pragma warning disable
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class COMB_NGK : BasePlugin
    {
        public override object GetSidePanelControl()
        {
            COMB_NGK_Control control = new COMB_NGK_Control();
            return control;
        }
    }

    public class COMB_NGK_Control : NpfCombiParamsControl
    {
        public COMB_NGK_Control():
            base()
        {
            InitializeComponent();
        }

        public override int ReqSizeBytes
        {
            get { return 4; }
        }

        public override byte Adress
        {
            get { return 1; }
        }

        private IContainer components = null;
        private NumericUpDown nOamp;
        private Label label1;
        private NumericUpDown P39;
        private Label label2;

        private Button button1;

        /// <summary>
        /// Nothing is written unless the user answers Yes; then Device is cast to NgkDevice and
        /// WriteSPreg is called with 3, false, 2.
        /// </summary>
        void button1_Click(object sender, EventArgs e) { if (MessageBox.Show("Вы уверенны, что хотите перейти на единицы измерения Hz?", "Внимание!", MessageBoxButtons.YesNo) == DialogResult.Yes) { ((NgkDevice)Device).WriteSPreg(3, false, 2); } }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The decimal bit arrays carry scales 3 and 2, so nOamp steps by 0.001 up to a maximum of
        /// 0.01.
        /// </summary>
        private void InitializeComponent()
        {
            this.nOamp = new NumericUpDown();
            this.label1 = new Label();
            this.P39 = new NumericUpDown();
            this.label2 = new Label();
            this.button1 = new Button();
            ((ISupportInitialize)this.nOamp).BeginInit();
            ((ISupportInitialize)this.P39).BeginInit();
            base.SuspendLayout();
            this.nOamp.DecimalPlaces = 3;
            this.nOamp.Increment = new decimal(new int[4] { 1, 0, 0, 196608 });
            this.nOamp.Location = new Point(140, 36);
            this.nOamp.Maximum = new decimal(new int[4] { 1, 0, 0, 131072 });
            this.nOamp.MinimumSize = new Size(116, 0);
            this.nOamp.Name="N_amp";
            this.nOamp.RightToLeft = RightToLeft.Yes;
            this.nOamp.Size = new Size(116, 20);
            this.nOamp.TabIndex = 1;
            this.nOamp.ThousandsSeparator = true;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 38);
            this.label1.Name="label1";
            this.label1.Size = new Size(28, 13);
            this.label1.TabIndex = 0;
            this.P39.DecimalPlaces = 0;
            this.P39.Location = new Point(140, 6);
            this.P39.MinimumSize = new Size(116, 0);
            this.P39.RightToLeft = RightToLeft.Yes;
            this.P39.Size = new Size(116, 20);
            this.P39.TabIndex = 1;
            this.P39.ThousandsSeparator = true;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 8);
            this.label2.Name="label2";
            this.label2.Size = new Size(28, 13);
            this.label2.TabIndex = 0;
            this.button1.Location = new Point(259, 49);
            this.button1.Size = new Size(1, 1);
            this.button1.TabIndex = 0;
            this.button1.Name="button1";
            this.button1.Click += this.button1_Click;
            this.Controls.Add(this.nOamp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.P39);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button1);
            ((ISupportInitialize)this.nOamp).EndInit();
            ((ISupportInitialize)this.P39).EndInit();
            this.Size = new Size(259, 140);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
#pragma warning restore
