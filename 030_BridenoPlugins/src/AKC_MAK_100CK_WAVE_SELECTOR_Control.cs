/*
 * A WinForms editor for an AKC_MAK_100CK_WaveDescriptor: one drop-down picks an IZL value by its
 * enum display name, the other a receiver index, inside a group box titled with WaveName.
 * SetDescriptor loads a descriptor into the selections, and GetDescriptor builds a new one from
 * them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brideno.Standard;


namespace Brideno.Plugins
{

    public class AKC_MAK_100CK_WAVE_SELECTOR_Control : UserControl
    {
        private string __waveName;

        private System.ComponentModel.IContainer components;
        private ComboBox cb_Izl;
        private ComboBox cb_ReceiverNum;
        private GroupBox gp_Wavename;
        private Label lbl_ReceiverNum;
        private Label lbl_Izl;

        public AKC_MAK_100CK_WAVE_SELECTOR_Control()
        {
            InitializeComponent();
            SetMONMode(false);
            cb_Izl.SelectedIndex = 0;
            cb_ReceiverNum.SelectedIndex = 0;
        }

        /// <summary>
        /// Replaces the IZL items and reselects the first, so any earlier IZL choice is lost.
        /// </summary>
        public void SetMONMode(bool mon) {
            cb_Izl.Items.Clear();
            cb_Izl.Items.AddRange(AKC_MAK_100CK_WaveDescriptor.GetIzlList(onlyMON:mon).Select(i => EnumTypeConverter.GetEnumName(i)) .ToArray());
            cb_Izl.SelectedIndex = 0;


        }

        public void SetDescriptor(AKC_MAK_100CK_WaveDescriptor d) {
            cb_Izl.SelectedItem = EnumTypeConverter.GetEnumName((AKC_MAK_100CK_IZL)(d.IzlNum)) ;
            // ReceiverNum is used directly as an index into the eight receiver entries, so only 0
            // to 7 can be selected.
            cb_ReceiverNum.SelectedIndex = d.ReceiverNum;

        }
        public AKC_MAK_100CK_WaveDescriptor GetDescriptor() {
            var izl_int = 0;
            // Maps the shown name back to its enum value; if none matches, IzlNum stays 0.
            foreach (var t in Enum.GetValues((typeof(AKC_MAK_100CK_IZL)))) {
                if (EnumTypeConverter.GetEnumName(t) == cb_Izl.SelectedItem.ToString()) {
                    izl_int = (int)((AKC_MAK_100CK_IZL)t);
                }
            }
            return new AKC_MAK_100CK_WaveDescriptor() { IzlNum = izl_int, ReceiverNum = cb_ReceiverNum.SelectedIndex };
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // The title is set only here, so changing WaveName after load leaves it unchanged.
            gp_Wavename.Text = WaveName;
        }

        public string WaveName { get => this.__waveName; set => this.__waveName = value; }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.cb_Izl = new ComboBox();
            this.cb_ReceiverNum = new ComboBox();
            this.gp_Wavename = new GroupBox();
            this.lbl_ReceiverNum = new Label();
            this.lbl_Izl = new Label();
            this.gp_Wavename.SuspendLayout();
            this.SuspendLayout();
            // 
            // cb_Izl
            // 
            this.cb_Izl.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_Izl.Enabled = false;
            this.cb_Izl.FormattingEnabled = true;
            this.cb_Izl.Location = new Point(18, 35);
            this.cb_Izl.Name = "cb_Izl";
            this.cb_Izl.Size = new Size(114, 21);
            this.cb_Izl.TabIndex = 0;
            // 
            // cb_ReceiverNum
            // 
            this.cb_ReceiverNum.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_ReceiverNum.FormattingEnabled = true;
            this.cb_ReceiverNum.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            ""});
            this.cb_ReceiverNum.Location = new Point(138, 35);
            this.cb_ReceiverNum.Name = "cb_ReceiverNum";
            this.cb_ReceiverNum.Size = new Size(59, 21);
            this.cb_ReceiverNum.TabIndex = 0;
            // 
            // gp_Wavename
            // 
            this.gp_Wavename.Controls.Add(this.lbl_ReceiverNum);
            this.gp_Wavename.Controls.Add(this.lbl_Izl);
            this.gp_Wavename.Controls.Add(this.cb_Izl);
            this.gp_Wavename.Controls.Add(this.cb_ReceiverNum);
            this.gp_Wavename.Dock = DockStyle.Fill;
            this.gp_Wavename.Location = new Point(0, 0);
            this.gp_Wavename.Name = "gp_Wavename";
            this.gp_Wavename.Size = new Size(219, 63);
            this.gp_Wavename.TabIndex = 1;
            this.gp_Wavename.TabStop = false;
            this.gp_Wavename.Text = "";
            // 
            // lbl_ReceiverNum
            // 
            this.lbl_ReceiverNum.AutoSize = true;
            this.lbl_ReceiverNum.Location = new Point(135, 16);
            this.lbl_ReceiverNum.Name = "lbl_ReceiverNum";
            this.lbl_ReceiverNum.Size = new Size(59, 13);
            this.lbl_ReceiverNum.TabIndex = 2;
            this.lbl_ReceiverNum.Text = "";
            // 
            // lbl_Izl
            // 
            this.lbl_Izl.AutoSize = true;
            this.lbl_Izl.Location = new Point(15, 19);
            this.lbl_Izl.Name = "lbl_Izl";
            this.lbl_Izl.Size = new Size(66, 13);
            this.lbl_Izl.TabIndex = 1;
            this.lbl_Izl.Text = "";
            // 
            // AKC_MAK_100CK_WAVE_SELECTOR_Control
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gp_Wavename);
            this.Name = "AKC_MAK_100CK_WAVE_SELECTOR_Control";
            this.Size = new Size(219, 63);
            this.gp_Wavename.ResumeLayout(false);
            this.gp_Wavename.PerformLayout();
            this.ResumeLayout(false);
        }
    }

}
