using System.Windows.Forms;

namespace Brideno.Plugins
{
	partial class TSM_2_120Control
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		[System.Diagnostics.DebuggerNonUserCode()]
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
		[System.Diagnostics.DebuggerNonUserCode()]
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TSM_2_120Control));
            this.buttonRun = new System.Windows.Forms.Button();
            this.checkBoxByTime = new System.Windows.Forms.CheckBox();
            this.label_mode = new System.Windows.Forms.Label();
            this.label_state = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.btStop = new System.Windows.Forms.Button();
            this.panelStateIndication = new System.Windows.Forms.Panel();
            this.tsM_2_120_Gains_Control1 = new Brideno.Plugins.TSM_2_120_Gains_Control();
            this.flowLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.panelStateIndication.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonRun
            // 
            resources.ApplyResources(this.buttonRun, "buttonRun");
            this.buttonRun.Name = "buttonRun";
            this.buttonRun.UseVisualStyleBackColor = true;
            this.buttonRun.Click += new System.EventHandler(this.OnButtonRunClick);
            // 
            // checkBoxByTime
            // 
            resources.ApplyResources(this.checkBoxByTime, "checkBoxByTime");
            this.checkBoxByTime.Name = "checkBoxByTime";
            this.checkBoxByTime.UseVisualStyleBackColor = true;
            this.checkBoxByTime.CheckedChanged += new System.EventHandler(this.OnCheckBoxByTimeClick);
            // 
            // label_mode
            // 
            resources.ApplyResources(this.label_mode, "label_mode");
            this.label_mode.Name = "label_mode";
            // 
            // label_state
            // 
            resources.ApplyResources(this.label_state, "label_state");
            this.label_state.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.label_state.Name = "label_state";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label_mode);
            this.flowLayoutPanel2.Controls.Add(this.tableLayoutPanel6);
            this.flowLayoutPanel2.Controls.Add(this.panelStateIndication);
            this.flowLayoutPanel2.Controls.Add(this.checkBoxByTime);
            this.flowLayoutPanel2.Controls.Add(this.tsM_2_120_Gains_Control1);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
            this.tableLayoutPanel6.Controls.Add(this.buttonRun, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.btStop, 1, 0);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // btStop
            // 
            resources.ApplyResources(this.btStop, "btStop");
            this.btStop.Name = "btStop";
            this.btStop.UseVisualStyleBackColor = true;
            this.btStop.Click += new System.EventHandler(this.btStop_Click);
            // 
            // panelStateIndication
            // 
            resources.ApplyResources(this.panelStateIndication, "panelStateIndication");
            this.panelStateIndication.Controls.Add(this.label_state);
            this.panelStateIndication.Name = "panelStateIndication";
            // 
            // tsM_2_120_Gains_Control1
            // 
            resources.ApplyResources(this.tsM_2_120_Gains_Control1, "tsM_2_120_Gains_Control1");
            this.tsM_2_120_Gains_Control1.Name = "tsM_2_120_Gains_Control1";
            // 
            // TSM_2_120Control
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel2);
            this.Name = "TSM_2_120Control";
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.panelStateIndication.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private System.Windows.Forms.Button buttonRun;
        private System.Windows.Forms.CheckBox checkBoxByTime;
        private System.Windows.Forms.Label label_mode;
        private System.Windows.Forms.Label label_state;
        private FlowLayoutPanel flowLayoutPanel2;
        private Panel panelStateIndication;
        private TSM_2_120_Gains_Control tsM_2_120_Gains_Control1;
        private TableLayoutPanel tableLayoutPanel6;
        private Button btStop;
    }
}
