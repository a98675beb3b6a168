/*
 * Shows three drop-down lists for the gain, length and shift settings of the VAK2011 config, each
 * item carrying a command code. The constructor fills the lists, restores the saved indexes and
 * subscribes to the global command channel. Picking an item broadcasts its code and saves its
 * index. Commands from other senders move the matching list, keeping several panels in step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class VAK2011Control : UserControl
    {
        private System.ComponentModel.IContainer components;
        private GroupBox groupBoxGain;
        private GroupBox groupBoxLength;
        private GroupBox groupBoxShift;
        private ComboBox comboBoxGain;
        private ComboBox comboBoxLength;
        private ComboBox comboBoxShift;
        private FlowLayoutPanel flowLayoutPanel;

        public VAK2011Control()
        {
            InitializeComponent();
            // Each pass adds one length and one gain entry, so both lists hold 16 items; for i = 3
            // the length entry shows "512" with code 515, the gain entry "128" with code 259.
            for (int i = 0; i < 16; i++)
            {
                ComboItem Item;

                Item = new ComboItem();
                Item.Index = i;
                Item.Name = (128 + i * 128).ToString();
                Item.Cmd = 512 + i;
                comboBoxLength.Items.Add(Item);

                Item = new ComboItem();
                Item.Index = i;
                Item.Name = (32 + i * 32).ToString();
                Item.Cmd = 256 + i;
                comboBoxGain.Items.Add(Item);
            }
            // Shift codes 768..771 follow the same layout: kind 3 in bits 8-11, index in the low
            // four bits.
            comboBoxShift.Items.Add(new ComboItem {Index = 0, Name = "Shift-0", Cmd = 768});
            comboBoxShift.Items.Add(new ComboItem {Index = 1, Name = "Shift-1", Cmd = 769});
            comboBoxShift.Items.Add(new ComboItem {Index = 2, Name = "Shift-2", Cmd = 770});
            comboBoxShift.Items.Add(new ComboItem {Index = 3, Name = "Shift-3", Cmd = 771});
            // The saved indexes must be valid for the lists just filled, or assigning
            // SelectedIndex throws.
            comboBoxLength.SelectedIndex = ((VAK2011_Config)VAK2011.VAK2011_Config).Length;
            comboBoxGain.SelectedIndex = ((VAK2011_Config)VAK2011.VAK2011_Config).Gain;
            comboBoxShift.SelectedIndex = ((VAK2011_Config)VAK2011.VAK2011_Config).Shift;
            Brideno.Registrator.GlobalRegComand += new EventHandler<RegCmdEventArgs>(OnGlobalRegComand);
        }

        void OnGlobalRegComand(object sender, RegCmdEventArgs e)
        {
            // Skips commands this panel broadcast itself in OnComboBoxChanged.
            if (sender == this)
                return;
            // Commands arriving after disposal are dropped rather than touching disposed lists.
            if (e.Command.CommandType != Brideno.RegCommandType.VAK2011 || !(e.Command.Param is decimal[]) || this.IsDisposed)
                return;
            decimal[] Param = e.Command.Param as decimal[];

            if (Param.Length > 0)
            {
                int Cmd = (int)Param[0];
                // For example, 515 (0x203) gives kind 2, index 3, selecting the "512" length
                // entry; kinds other than 1, 2 and 3 are ignored.
                int CmdType = (Cmd >> 8) & 0xF;
                int Value = Cmd & 0xF;

                switch (CmdType)
                {
                case 1:
                    // The low four bits allow 0..15, but the shift list holds only four items, so
                    // each index is range-checked.
                    if (Value >= 0 && Value < comboBoxGain.Items.Count)
                        comboBoxGain.SelectedIndex = Value;
                    return;
                case 2:
                    if (Value >= 0 && Value < comboBoxLength.Items.Count)
                        comboBoxLength.SelectedIndex = Value;
                    return;
                case 3:
                    if (Value >= 0 && Value < comboBoxShift.Items.Count)
                        comboBoxShift.SelectedIndex = Value;
                    return;
                }
            }
        }

        /// <summary>
        /// Shared by all three lists: broadcasts the chosen item's code and index, then stores the
        /// index in the config field of the list that fired and saves it.
        /// </summary>
        void OnComboBoxChanged(object sender, EventArgs e)
        {
            ComboItem    Item = null;
            ComboBox     Combo = sender as ComboBox;

            if (Combo != null)
                Item = Combo.SelectedItem as ComboItem;
            if (Item != null)
            {
                Brideno.Registrator.SendRegComand(new Brideno.RegCommand ( Brideno.RegCommandType.VAK2011, new decimal[] { (decimal)(Item.Cmd), (decimal)(Item.Index), 164 }), this);

                if (Combo == comboBoxLength)
                {
                    ((VAK2011_Config)VAK2011.VAK2011_Config).Length = Item.Index;
                    ((VAK2011_Config)VAK2011.VAK2011_Config).Save();

                    return;
                }
                else
                if (Combo == comboBoxShift)
                {
                    ((VAK2011_Config)VAK2011.VAK2011_Config).Shift = Item.Index;
                    ((VAK2011_Config)VAK2011.VAK2011_Config).Save();

                    return;
                }
                else
                if (Combo == comboBoxGain)
                {
                    ((VAK2011_Config)VAK2011.VAK2011_Config).Gain = Item.Index;
                    ((VAK2011_Config)VAK2011.VAK2011_Config).Save();

                    return;
                }
            }
        }

        //---------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // base.Dispose also disposes the child controls added to Controls.
            base.Dispose(disposing);
        }
        //-----------------------------------

        private void InitializeComponent()
        {
            groupBoxGain = new GroupBox();
            comboBoxGain = new ComboBox();
            groupBoxLength = new GroupBox();
            comboBoxLength = new ComboBox();
            groupBoxShift = new GroupBox();
            comboBoxShift = new ComboBox();
            flowLayoutPanel = new FlowLayoutPanel();
            groupBoxGain.SuspendLayout();
            groupBoxLength.SuspendLayout();
            groupBoxShift.SuspendLayout();
            flowLayoutPanel.SuspendLayout();
            SuspendLayout();

            groupBoxGain.Controls.Add(comboBoxGain);
            groupBoxGain.Location = new Point(3, 3);
            groupBoxGain.Name = "groupBoxGain";
            groupBoxGain.Size = new Size(94, 40);
            groupBoxGain.TabIndex = 0;
            groupBoxGain.TabStop = false;
            groupBoxGain.Text = "";

            comboBoxGain.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxGain.FormattingEnabled = true;
            comboBoxGain.Location = new Point(13, 14);
            comboBoxGain.Name = "comboBoxGain";
            comboBoxGain.Size = new Size(64, 21);
            comboBoxGain.TabIndex = 0;
            comboBoxGain.SelectedValueChanged += new EventHandler(OnComboBoxChanged);

            groupBoxLength.Controls.Add(comboBoxLength);
            groupBoxLength.Location = new Point(3, 49);
            groupBoxLength.Name = "groupBoxLength";
            groupBoxLength.Size = new Size(94, 40);
            groupBoxLength.TabIndex = 0;
            groupBoxLength.TabStop = false;
            groupBoxLength.Text = "";

            comboBoxLength.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxLength.FormattingEnabled = true;
            comboBoxLength.Location = new Point(13, 14);
            comboBoxLength.Name = "comboBoxLength";
            comboBoxLength.Size = new Size(64, 21);
            comboBoxLength.TabIndex = 0;
            comboBoxLength.SelectedValueChanged += new EventHandler(OnComboBoxChanged);

            groupBoxShift.Controls.Add(comboBoxShift);
            groupBoxShift.Location = new Point(3, 95);
            groupBoxShift.Name = "groupBoxShift";
            groupBoxShift.Size = new Size(94, 40);
            groupBoxShift.TabIndex = 0;
            groupBoxShift.TabStop = false;
            groupBoxShift.Text = "";

            comboBoxShift.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxShift.FormattingEnabled = true;
            comboBoxShift.Location = new Point(13, 14);
            comboBoxShift.Name = "comboBoxShift";
            comboBoxShift.Size = new Size(64, 21);
            comboBoxShift.TabIndex = 0;
            comboBoxShift.SelectedValueChanged += new EventHandler(OnComboBoxChanged);

            flowLayoutPanel.Controls.Add(groupBoxGain);
            flowLayoutPanel.Controls.Add(groupBoxLength);
            flowLayoutPanel.Controls.Add(groupBoxShift);
            flowLayoutPanel.Dock = DockStyle.Fill;
            flowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel.Location = new Point(0, 0);
            flowLayoutPanel.Margin = new Padding(2, 2, 2, 2);
            flowLayoutPanel.Name = "flowLayoutPanel";
            flowLayoutPanel.Size = new Size(101, 141);
            flowLayoutPanel.TabIndex = 2;

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(flowLayoutPanel);
            Name = "VAK2011Control";
            Size = new Size(101, 141);
            groupBoxGain.ResumeLayout(false);
            groupBoxLength.ResumeLayout(false);
            groupBoxShift.ResumeLayout(false);
            flowLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
