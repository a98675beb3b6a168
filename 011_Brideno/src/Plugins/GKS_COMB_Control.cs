/*
 * Windows Forms panel derived from NpfCombiParamsControl, with five numeric fields and a button
 * that sends a read request. Clicking the button builds an NpfRequest addressed from nudComb,
 * wraps it in an NpfFrame, sends its SystemFormat through Request and then clears the registering
 * XML. The constructor must run InitializeComponent so the child controls exist before any handler
 * fires.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Brideno.Plugins.Helper;

namespace Brideno.Plugins
{
    public class GKS_COMB_Control:NpfCombiParamsControl
    {		
		private System.ComponentModel.IContainer components;
        private Label lblReagentMem;
        private NumericUpDown nudReagentMem;
        private NumericUpDown nudReagentNum;
        private Label lblReagentNum;
        private NumericUpDown nudCombMem;
        private Label lblCombMem;
        private NumericUpDown nudCombNum;
        private Label lblCombNum;
        private NumericUpDown nudStandardNum;
        private Label lblStandardNum;
        private Button btnReadSignal;

		
		public GKS_COMB_Control():base()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();		
		}

		private void btnReadSignal_Click(object sender, EventArgs e)
		{
			NpfRequest req = new NpfRequest();
			// The target address comes from nudComb's current value cast to byte, not from the
			// Adress property below.
			req.Adress = (byte)nudComb.Value;
			NpfFrame frame = new NpfFrame(req);
			Request(frame.SystemFormat);
			ClearRegistringXml();
		}

		/// <summary>
		/// Both overrides report zero, so the base class sees no request size and no address from
		/// this panel.
		/// </summary>
		public override int ReqSizeBytes
		{
			get { return 0;}
		}

		public override byte Adress
		{
			get { return 0; }
		}

		#region

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on explicit disposal, but base.Dispose runs in
			// both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblReagentMem = new System.Windows.Forms.Label();
            this.nudReagentMem = new System.Windows.Forms.NumericUpDown();
            this.nudReagentNum = new System.Windows.Forms.NumericUpDown();
            this.lblReagentNum = new System.Windows.Forms.Label();
            this.nudCombMem = new System.Windows.Forms.NumericUpDown();
            this.lblCombMem = new System.Windows.Forms.Label();
            this.nudCombNum = new System.Windows.Forms.NumericUpDown();
            this.lblCombNum = new System.Windows.Forms.Label();
            this.nudStandardNum = new System.Windows.Forms.NumericUpDown();
            this.lblStandardNum = new System.Windows.Forms.Label();
            this.btnReadSignal = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudReagentMem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudReagentNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCombMem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCombNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStandardNum)).BeginInit();
            this.SuspendLayout();
            // 
            // lblReagentMem
            // 
            this.lblReagentMem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblReagentMem.AutoSize = true;
            this.lblReagentMem.Location = new System.Drawing.Point(14, 45);
            this.lblReagentMem.Name = "lblReagentMem";
            this.lblReagentMem.Size = new System.Drawing.Size(97, 13);
            this.lblReagentMem.TabIndex = 1;
            this.lblReagentMem.Text = "Память реагента";
            // 
            // nudReagentMem
            // 
            this.nudReagentMem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.nudReagentMem.Location = new System.Drawing.Point(153, 43);
            this.nudReagentMem.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.nudReagentMem.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudReagentMem.Name = "nudReagentMem";
            this.nudReagentMem.Size = new System.Drawing.Size(56, 20);
            this.nudReagentMem.TabIndex = 3;
            this.nudReagentMem.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // nudReagentNum
            // 
            this.nudReagentNum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.nudReagentNum.Location = new System.Drawing.Point(153, 15);
            this.nudReagentNum.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.nudReagentNum.Minimum = new decimal(new int[] {
            1099,
            0,
            0,
            0});
            this.nudReagentNum.Name = "nudReagentNum";
            this.nudReagentNum.Size = new System.Drawing.Size(56, 20);
            this.nudReagentNum.TabIndex = 5;
            this.nudReagentNum.Value = new decimal(new int[] {
            1100,
            0,
            0,
            0});
            // 
            // lblReagentNum
            // 
            this.lblReagentNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblReagentNum.AutoSize = true;
            this.lblReagentNum.Location = new System.Drawing.Point(67, 17);
            this.lblReagentNum.Name = "lblReagentNum";
            this.lblReagentNum.Size = new System.Drawing.Size(81, 13);
            this.lblReagentNum.TabIndex = 4;
            this.lblReagentNum.Text = "Номер реагента";
            // 
            // nudCombMem
            // 
            this.nudCombMem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.nudCombMem.Location = new System.Drawing.Point(153, 71);
            this.nudCombMem.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.nudCombMem.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCombMem.Name = "nudCombMem";
            this.nudCombMem.Size = new System.Drawing.Size(56, 20);
            this.nudCombMem.TabIndex = 7;
            this.nudCombMem.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // lblCombMem
            // 
            this.lblCombMem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblCombMem.AutoSize = true;
            this.lblCombMem.Location = new System.Drawing.Point(4, 73);
            this.lblCombMem.Name = "lblCombMem";
            this.lblCombMem.Size = new System.Drawing.Size(107, 13);
            this.lblCombMem.TabIndex = 6;
            this.lblCombMem.Text = "Память комбинации";
            // 
            // nudCombNum
            // 
            this.nudCombNum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.nudCombNum.Location = new System.Drawing.Point(153, 99);
            this.nudCombNum.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.nudCombNum.Minimum = new decimal(new int[] {
            900,
            0,
            0,
            0});
            this.nudCombNum.Name = "nudCombNum";
            this.nudCombNum.Size = new System.Drawing.Size(56, 20);
            this.nudCombNum.TabIndex = 9;
            this.nudCombNum.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // lblCombNum
            // 
            this.lblCombNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblCombNum.AutoSize = true;
            this.lblCombNum.Location = new System.Drawing.Point(29, 101);
            this.lblCombNum.Name = "lblCombNum";
            this.lblCombNum.Size = new System.Drawing.Size(119, 13);
            this.lblCombNum.TabIndex = 8;
            this.lblCombNum.Text = "Номер комбинации";
            // 
            // nudStandardNum
            // 
            this.nudStandardNum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.nudStandardNum.Location = new System.Drawing.Point(153, 127);
            this.nudStandardNum.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.nudStandardNum.Minimum = new decimal(new int[] {
            900,
            0,
            0,
            0});
            this.nudStandardNum.Name = "nudStandardNum";
            this.nudStandardNum.Size = new System.Drawing.Size(56, 20);
            this.nudStandardNum.TabIndex = 11;
            this.nudStandardNum.Value = new decimal(new int[] {
            1005,
            0,
            0,
            0});
            // 
            // lblStandardNum
            // 
            this.lblStandardNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblStandardNum.AutoSize = true;
            this.lblStandardNum.Location = new System.Drawing.Point(6, 129);
            this.lblStandardNum.Name = "lblStandardNum";
            this.lblStandardNum.Size = new System.Drawing.Size(142, 13);
            this.lblStandardNum.TabIndex = 10;
            this.lblStandardNum.Text = "Номер стандарта уст-ки";
            // 
            // btnReadSignal
            // 
            this.btnReadSignal.Location = new System.Drawing.Point(3, 155);
            this.btnReadSignal.Name = "btnReadSignal";
            this.btnReadSignal.Size = new System.Drawing.Size(203, 23);
            this.btnReadSignal.TabIndex = 12;
            this.btnReadSignal.Text = "Считать регистрируемый сигнал";
            this.btnReadSignal.UseVisualStyleBackColor = true;
            this.btnReadSignal.Click += new System.EventHandler(this.btnReadSignal_Click);
            // 
            // GKS_COMB_Control
            // 
            this.Controls.Add(this.btnReadSignal);
            this.Controls.Add(this.nudStandardNum);
            this.Controls.Add(this.lblStandardNum);
            this.Controls.Add(this.nudCombNum);
            this.Controls.Add(this.lblCombNum);
            this.Controls.Add(this.nudCombMem);
            this.Controls.Add(this.lblCombMem);
            this.Controls.Add(this.nudReagentNum);
            this.Controls.Add(this.lblReagentNum);
            this.Controls.Add(this.nudReagentMem);
            this.Controls.Add(this.lblReagentMem);
            this.Name = "GKS_COMB_Control";
            this.Size = new System.Drawing.Size(212, 230);
            ((System.ComponentModel.ISupportInitialize)(this.nudReagentMem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudReagentNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCombMem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCombNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStandardNum)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
