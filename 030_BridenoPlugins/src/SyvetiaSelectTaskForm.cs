/*
 * Lets the user pick a task and one of its steps from the shared SyvetiaCard.Instance task list.
 * The constructor fills the task list and preselects the task of the given record, or of
 * SyvetiaCard.CurentInfo. Each task selection refills the step list through the change handler.
 * SelectedTask and SelectedStep map the chosen combo positions back to the task and step objects,
 * because items are added in list order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class SyvetiaSelectTaskForm : Form
    {
        private IContainer components;
        private ComboBox taskComboBox;
        private ComboBox stepComboBox;
        private Label taskLabel;
        private Label stepLabel;
        private Button okButton;

        /// <summary>
        /// Setting taskComboBox.SelectedIndex fires the change handler, which fills stepComboBox,
        /// so the step choice can only be applied after a task is selected. When Tasks is null the
        /// dialog stays empty and OK stays disabled.
        /// </summary>
        public SyvetiaSelectTaskForm(SyvetiaRecInfo cur = null)
        {
            InitializeComponent();
            var card = SyvetiaCard.Instance;
            if (card.Tasks == null)
                return;
            foreach (var task in card.Tasks.Tasks)
            {
                taskComboBox.Items.Add(task.Name + " - " + task.Description);
            }
            if (cur == null)
                cur = SyvetiaCard.CurentInfo;
            var stepIndex = 0;
            if (cur != null)
            {
                var t = card.Tasks.GetItem(cur.Task) as SyvetiaTask;
                if (t != null)
                {
                    // Combo items were added in the same order as Tasks, so the list position
                    // doubles as the combo index.
                    var idx = card.Tasks.Tasks.IndexOf(t);
                    if (idx < taskComboBox.Items.Count)
                        taskComboBox.SelectedIndex = idx;
                    var s = t.Steps.GetItem(cur.Step) as SyvetiaStep;
                    if (s != null)
                    {
                        stepIndex = t.Steps.Steps.IndexOf(s);
                    }
                }
            }
            if (taskComboBox.SelectedIndex < 0 && taskComboBox.Items.Count > 0) taskComboBox.SelectedIndex = 0;
            // If the record's step isn't found, stepIndex stays 0 and the first step is picked.
            if (stepComboBox.Items.Count > 0 && stepIndex < stepComboBox.Items.Count)
            {
                stepComboBox.SelectedIndex = stepIndex;
            }
        }

        private void taskComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var t = SyvetiaCard.Instance;
            stepComboBox.Items.Clear();
            // OK stays disabled when the chosen task has no steps.
            okButton.Enabled = false;
            foreach (var step in t.Tasks.Tasks[taskComboBox.SelectedIndex].Steps.Steps)
            {
                stepComboBox.Items.Add(step.Name + " - " + step.Description);
            }
            if (stepComboBox.Items.Count > 0)
            {
                stepComboBox.SelectedIndex = 0;
                okButton.Enabled = true;
            }
            stepComboBox.Enabled = true;
        }

        /// <summary>
        /// Both properties need both combo indexes set, which is the case whenever OK is enabled.
        /// </summary>
        public SyvetiaTask SelectedTask => SyvetiaCard.Instance.Tasks.Tasks[taskComboBox.SelectedIndex];
        public SyvetiaStep SelectedStep => SyvetiaCard.Instance.Tasks.Tasks[taskComboBox.SelectedIndex].Steps.Steps[stepComboBox.SelectedIndex];

        private void okButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult to OK lets a ShowDialog caller tell a confirmed choice from a
            // window closed any other way.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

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
            this.taskComboBox = new ComboBox();
            this.stepComboBox = new ComboBox();
            this.taskLabel = new Label();
            this.stepLabel = new Label();
            this.okButton = new Button();
            this.SuspendLayout();
            // 
            // taskComboBox
            // 
            this.taskComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.taskComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.taskComboBox.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.taskComboBox.FormattingEnabled = true;
            this.taskComboBox.Location = new Point(12, 42);
            this.taskComboBox.Name = "taskComboBox";
            this.taskComboBox.Size = new Size(592, 24);
            this.taskComboBox.TabIndex = 0;
            this.taskComboBox.SelectedIndexChanged += new EventHandler(this.taskComboBox_SelectedIndexChanged);
            // 
            // stepComboBox
            // 
            this.stepComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.stepComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.stepComboBox.Enabled = false;
            this.stepComboBox.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.stepComboBox.FormattingEnabled = true;
            this.stepComboBox.Location = new Point(12, 107);
            this.stepComboBox.Name = "stepComboBox";
            this.stepComboBox.Size = new Size(592, 24);
            this.stepComboBox.TabIndex = 1;
            // 
            // taskLabel
            // 
            this.taskLabel.AutoSize = true;
            this.taskLabel.Location = new Point(12, 26);
            this.taskLabel.Name = "taskLabel";
            this.taskLabel.Size = new Size(43, 13);
            this.taskLabel.TabIndex = 2;
            this.taskLabel.Text = "Task:";
            // 
            // stepLabel
            // 
            this.stepLabel.AutoSize = true;
            this.stepLabel.Location = new Point(12, 91);
            this.stepLabel.Name = "stepLabel";
            this.stepLabel.Size = new Size(27, 13);
            this.stepLabel.TabIndex = 3;
            this.stepLabel.Text = "Step:";
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.Enabled = false;
            this.okButton.Location = new Point(529, 177);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // SyvetiaSelectTaskForm
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(619, 212);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.stepLabel);
            this.Controls.Add(this.taskLabel);
            this.Controls.Add(this.stepComboBox);
            this.Controls.Add(this.taskComboBox);
            this.Name = "SyvetiaSelectTaskForm";
            this.Text = "Select task";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
