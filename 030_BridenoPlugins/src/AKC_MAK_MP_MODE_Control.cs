/*
 * A WinForms panel for editing one work mode through four drop-down lists (two KU lists, period
 * and frequency), captioned by a group box. SetMode fills the lists and selects the indexes stored
 * in an AKC_MAK_MP_WorkMode. GetMode reads those indexes back into a new mode, and GetCmd packs
 * them into an int command array. The address in both comes from IzlNum, which callers set.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class AKC_MAK_MP_MODE_Control : UserControl
    {
        private bool monNCH;
        private ushort izlNum;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox comboBox0_KU;
        private System.Windows.Forms.ComboBox comboBox1_KU;
        private System.Windows.Forms.ComboBox comboBox10_period;
        private System.Windows.Forms.ComboBox comboBox9_freq;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label labelTitleNum;
        private System.Windows.Forms.Label labelTitleKU;
        private System.Windows.Forms.Label labelTitleKUIndex;

        public System.Boolean MonNCH { get => this.monNCH; set =>this.monNCH =value; }
        public ushort IzlNum { get => this.izlNum; set =>this.izlNum =value; }

        public AKC_MAK_MP_MODE_Control()
        {
            this.InitializeComponent();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
protected override void OnLoad(System.EventArgs  e)
		{
base.OnLoad  (e) ;   }

        private void RefreshFreqCombo(bool monNCH)
        {
            Object[] objArray;
            this.comboBox9_freq.Items.Clear();
            // This branch reads the monNCH argument, so SetMode's monCH flag selects which list is
            // loaded.
            if (!monNCH)
            {
                objArray = AKC_MAK_MP_WorkMode.FreqNames;
            }
            else
                objArray = AKC_MAK_MP_WorkMode.MonNCHFreqNames;
            this.comboBox9_freq.Items.AddRange(objArray);
            // Setting index 0 throws if the chosen name list is empty, so both frequency lists
            // must hold at least one entry.
            this.comboBox9_freq.SelectedIndex = 0;
            // Resets the other three lists to their first entry, so every list shows a valid
            // choice after a reload.
            this.comboBox0_KU.SelectedIndex = this.comboBox1_KU.SelectedIndex = this.comboBox10_period.SelectedIndex = 0;
        }

        public void SetMode(AKC_MAK_MP_WorkMode mode, bool monCH)
        {
            // The period list is rebuilt before the frequency refresh because RefreshFreqCombo
            // sets its SelectedIndex to 0, which needs items present. The mode's indexes are
            // applied last, after both lists are loaded, and each must be within its list's item
            // count.
            this.comboBox10_period.Items.Clear();
            this.comboBox10_period.Items.AddRange(AKC_MAK_MP_WorkMode.PeriodNames);
            this.RefreshFreqCombo(monCH);
            this.comboBox0_KU.SelectedIndex = mode.KUx;
            this.comboBox1_KU.SelectedIndex = mode.KU;
            this.comboBox10_period.SelectedIndex = mode.PeriodCount;
            this.comboBox9_freq.SelectedIndex = mode.Freq;
        }

        public AKC_MAK_MP_WorkMode GetMode()
        {
            AKC_MAK_MP_WorkMode akcMakMpWorkMode = new AKC_MAK_MP_WorkMode();
            // The address comes from the IzlNum field, not from any list, so it must be set before
            // calling.
            akcMakMpWorkMode.Adress = this.izlNum;
            akcMakMpWorkMode.KUx = this.comboBox0_KU.SelectedIndex;
            akcMakMpWorkMode.KU = this.comboBox1_KU.SelectedIndex;
            akcMakMpWorkMode.PeriodCount = this.comboBox10_period.SelectedIndex;
            akcMakMpWorkMode.Freq = this.comboBox9_freq.SelectedIndex;
            return akcMakMpWorkMode;
        }

        public int[] GetCmd()
        {
            // Shift binds tighter than |, so KUx lands in bits 8 and up and KU in the low byte:
            // KUx 2 and KU 5 give 2<<8|5 = 517.
            int kuCode = this.comboBox0_KU.SelectedIndex << 8 | this.comboBox1_KU.SelectedIndex;
            // Layout is address, packed KU code, period index, frequency index, then a fixed 0.
            return new int[5]
            {
        this.izlNum,
        kuCode,
        this.comboBox10_period.SelectedIndex,
        this.comboBox9_freq.SelectedIndex,
        0
            };
        }

        public string IzlName
        {
            set
            {
                if (this.groupBox2 != null)
                    this.groupBox2.Text = value;
            }
            get
            {
                // Returns an empty string if the group box has not been created.
                return this.groupBox2 == null ? "" : this.groupBox2.Text;
            }
        }

        protected override void Dispose(bool disposing)
        {
                if (disposing && this.components != null)
                    this.components.Dispose();
                base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.comboBox0_KU = new System.Windows.Forms.ComboBox();
            this.comboBox1_KU = new System.Windows.Forms.ComboBox();
            this.comboBox10_period = new System.Windows.Forms.ComboBox();
            this.comboBox9_freq = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labelTitleKUIndex = new System.Windows.Forms.Label();
            this.labelTitleKU = new System.Windows.Forms.Label();
            this.labelTitleNum = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBox1_KU
            // 
            this.comboBox1_KU.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1_KU.FormattingEnabled = true;
            this.comboBox1_KU.Location = new System.Drawing.Point(63, 48);
            this.comboBox1_KU.Name = "comboBox1_KU";
            this.comboBox1_KU.Size = new System.Drawing.Size(40, 21);
            this.comboBox1_KU.TabIndex = 0;
            this.comboBox1_KU.Items.AddRange(new object[] {
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6150),
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(3016),
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(2954),
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(13988),
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(2960),
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(17522),
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(13882),
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(17528)});
            // 
            // comboBox0_KU
            // 
            this.comboBox0_KU.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox0_KU.FormattingEnabled = true;
            this.comboBox0_KU.Location = new System.Drawing.Point(6, 48);
            this.comboBox0_KU.Name = "comboBox0_KU";
            this.comboBox0_KU.Size = new System.Drawing.Size(51, 21);
            this.comboBox0_KU.TabIndex = 0;
            this.comboBox0_KU.Items.AddRange(new object[] {
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(17464),
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(17472),
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(17482)});
            // 
            // comboBox10_period
            // 
            this.comboBox10_period.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox10_period.FormattingEnabled = true;
            this.comboBox10_period.Location = new System.Drawing.Point(113, 48);
            this.comboBox10_period.Name = "comboBox10_period";
            this.comboBox10_period.Size = new System.Drawing.Size(64, 21);
            this.comboBox10_period.TabIndex = 0;
            this.comboBox10_period.Items.AddRange(new object[] {
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(17560),
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(15012),
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(2954),
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(15022),
            HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(13988)});
            // 
            // comboBox9_freq
            // 
            this.comboBox9_freq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox9_freq.FormattingEnabled = true;
            this.comboBox9_freq.Location = new System.Drawing.Point(192, 48);
            this.comboBox9_freq.Name = "comboBox9_freq";
            this.comboBox9_freq.Size = new System.Drawing.Size(71, 21);
            this.comboBox9_freq.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.labelTitleKUIndex);
            this.groupBox2.Controls.Add(this.labelTitleKU);
            this.groupBox2.Controls.Add(this.labelTitleNum);
            this.groupBox2.Controls.Add(this.comboBox0_KU);
            this.groupBox2.Controls.Add(this.comboBox9_freq);
            this.groupBox2.Controls.Add(this.comboBox1_KU);
            this.groupBox2.Controls.Add(this.comboBox10_period);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(280, 78);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "0_KU";
            // 
            // labelTitleNum
            // 
            this.labelTitleNum.AutoSize = true;
            this.labelTitleNum.Location = new System.Drawing.Point(21, 29);
            this.labelTitleNum.Name = "labelTitleNum";
            this.labelTitleNum.Size = new System.Drawing.Size(57, 13);
            this.labelTitleNum.TabIndex = 1;
            this.labelTitleNum.Text = "";
            // 
            // labelTitleKU
            // 
            this.labelTitleKU.AutoSize = true;
            this.labelTitleKU.Location = new System.Drawing.Point(116, 16);
            this.labelTitleKU.Name = "labelTitleKU";
            this.labelTitleKU.Size = new System.Drawing.Size(55, 26);
            this.labelTitleKU.TabIndex = 2;
            this.labelTitleKU.Text = "";
            this.labelTitleKU.TextAlign = System.Drawing.ContentAlignment.TopCenter;

            // 
            // labelTitleKUIndex
            // 
            this.labelTitleKUIndex.AutoSize = true;
            this.labelTitleKUIndex.Location = new System.Drawing.Point(197, 16);
            this.labelTitleKUIndex.Name = "labelTitleKUIndex";
            this.labelTitleKUIndex.Size = new System.Drawing.Size(59, 26);
            this.labelTitleKUIndex.TabIndex = 3;
            this.labelTitleKUIndex.Text = "";
            this.labelTitleKUIndex.TextAlign = System.Drawing.ContentAlignment.TopCenter;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(17724);
            this.Size = new System.Drawing.Size(280, 78);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            
        }
    }
}
