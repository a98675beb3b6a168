/*
 * A WinForms user control that shows the current task and step recorded in the static
 * SyvetiaCard.CurentInfo, and lets the user choose a new pair through a button. The button handler
 * opens a selection dialog, stores the chosen names in a new SyvetiaRecInfo, and then calls
 * UpdateInfo to redraw the two bold labels.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class SyvetiaCardControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblTransactionInfo;
        private Label lblUserName;
        private Label lblData;
        private Label lblState;
        private Button btnAction;
        private FlowLayoutPanel flowLayoutPanel1;
        
        internal static SyvetiaCardControl Instance;
        
        /// <summary>
        /// Resets both labels to "..." first, so a missing task or step never leaves stale text.
        /// Names are resolved through SyvetiaCard.Instance.Tasks and then task.Steps. A task found
        /// without a matching step shows its own text with the state left as "...".
        /// </summary>
        private void UpdateInfo()
        {
            lblState.Text = "...";
            lblUserName.Text = "...";
            if (SyvetiaCard.CurentInfo != null && SyvetiaCard.CurentInfo.Task != null && SyvetiaCard.CurentInfo.Step != null)
            {
                var task = SyvetiaCard.Instance.Tasks.GetItem(SyvetiaCard.CurentInfo.Task) as SyvetiaTask;
                if (task != null)
                {
                    lblUserName.Text = task.Name + " - " + task.Description;
                    var step = task.Steps.GetItem(SyvetiaCard.CurentInfo.Step) as SyvetiaStep;
                    if (step != null)
                        lblState.Text = step.Name + " - " + step.Description;
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            new SyvetiaExportToLasForm().ShowDialog();
        }

        private void btnAction_Click(object sender, EventArgs e)
        {
            var selectedTaskForm = new SyvetiaSelectTaskForm(null);
            // Only an OK result replaces CurentInfo. Cancelling keeps the previous task and step.
            if (selectedTaskForm.ShowDialog() == DialogResult.OK)
            {
                var info = new SyvetiaRecInfo();
                // Stores names rather than objects, so UpdateInfo looks them up again.
                info.Task = selectedTaskForm.SelectedTask.Name;
                info.Step = selectedTaskForm.SelectedStep.Name;
                SyvetiaCard.CurentInfo = info;
                UpdateInfo();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            lblTransactionInfo = new Label();
            lblUserName = new Label();
            lblData = new Label();
            lblState = new Label();
            btnAction = new Button();
            flowLayoutPanel1 = new FlowLayoutPanel();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Controls.Add(lblTransactionInfo);
            flowLayoutPanel1.Controls.Add(lblUserName);
            flowLayoutPanel1.Controls.Add(lblData);
            flowLayoutPanel1.Controls.Add(lblState);
            flowLayoutPanel1.Controls.Add(btnAction);
            flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel1.Location = new System.Drawing.Point(6, 3);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(144, 213);
            flowLayoutPanel1.TabIndex = 5;
            flowLayoutPanel1.WrapContents = false;
            // 
            // lblTransactionInfo
            // 
            lblTransactionInfo.AutoSize = true;
            lblTransactionInfo.Location = new System.Drawing.Point(3, 0);
            lblTransactionInfo.Name = "lblTransactionInfo";
            lblTransactionInfo.Size = new System.Drawing.Size(43, 13);
            lblTransactionInfo.TabIndex = 0;
            lblTransactionInfo.Text = "label";
            // 
            // lblUserName
            // 
            lblUserName.AutoSize = true;
            lblUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            lblUserName.Location = new System.Drawing.Point(3, 13);
            lblUserName.MaximumSize = new System.Drawing.Size(150, 0);
            lblUserName.Name = "lblUserName";
            lblUserName.Size = new System.Drawing.Size(15, 13);
            lblUserName.TabIndex = 1;
            lblUserName.Text = "...";
            // 
            // lblState
            // 
            lblState.AutoSize = true;
            lblState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            lblState.Location = new System.Drawing.Point(3, 49);
            lblState.MaximumSize = new System.Drawing.Size(150, 0);
            lblState.Name = "lblState";
            lblState.Size = new System.Drawing.Size(15, 13);
            lblState.TabIndex = 3;
            lblState.Text = "...";
            // 
            // lblData
            // 
            lblData.AutoSize = true;
            lblData.Location = new System.Drawing.Point(3, 36);
            lblData.Margin = new Padding(3, 10, 3, 0);
            lblData.Name = "lblData";
            lblData.Size = new System.Drawing.Size(27, 13);
            lblData.TabIndex = 2;
            lblData.Text = "label1";
            // 
            // btnAction
            // 
            btnAction.Location = new System.Drawing.Point(3, 72);
            btnAction.Margin = new Padding(3, 10, 3, 3);
            btnAction.Name = "btnAction";
            btnAction.Size = new System.Drawing.Size(75, 23);
            btnAction.TabIndex = 4;
            btnAction.Text = "...";
            btnAction.UseVisualStyleBackColor = true;
            btnAction.Click += btnAction_Click;
            // 
            // SyvetiaCardControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(flowLayoutPanel1);
            Name = "SyvetiaCardControl";
            Size = new System.Drawing.Size(153, 219);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
