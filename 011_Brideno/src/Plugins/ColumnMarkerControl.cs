/*
 * Shows and edits marker calibration in two instrument modes, and derives a marker value and a
 * depth from it. SetData picks the mode from rd.m.IsPR, sets the numeric ranges and loads the
 * values. The clipboard and new-bridge buttons then change the offset, orientation or reference
 * angle. Each numeric box's ValueChanged, and Timer1Tick with a new angle, call UpdateData, which
 * reads Value and Depth2 into the result labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Plugins;

namespace Brideno.Plugins
{
	/// <summary>
	/// Summary description for ColumnMarker.
	/// </summary>
	public class ColumnMarkerControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Latest angle passed to Timer1Tick; it stays 0 until the first call.
		/// </summary>
		private double fiAngle;
		/// <summary>
		/// Reference angle that Value subtracts when UseRefAngle is true; SetData sets it in
		/// clinometer mode, and the new-bridge button can change it.
		/// </summary>
		private double inclRefAngle;
		/// <summary>
		/// SetData sets this true for a non-PR config; it makes Value halve its result and changes
		/// the label formats in UpdateData.
		/// </summary>
		private bool IsClinometr = false;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.NumericUpDown nudMaxCapacity;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown nudPipeDiam;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown nudGirVert;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown nudOfs;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbOrientir;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox grpInclinometr;
		private System.Windows.Forms.GroupBox grpMarker;
		private System.Windows.Forms.Label lblMarkerID;
		private System.Windows.Forms.Label lblMarkerValue;
		private System.Windows.Forms.Label lblDepth2;
		private System.Windows.Forms.Button btReset;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Button btBridgeDown;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.GroupBox grpClinometr;
		private System.Windows.Forms.Label lblBridgeWorkValue;
		private System.Windows.Forms.Label lblInclCurAngle;
		private System.Windows.Forms.Label lblInclAngleBridge;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;

		public ColumnMarkerControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // These lines must run after InitializeComponent, which creates the labels; they
            // replace the designer texts with resource strings.
            label13.Text = StringResources.VecLengthV;
            label1.Text = StringResources.PipeDiameterV;
            label5.Text = StringResources.LowerPointDiffV;
            label2.Text = StringResources.DepthToSensorV;
            label3.Text = StringResources.AlignmentV;
            label4.Text = StringResources.CurrentAngleV;
            label14.Text = StringResources.AngleBySensorV;
            btReset.Text = StringResources.ResetLabelsV;
		}

		private double FIAngle
		{
			get{return fiAngle;}
		}

		private double InternalMaxCapacity
		{
			get{return (double)nudMaxCapacity.Value;}
			set{nudMaxCapacity.Value = (decimal)value;}
		}

		private double MarkerValue
		{
			get{return (double)nudOfs.Value;}
			set{nudOfs.Value = (decimal)value;}
		}

		private double InternalPipeDiam
		{
			get{return (double)nudPipeDiam.Value;}
			set{nudPipeDiam.Value = (decimal)value;}
		}

		/// <summary>
		/// Index 0 is the reference-value item and index 1 the tilt-angle item, in the order
		/// InitializeComponent adds them.
		/// </summary>
		private bool UseRefAngle
		{
			get{return cbOrientir.SelectedIndex == 0;}
			set{cbOrientir.SelectedIndex = value ? 0 : 1;}
		}

		/// <summary>
		/// Minimum, Maximum and DecimalPlaces are set before any Value, because NumericUpDown
		/// throws ArgumentOutOfRangeException for a value outside its range. In clinometer mode the
		/// pipe-diameter box holds half the critical angle: 30 becomes 15.000. Each assignment
		/// fires nudValues_ValueChanged.
		/// </summary>
		public void SetData(RegData rd)
		{
			if (!rd.m.IsPR)
			{
				grpClinometr.Visible = true;
				grpInclinometr.Visible = false;
				nudOfs.DecimalPlaces = 2;
				nudOfs.Maximum = 180;
				nudOfs.Minimum = 0;
				nudPipeDiam.DecimalPlaces = 2;
				nudPipeDiam.Maximum = 180;
				nudPipeDiam.Minimum = 0;
				MarkerValue = CmUtils.RoundXY(rd.c.StringAngle,2);
				InternalPipeDiam = CmUtils.RoundXY(rd.c.CriticalInclAngle/2,3);
				inclRefAngle = CmUtils.RoundXY(rd.c.StringAngle,3);
				IsClinometr = true;
			}
			else
			{
				grpClinometr.Visible = false;
				grpInclinometr.Visible = true;
				nudOfs.DecimalPlaces = 3;
				nudOfs.Maximum = 9999;
				nudOfs.Minimum = -10;
				nudPipeDiam.DecimalPlaces = 3;
				nudPipeDiam.Maximum = 9999;
				nudPipeDiam.Minimum = 0;
				MarkerValue = CmUtils.RoundXY(rd.m.LVLOffset,3);
				InternalPipeDiam = CmUtils.RoundXY(rd.c.CriticalInclAngle,3);
			}
			nudGirVert.Value = (decimal)CmUtils.RoundXY(rd.c.DistanceToInclinometer,3);
			InternalMaxCapacity = CmUtils.RoundXY(rd.c.LimitingDepth,3);

			// For a fixed marker the reset button is hidden, the rounded values are replaced by
			// the raw ones, and the stored orientation is applied.
			if (rd.m.IsColumnMarkerValueFixed)
			{
				btReset.Visible = false;
            	UseRefAngle = rd.m.LVLReflAngle;
            	MarkerValue = rd.m.LVLOffset;
				InternalPipeDiam = !rd.m.IsPR ? rd.c.CriticalInclAngle/2 : rd.c.CriticalInclAngle;
				InternalMaxCapacity = rd.c.LimitingDepth;
			}
		}

        /// <summary>
        /// If CMInfoFromStr returns null for the clipboard text, nothing changes; otherwise the
        /// group caption shows the marker ID and the orientation and offset are copied in.
        /// </summary>
        private void btReset_Click(object sender, System.EventArgs e)
        {
            var m = CmUtils.CMInfoFromStr(Clipboard.GetText());
            if (m == null)
                return;

            grpMarker.Text = String.Format(StringResources.CMMarkerFromClipboardV, m.LVLID);
            UseRefAngle = m.LVLReflAngle;
            MarkerValue = m.LVLOffset;
        }

		private void btBridgeDown_Click(object sender, System.EventArgs e)
		{
            // Yes sets the reference to zero, No takes the current angle, and Cancel keeps the old
            // value. UpdateData is not called here, so the label changes on the next value change
            // or angle.
            var res = MessageBox.Show(StringResources.CMNewCur0, StringResources.CMReferenceValue, MessageBoxButtons.YesNoCancel);
			switch(res)
			{
				case DialogResult.Yes:
					inclRefAngle = 0;
					break;
				case DialogResult.No:
					inclRefAngle = FIAngle;
					break;
				case DialogResult.Cancel:
					break;
			}
		}

		/// <summary>
		/// "F" without a digit count uses the current culture's default number of decimal digits.
		/// </summary>
		private void UpdateData()
		{
			lblInclCurAngle.Text = FIAngle.ToString("F2");
			if (!IsClinometr)
			{
				lblDepth2.Text = Depth2.ToString("F");
				lblMarkerValue.Text = Value.ToString("F2");
				lblBridgeWorkValue.Text = inclRefAngle.ToString("F2");
			}
			else
			{
				lblDepth2.Text = Depth2.ToString("F2");
				lblMarkerValue.Text = Value.ToString("F2");
				lblBridgeWorkValue.Text = inclRefAngle.ToString("F1");
			}
			
		}

		private double Depth
		{
			get
			{
				return (double)nudMaxCapacity.Value;
			}
		}

		/// <summary>
		/// Offset plus current angle, minus the reference when UseRefAngle is true, halved in
		/// clinometer mode. For example, offset 10, angle 4 and reference 2 give 12, or 6 for a
		/// clinometer.
		/// </summary>
		private double Value
		{
			get
			{
                var v = MarkerValue + FIAngle - (UseRefAngle ? inclRefAngle : 0);
				if (!IsClinometr)
					return v;
				return v / 2;
			}
		}

        /// <summary>
        /// Equals 2^-Value·(Depth − diameter) + 1 for a nonzero diameter: Depth 10, diameter 2 and
        /// Value 1 give 0.5·2·4 + 1 = 5. A zero diameter makes the result NaN.
        /// </summary>
        private double Depth2
        {
            get
            {
                return Math.Pow(2.0, -Value) * InternalPipeDiam * (Depth / InternalPipeDiam - 1) + 1;
            }
        }

		private void nudValues_ValueChanged(object sender, EventArgs e)
		{
			UpdateData();
		}

		/// <summary>
		/// Stores the new angle and refreshes the labels at once.
		/// </summary>
		private void Timer1Tick(double obj)
		{
			fiAngle = obj;
			UpdateData();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
            components = new System.ComponentModel.Container();
            nudMaxCapacity = new System.Windows.Forms.NumericUpDown();
            label1 = new System.Windows.Forms.Label();
            nudPipeDiam = new System.Windows.Forms.NumericUpDown();
            nudGirVert = new System.Windows.Forms.NumericUpDown();
            label5 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            lblInclCurAngle = new System.Windows.Forms.Label();
            nudOfs = new System.Windows.Forms.NumericUpDown();
            cbOrientir = new System.Windows.Forms.ComboBox();
            grpInclinometr = new System.Windows.Forms.GroupBox();
            grpClinometr = new System.Windows.Forms.GroupBox();
            label13 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            lblInclAngleBridge = new System.Windows.Forms.Label();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            btBridgeDown = new System.Windows.Forms.Button();
            lblBridgeWorkValue = new System.Windows.Forms.Label();
            grpMarker = new System.Windows.Forms.GroupBox();
            lblMarkerID = new System.Windows.Forms.Label();
            lblMarkerValue = new System.Windows.Forms.Label();
            lblDepth2 = new System.Windows.Forms.Label();
            btReset = new System.Windows.Forms.Button();
            timer1 = new System.Windows.Forms.Timer(components);
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxCapacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPipeDiam)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGirVert)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOfs)).BeginInit();
            this.grpInclinometr.SuspendLayout();
            this.grpClinometr.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.grpMarker.SuspendLayout();
            SuspendLayout();
            // 
            // nudMaxCapacity
            // 
            nudMaxCapacity.DecimalPlaces = 3;
            nudMaxCapacity.Location = new System.Drawing.Point(150, 50);
            nudMaxCapacity.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            nudMaxCapacity.Minimum = new decimal(new int[] {
            -1981284353,
            -1966660860,
            0,
            -2147483648});
            nudMaxCapacity.Name = "nudMaxCapacity";
            nudMaxCapacity.Size = new System.Drawing.Size(78, 20);
            nudMaxCapacity.TabIndex = 5;
            nudMaxCapacity.ValueChanged += new System.EventHandler(this.nudValues_ValueChanged);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(6, 93);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(81, 13);
            label1.TabIndex = 0;
            label1.Text = "Диаметр трубы";
            // 
            // nudPipeDiam
            // 
            nudPipeDiam.DecimalPlaces = 3;
            nudPipeDiam.Location = new System.Drawing.Point(93, 91);
            nudPipeDiam.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            nudPipeDiam.Minimum = new decimal(new int[] {
            -1981284353,
            -1966660860,
            0,
            -2147483648});
            nudPipeDiam.Name = "nudPipeDiam";
            nudPipeDiam.Size = new System.Drawing.Size(76, 20);
            nudPipeDiam.TabIndex = 1;
            nudPipeDiam.ValueChanged += new System.EventHandler(this.nudValues_ValueChanged);
            // 
            // nudGirVert
            // 
            nudGirVert.DecimalPlaces = 3;
            nudGirVert.Location = new System.Drawing.Point(118, 16);
            nudGirVert.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            nudGirVert.Minimum = new decimal(new int[] {
            -1981284353,
            -1966660860,
            0,
            -2147483648});
            nudGirVert.Name = "nudGirVert";
            nudGirVert.Size = new System.Drawing.Size(52, 20);
            nudGirVert.TabIndex = 3;
            nudGirVert.ValueChanged += new System.EventHandler(this.nudValues_ValueChanged);
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(6, 71);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(137, 13);
            label5.TabIndex = 1;
            label5.Text = "Разница верхней и нижней";
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(6, 19);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(109, 42);
            label2.TabIndex = 2;
            label2.Text = "Глубина до установки датчика, м";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(6, 45);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(60, 13);
            label3.TabIndex = 4;
            label3.Text = "Ориентация";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(6, 71);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(105, 13);
            label4.TabIndex = 5;
            label4.Text = "Текущий угол наклона";
            // 
            // lblInclCurAngle
            // 
            lblInclCurAngle.AutoSize = true;
            lblInclCurAngle.Location = new System.Drawing.Point(150, 73);
            lblInclCurAngle.Name = "lblInclCurAngle";
            lblInclCurAngle.Size = new System.Drawing.Size(10, 13);
            lblInclCurAngle.TabIndex = 6;
            lblInclCurAngle.Text = "-";
            lblInclCurAngle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // nudOfs
            // 
            nudOfs.DecimalPlaces = 3;
            nudOfs.Location = new System.Drawing.Point(187, 43);
            nudOfs.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            nudOfs.Minimum = new decimal(new int[] {
            -1981284353,
            -1966660860,
            0,
            -2147483648});
            nudOfs.Name = "nudOfs";
            nudOfs.Size = new System.Drawing.Size(83, 20);
            nudOfs.TabIndex = 11;
            nudOfs.ValueChanged += new System.EventHandler(this.nudValues_ValueChanged);
            // 
            // cbOrientir
            // 
            cbOrientir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbOrientir.Items.AddRange(new object[] {
            StringResources.CMReferenceValueV,
            StringResources.CMTiltAngleV});
            cbOrientir.Location = new System.Drawing.Point(176, 43);
            cbOrientir.Name = "cbOrientir";
            cbOrientir.Size = new System.Drawing.Size(94, 21);
            cbOrientir.TabIndex = 15;
            // 
            // grpInclinometr
            // 
            grpInclinometr.Controls.Add(nudMaxCapacity);
            grpInclinometr.Controls.Add(label1);
            grpInclinometr.Controls.Add(nudPipeDiam);
            grpInclinometr.Location = new System.Drawing.Point(0, 148);
            grpInclinometr.Name = "grpInclinometr";
            grpInclinometr.Size = new System.Drawing.Size(276, 123);
            grpInclinometr.TabIndex = 18;
            grpInclinometr.TabStop = false;
            grpInclinometr.Text = "Инклинометр";
            // 
            // grpClinometr
            // 
            grpClinometr.Controls.Add(nudGirVert);
            grpClinometr.Controls.Add(label5);
            grpClinometr.Controls.Add(label2);
            grpClinometr.Controls.Add(label3);
            grpClinometr.Controls.Add(label4);
            grpClinometr.Controls.Add(lblInclCurAngle);
            grpClinometr.Controls.Add(nudOfs);
            grpClinometr.Controls.Add(cbOrientir);
            grpClinometr.Controls.Add(label13);
            grpClinometr.Controls.Add(label14);
            grpClinometr.Controls.Add(lblInclAngleBridge);
            grpClinometr.Controls.Add(flowLayoutPanel1);
            grpClinometr.Location = new System.Drawing.Point(0, 0);
            grpClinometr.Name = "grpClinometr";
            grpClinometr.Size = new System.Drawing.Size(276, 148);
            grpClinometr.TabIndex = 19;
            grpClinometr.TabStop = false;
            grpClinometr.Text = "Клинометр";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(6, 97);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(118, 13);
            label13.TabIndex = 16;
            label13.Text = "Опорный угол наклона";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(6, 123);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(121, 13);
            label14.TabIndex = 18;
            label14.Text = "Угол установки датчика";
            // 
            // lblInclAngleBridge
            // 
            lblInclAngleBridge.AutoSize = true;
            lblInclAngleBridge.Location = new System.Drawing.Point(179, 123);
            lblInclAngleBridge.Name = "lblInclAngleBridge";
            lblInclAngleBridge.Size = new System.Drawing.Size(16, 13);
            lblInclAngleBridge.TabIndex = 19;
            lblInclAngleBridge.Text = "32";
            lblInclAngleBridge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Controls.Add(btBridgeDown);
            flowLayoutPanel1.Controls.Add(lblBridgeWorkValue);
            flowLayoutPanel1.Location = new System.Drawing.Point(217, 90);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(128, 29);
            flowLayoutPanel1.TabIndex = 20;
            flowLayoutPanel1.WrapContents = false;
            // 
            // btBridgeDown
            // 
            btBridgeDown.AutoSize = true;
            btBridgeDown.Location = new System.Drawing.Point(3, 3);
            btBridgeDown.Name = "btBridgeDown";
            btBridgeDown.Size = new System.Drawing.Size(92, 23);
            btBridgeDown.TabIndex = 12;
            btBridgeDown.Text = "Новый мост";
            btBridgeDown.Click += new System.EventHandler(this.btBridgeDown_Click);
            // 
            // lblBridgeWorkValue
            // 
            lblBridgeWorkValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lblBridgeWorkValue.AutoSize = true;
            lblBridgeWorkValue.Location = new System.Drawing.Point(103, 7);
            lblBridgeWorkValue.Name = "lblBridgeWorkValue";
            lblBridgeWorkValue.Size = new System.Drawing.Size(22, 13);
            lblBridgeWorkValue.TabIndex = 8;
            lblBridgeWorkValue.Text = "23";
            lblBridgeWorkValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // grpMarker
            // 
            grpMarker.Controls.Add(lblMarkerValue);
            grpMarker.Controls.Add(lblDepth2);
            grpMarker.Controls.Add(lblMarkerID);
            grpMarker.Location = new System.Drawing.Point(0, 277);
            grpMarker.Name = "grpMarker";
            grpMarker.Size = new System.Drawing.Size(276, 110);
            grpMarker.TabIndex = 20;
            grpMarker.TabStop = false;
            // 
            // lblMarkerID
            // 
            lblMarkerID.AutoSize = true;
            lblMarkerID.Location = new System.Drawing.Point(147, 15);
            lblMarkerID.Name = "lblMarkerID";
            lblMarkerID.Size = new System.Drawing.Size(10, 13);
            lblMarkerID.TabIndex = 3;
            lblMarkerID.Text = "-";
            lblMarkerID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMarkerValue
            // 
            lblMarkerValue.AutoSize = true;
            lblMarkerValue.Location = new System.Drawing.Point(147, 71);
            lblMarkerValue.Name = "lblMarkerValue";
            lblMarkerValue.Size = new System.Drawing.Size(10, 13);
            lblMarkerValue.TabIndex = 6;
            lblMarkerValue.Text = "-";
            lblMarkerValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDepth2
            // 
            lblDepth2.AutoSize = true;
            lblDepth2.Location = new System.Drawing.Point(150, 85);
            lblDepth2.Name = "lblDepth2";
            lblDepth2.Size = new System.Drawing.Size(10, 13);
            lblDepth2.TabIndex = 5;
            lblDepth2.Text = "-";
            lblDepth2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btReset
            // 
            btReset.AutoSize = true;
            btReset.Location = new System.Drawing.Point(3, 393);
            btReset.Name = "btReset";
            btReset.Size = new System.Drawing.Size(262, 23);
            btReset.TabIndex = 22;
            btReset.Text = "Обновить подстройку из проекта";
            btReset.Click += new System.EventHandler(this.btReset_Click);
            // 
            // timer1
            // 
            timer1.Enabled = true;
            timer1.Interval = 500;
            timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ColumnMarkerControl
            // 
            Controls.Add(btReset);
            Controls.Add(grpMarker);
            Controls.Add(grpClinometr);
            Controls.Add(grpInclinometr);
            Name = "ColumnMarkerControl";
            Size = new System.Drawing.Size(276, 421);
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxCapacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPipeDiam)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGirVert)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOfs)).EndInit();
            this.grpInclinometr.ResumeLayout(false);
            this.grpInclinometr.PerformLayout();
            this.grpClinometr.ResumeLayout(false);
            this.grpClinometr.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.grpMarker.ResumeLayout(false);
            this.grpMarker.PerformLayout();
            ResumeLayout(false);

        }
        #endregion
    }
}
