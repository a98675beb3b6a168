/*
 * Lets the user assign one of three modes to each of three inputs and sends that assignment as a
 * registration command. Each combo box index maps to a mode number one higher. When one box is
 * changed to the same mode as another, the selection handler moves the other box to the free mode
 * so the boxes stay distinct. A shared flag turns that handler off while selections are set from
 * code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Controls
{
    public class V6CableSwitchControl : UserControl
    {
        /// <summary>
        /// Starts true so the constructor's initial selections skip the clash handler; the
        /// constructor clears it once they are set.
        /// </summary>
        private bool _updatingControls = true;

        private IContainer components;
        private Label _input1Label;
        private Label _input2Label;
        private Label _input3Label;
        private ComboBox _input1ComboBox;
        private ComboBox _input2ComboBox;
        private ComboBox _input3ComboBox;
        private FlowLayoutPanel _inputsPanel;
        private Label _titleLabel;
        private Button _applyButton;

        public V6CableSwitchControl()
        {
            InitializeComponent();
            _input1ComboBox.SelectedIndex = 0;
            _input2ComboBox.SelectedIndex = 1;
            _input3ComboBox.SelectedIndex = 2;
            _updatingControls = false;
        }

        public V6CableMode Value
        {
            get
            {
                return new V6CableMode
                {
                    Input1 = _input1ComboBox.SelectedIndex + 1,
                    Input2 = _input2ComboBox.SelectedIndex + 1,
                    Input3 = _input3ComboBox.SelectedIndex + 1
                };
            }
            set
            {
                // Values set here skip the clash handler, so duplicates passed in stay as given.
                _updatingControls = true;
                SelectValue(_input1ComboBox, value.Input1);
                SelectValue(_input2ComboBox, value.Input2);
                SelectValue(_input3ComboBox, value.Input3);
                _updatingControls = false;
            }
        }

        private void SelectValue(ComboBox comboBox, int value)
        {
            int index = value - 1;
            // Out-of-range values, such as 0 or 4 for three items, leave the box's selection
            // unchanged.
            if (index < 0 || index >= comboBox.Items.Count)
                return;
            comboBox.SelectedIndex = index;
        }

        private void V6CableMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_updatingControls)
                return;
            ComboBox[] comboBoxes = new ComboBox[] { _input1ComboBox, _input2ComboBox, _input3ComboBox };
            var cbo = sender as ComboBox;
            foreach (ComboBox other in comboBoxes)
            {
                if (cbo == null || other == cbo || other.SelectedIndex != cbo.SelectedIndex)
                    continue;
                // Finds the index used by neither the sender nor the third box. With boxes at 0,
                // 1, 2 and box 1 changed to 1, box 2 clashes: removing 1 and then 2 leaves 0, so
                // box 2 moves to Mode 1 and the two swap. If the third box also clashes, two
                // indices remain and nothing changes.
                List<int> items = new List<int>(new int[] { 0, 1, 2 });
                items.Remove(cbo.SelectedIndex);
                ComboBox third = comboBoxes.FirstOrDefault(c => c != cbo && c != other);
                if (third != null && items.Contains(third.SelectedIndex))
                    items.Remove(third.SelectedIndex);
                if (items.Count == 1)
                    SelectValue(other, items[0] + 1);
            }
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            // Reads Value when clicked, so the command carries the current three selections.
            Registrator.SendRegComand(new RegCommand(RegCommandType.V6CableMode, new decimal[] { Value.ToInt() }), this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _input1Label = new Label();
            _input2Label = new Label();
            _input3Label = new Label();
            _input1ComboBox = new ComboBox();
            _input2ComboBox = new ComboBox();
            _input3ComboBox = new ComboBox();
            _inputsPanel = new FlowLayoutPanel();
            _titleLabel = new Label();
            _applyButton = new Button();
            _inputsPanel.SuspendLayout();
            SuspendLayout();

            _input1Label.AutoSize = true;
            _input1Label.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
            _input1Label.Location = new Point(3, 3);
            _input1Label.Margin = new Padding(3, 3, 0, 0);
            _input1Label.Name = "input1Label";
            _input1Label.Size = new Size(24, 20);
            _input1Label.TabIndex = 0;
            _input1Label.Text = "1";

            _input2Label.AutoSize = true;
            _input2Label.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
            _input2Label.Location = new Point(110, 3);
            _input2Label.Margin = new Padding(10, 3, 0, 0);
            _input2Label.Name = "input2Label";
            _input2Label.Size = new Size(24, 20);
            _input2Label.TabIndex = 0;
            _input2Label.Text = "2";

            _input3Label.AutoSize = true;
            _input3Label.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
            _input3Label.Location = new Point(217, 3);
            _input3Label.Margin = new Padding(10, 3, 0, 0);
            _input3Label.Name = "input3Label";
            _input3Label.Size = new Size(24, 20);
            _input3Label.TabIndex = 0;
            _input3Label.Text = "3";

            _input1ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _input1ComboBox.FormattingEnabled = true;
            _input1ComboBox.Items.AddRange(new object[] { "Mode 1", "Mode 2", "Mode 3" });
            _input1ComboBox.Location = new Point(27, 3);
            _input1ComboBox.Margin = new Padding(0, 3, 3, 3);
            _input1ComboBox.Name = "input1ComboBox";
            _input1ComboBox.Size = new Size(70, 21);
            _input1ComboBox.TabIndex = 1;
            _input1ComboBox.SelectedIndexChanged += new EventHandler(V6CableMode_SelectedIndexChanged);

            _input2ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _input2ComboBox.FormattingEnabled = true;
            _input2ComboBox.Items.AddRange(new object[] { "Mode 1", "Mode 2", "Mode 3" });
            _input2ComboBox.Location = new Point(134, 3);
            _input2ComboBox.Margin = new Padding(0, 3, 3, 3);
            _input2ComboBox.Name = "input2ComboBox";
            _input2ComboBox.Size = new Size(70, 21);
            _input2ComboBox.TabIndex = 1;
            _input2ComboBox.SelectedIndexChanged += new EventHandler(V6CableMode_SelectedIndexChanged);

            _input3ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _input3ComboBox.FormattingEnabled = true;
            _input3ComboBox.Items.AddRange(new object[] { "Mode 1", "Mode 2", "Mode 3" });
            _input3ComboBox.Location = new Point(241, 3);
            _input3ComboBox.Margin = new Padding(0, 3, 3, 3);
            _input3ComboBox.Name = "input3ComboBox";
            _input3ComboBox.Size = new Size(70, 21);
            _input3ComboBox.TabIndex = 1;
            _input3ComboBox.SelectionChangeCommitted += new EventHandler(V6CableMode_SelectedIndexChanged);

            _inputsPanel.Controls.Add(_input1Label);
            _inputsPanel.Controls.Add(_input1ComboBox);
            _inputsPanel.Controls.Add(_input2Label);
            _inputsPanel.Controls.Add(_input2ComboBox);
            _inputsPanel.Controls.Add(_input3Label);
            _inputsPanel.Controls.Add(_input3ComboBox);
            _inputsPanel.Location = new Point(3, 34);
            _inputsPanel.Name = "inputsPanel";
            _inputsPanel.Size = new Size(326, 27);
            _inputsPanel.TabIndex = 2;
            _inputsPanel.WrapContents = false;

            _titleLabel.AutoSize = true;
            _titleLabel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            _titleLabel.Location = new Point(82, 5);
            _titleLabel.Name = "titleLabel";
            _titleLabel.Size = new Size(168, 20);
            _titleLabel.TabIndex = 3;
            _titleLabel.Text = "V6 cable mode";

            _applyButton.Location = new Point(137, 77);
            _applyButton.Name = "applyButton";
            _applyButton.Size = new Size(75, 23);
            _applyButton.TabIndex = 4;
            _applyButton.Text = "Apply";
            _applyButton.UseVisualStyleBackColor = true;
            _applyButton.Click += new EventHandler(ApplyButton_Click);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_applyButton);
            Controls.Add(_titleLabel);
            Controls.Add(_inputsPanel);
            Name = "V6CableSwitchControl";
            Size = new Size(337, 107);
            _inputsPanel.ResumeLayout(false);
            _inputsPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
