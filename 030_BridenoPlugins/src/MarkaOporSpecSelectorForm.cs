/*
 * Shows seven drop-down lists, each filled with the .txt file names from one subfolder (A1 to A7)
 * under OporSpecs, with names previously stored in Marka.OporSpecSelection preselected. On OK,
 * each chosen file that exists is read as lines of integers, and each value is divided by three
 * into a ushort array. These arrays are published to Marka.OporSpecs under ids 30000 to 36000, and
 * the chosen names to Marka.OporSpecSelection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MarkaOporSpecSelectorForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Label dltLabel;
        private ComboBox dltComboBox;
        private Button btnCancel;
        private Button okButton;
        private Label samotLabel;
        private ComboBox samotComboBox;
        private Label lmLabel;
        private ComboBox lmComboBox;
        private Label p4Label;
        private ComboBox p4ComboBox;
        private Label sgrLabel;
        private ComboBox sgrComboBox;
        private Label insLabel;
        private ComboBox insComboBox;
        private Label p5Label;
        private ComboBox p5ComboBox;

        public MarkaOporSpecSelectorForm()
        {
            InitializeComponent();
            LoadSpecs();
        }

        /// <summary>
        /// Each spec category is a subfolder of this path, named by its category key.
        /// </summary>
        private string ExePath => Path.Combine(Brideno.RegPaths.App, "OporSpecs");

        private void LoadSpecs()
        {
            LoadCombo("A1", dltComboBox);
            LoadCombo("A2", sgrComboBox);
            LoadCombo("A3", samotComboBox);
            LoadCombo("A4", insComboBox);
            LoadCombo("A5", lmComboBox);
            LoadCombo("A6", p4ComboBox);
            LoadCombo("A7", p5ComboBox);
        }

        private void LoadCombo(string a, ComboBox c)
        {
            // Index 0 is the "-" entry added in InitializeComponent, so this needs that method to
            // have run first. It stays the selection when the folder is missing or no stored name
            // matches.
            c.SelectedIndex = 0;
            var p = Path.Combine(ExePath, a);
            if (!Directory.Exists(p)) return;
            foreach (var f in Directory.GetFiles(p, "*.txt"))
            {
                var n = Path.GetFileNameWithoutExtension(f);
                var d = Marka.OporSpecSelection;
                c.Items.Add(n);
                if (d.ContainsKey(a) && d[a] == n) c.SelectedItem = n;
            }
        }

        /// <summary>
        /// Returns one value per line. A line that fails to parse leaves v at 0 and yields 0.
        /// Integer division truncates, so "100" gives 33.
        /// </summary>
        private ushort[] ReadAndConvert(string f)
        {
            var l = File.ReadAllLines(f);
            var r = new ushort[l.Length];
            for (int i = 0; i < l.Length; i++)
            {
                int.TryParse(l[i], out int v);
                r[i] = (ushort)(v / 3);
            }
            return r;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            var selections = new System.Collections.Generic.Dictionary<string, string>();
            var specs = new System.Collections.Generic.Dictionary<int, ushort[]>();

            // A file that no longer exists is skipped, so neither dictionary gets that id or
            // folder.
            void Add(int id, string folder, string name) {
                string path = Path.Combine(Path.Combine(ExePath, folder), name) + ".txt";
                if (File.Exists(path)) {
                    specs.Add(id, ReadAndConvert(path));
                    selections.Add(folder, name);
                }
            }

            // With the first list on "-", both dictionaries stay empty and replace any earlier
            // specs and selections.
            if (dltComboBox.SelectedIndex > 0)
            {
                Add(30000, "A1", dltComboBox.Text);
                Add(31000, "A2", sgrComboBox.Text);
                Add(32000, "A3", samotComboBox.Text);
                Add(33000, "A4", insComboBox.Text);
                Add(34000, "A5", lmComboBox.Text);
                Add(35000, "A6", p4ComboBox.Text);
                Add(36000, "A7", p5ComboBox.Text);
            }

            Marka.OporSpecs = specs;
            Marka.OporSpecSelection = selections;
            this.Close();
        }

        /// <summary>
        /// Leaves Marka's specs and selection unchanged.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) => Close();

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkaOporSpecSelectorForm));
            dltLabel = new Label();
            dltComboBox = new ComboBox();
            btnCancel = new Button();
            okButton = new Button();
            samotLabel = new Label();
            samotComboBox = new ComboBox();
            lmLabel = new Label();
            lmComboBox = new ComboBox();
            p4Label = new Label();
            p4ComboBox = new ComboBox();
            sgrLabel = new Label();
            sgrComboBox = new ComboBox();
            insLabel = new Label();
            insComboBox = new ComboBox();
            p5Label = new Label();
            p5ComboBox = new ComboBox();
            SuspendLayout();

            dltLabel.AutoSize = true;
            dltLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
            dltLabel.Location = new Point(12, 41);
            dltLabel.Name = "dltLabel";
            dltLabel.Size = new Size(51, 13);
            dltLabel.TabIndex = 0;
            dltLabel.Text = "A1";

            dltComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            dltComboBox.FormattingEnabled = true;
            dltComboBox.Items.AddRange(new object[] { "-" });
            dltComboBox.Location = new Point(67, 38);
            dltComboBox.Name = "dltComboBox";
            dltComboBox.Size = new Size(194, 21);
            dltComboBox.TabIndex = 1;

            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(186, 269);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;

            okButton.Location = new Point(105, 269);
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 2;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += okButton_Click;

            samotLabel.AutoSize = true;
            samotLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
            samotLabel.Location = new Point(12, 95);
            samotLabel.Name = "samotLabel";
            samotLabel.Size = new Size(50, 13);
            samotLabel.TabIndex = 0;
            samotLabel.Text = "Samot";

            samotComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            samotComboBox.FormattingEnabled = true;
            samotComboBox.Items.AddRange(new object[] { "-" });
            samotComboBox.Location = new Point(67, 92);
            samotComboBox.Name = "samotComboBox";
            samotComboBox.Size = new Size(194, 21);
            samotComboBox.TabIndex = 1;

            lmLabel.AutoSize = true;
            lmLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
            lmLabel.Location = new Point(12, 149);
            lmLabel.Name = "lmLabel";
            lmLabel.Size = new Size(30, 13);
            lmLabel.TabIndex = 0;
            lmLabel.Text = "A5";

            lmComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            lmComboBox.FormattingEnabled = true;
            lmComboBox.Items.AddRange(new object[] { "-" });
            lmComboBox.Location = new Point(67, 146);
            lmComboBox.Name = "lmComboBox";
            lmComboBox.Size = new Size(194, 21);
            lmComboBox.TabIndex = 1;

            p4Label.AutoSize = true;
            p4Label.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
            p4Label.Location = new Point(12, 176);
            p4Label.Name = "p4Label";
            p4Label.Size = new Size(52, 13);
            p4Label.TabIndex = 0;
            p4Label.Text = "A6";

            p4ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            p4ComboBox.FormattingEnabled = true;
            p4ComboBox.Items.AddRange(new object[] { "-" });
            p4ComboBox.Location = new Point(67, 173);
            p4ComboBox.Name = "p4ComboBox";
            p4ComboBox.Size = new Size(194, 21);
            p4ComboBox.TabIndex = 1;

            sgrLabel.AutoSize = true;
            sgrLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
            sgrLabel.Location = new Point(12, 68);
            sgrLabel.Name = "sgrLabel";
            sgrLabel.Size = new Size(51, 13);
            sgrLabel.TabIndex = 0;
            sgrLabel.Text = "A2";

            sgrComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            sgrComboBox.FormattingEnabled = true;
            sgrComboBox.Items.AddRange(new object[] { "-" });
            sgrComboBox.Location = new Point(67, 65);
            sgrComboBox.Name = "sgrComboBox";
            sgrComboBox.Size = new Size(194, 21);
            sgrComboBox.TabIndex = 1;

            insLabel.AutoSize = true;
            insLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
            insLabel.Location = new Point(12, 122);
            insLabel.Name = "insLabel";
            insLabel.Size = new Size(50, 13);
            insLabel.TabIndex = 0;
            insLabel.Text = "Ins";

            insComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            insComboBox.FormattingEnabled = true;
            insComboBox.Items.AddRange(new object[] { "-" });
            insComboBox.Location = new Point(67, 119);
            insComboBox.Name = "insComboBox";
            insComboBox.Size = new Size(194, 21);
            insComboBox.TabIndex = 1;

            p5Label.AutoSize = true;
            p5Label.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
            p5Label.Location = new Point(12, 203);
            p5Label.Name = "p5Label";
            p5Label.Size = new Size(52, 13);
            p5Label.TabIndex = 0;
            p5Label.Text = "A7";

            p5ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            p5ComboBox.FormattingEnabled = true;
            p5ComboBox.Items.AddRange(new object[] { "-" });
            p5ComboBox.Location = new Point(67, 200);
            p5ComboBox.Name = "p5ComboBox";
            p5ComboBox.Size = new Size(194, 21);
            p5ComboBox.TabIndex = 1;

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(271, 304);
            Controls.Add(btnCancel);
            Controls.Add(okButton);
            Controls.Add(p5ComboBox);
            Controls.Add(p5Label);
            Controls.Add(p4ComboBox);
            Controls.Add(p4Label);
            Controls.Add(lmComboBox);
            Controls.Add(lmLabel);
            Controls.Add(insComboBox);
            Controls.Add(insLabel);
            Controls.Add(samotComboBox);
            Controls.Add(samotLabel);
            Controls.Add(sgrComboBox);
            Controls.Add(sgrLabel);
            Controls.Add(dltComboBox);
            Controls.Add(dltLabel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MarkaOporSpecSelectorForm";
            Text = "Select specifications";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
