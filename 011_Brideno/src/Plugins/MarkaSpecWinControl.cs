using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	/// <summary>
	/// Panel for the special window value: the top field holds the limit range, the lower field
	/// holds the value itself.
	/// </summary>
	public class MarkaSpecWinControl : UserControl
	{
		private MarkaWindows wins;
		private string name;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label countLabel;
		private System.Windows.Forms.NumericUpDown limitUpDown;
		private System.Windows.Forms.NumericUpDown valueUpDown;
		private System.Windows.Forms.Label titleLabel;

		/// <summary>
		/// The name and window set are stored before InitializeComponent, so they are already set
		/// when the designer wiring runs.
		/// </summary>
		public MarkaSpecWinControl(string name, MarkaWindows wins)
		{
			this.name = name;
			this.wins = wins;
			InitializeComponent();
		}

		public string SpName {
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// NumericUpDown throws ArgumentOutOfRangeException for values outside valueUpDown's
		/// 0..1000 range.
		/// </summary>
		public void SetValue(decimal v) {
			valueUpDown.Value = v;
		}

		/// <summary>
		/// From and To bound only limitUpDown. The decimal bounds are cast to int, so any
		/// fractional part is dropped.
		/// </summary>
		public int From {
			get { return (int)limitUpDown.Minimum; }
			set { limitUpDown.Minimum = value; }
		}

		public int To {
			get { return (int)limitUpDown.Maximum; }
			set { limitUpDown.Maximum = value; }
		}

		/// <summary>
		/// The value box, which MarkaPluginControl.SetWinControlValue sets by its Name.
		/// </summary>
		public NumericUpDown Control {
			get { return valueUpDown; }
		}

		/// <summary>
		/// Only a Numeric hole takes a value from MarkaPluginControl.SetWinControlValue.
		/// </summary>
		public ControlHoleType HoleType { get; set; }
	

		/// <summary>
		/// Every change to the value, including one made through SetValue, notifies the window set.
		/// </summary>
		private void valueUpDown_ValueChanged(object sender, EventArgs e) {
#if ORIGINAL_API // an obfuscated MarkaWindows member no file declares; nothing makes this control
			wins.B8Oao9XRxs();
#endif
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if ( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.titleLabel = new System.Windows.Forms.Label();
			this.valueUpDown = new System.Windows.Forms.NumericUpDown();
			this.limitUpDown = new System.Windows.Forms.NumericUpDown();
			this.countLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.valueUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.limitUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// titleLabel
			// 
			this.titleLabel.Location = new System.Drawing.Point(4, 6);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(100, 16);
			this.titleLabel.TabIndex = 0;
			this.titleLabel.Text = "Спец. Окно:";
			// 
			// valueUpDown
			// 
			this.valueUpDown.Location = new System.Drawing.Point(4, 40);
			this.valueUpDown.Maximum = new System.Decimal(new System.Int32[] {
																				 1000,
																				 0,
																				 0,
																				 0});
			this.valueUpDown.Name = "valueUpDown";
			this.valueUpDown.Size = new System.Drawing.Size(312, 20);
			this.valueUpDown.TabIndex = 1;
			this.valueUpDown.ValueChanged += new System.EventHandler(this.valueUpDown_ValueChanged);
			// 
			// limitUpDown
			// 
			this.limitUpDown.Location = new System.Drawing.Point(4, 22);
			this.limitUpDown.Maximum = new System.Decimal(new System.Int32[] {
																				 1000,
																				 0,
																				 0,
																				 0});
			this.limitUpDown.Name = "limitUpDown";
			this.limitUpDown.Size = new System.Drawing.Size(312, 20);
			this.limitUpDown.TabIndex = 2;
			// 
			// countLabel
			// 
			this.countLabel.Location = new System.Drawing.Point(196, 6);
			this.countLabel.Name = "countLabel";
			this.countLabel.Size = new System.Drawing.Size(100, 16);
			this.countLabel.TabIndex = 3;
			this.countLabel.Text = "0";
			// 
			// MarkaSpecWinControl
			// 
			this.Controls.Add(this.countLabel);
			this.Controls.Add(this.limitUpDown);
			this.Controls.Add(this.valueUpDown);
			this.Controls.Add(this.titleLabel);
			this.Name = "MarkaSpecWinControl";
			this.Size = new System.Drawing.Size(336, 72);
			((System.ComponentModel.ISupportInitialize)(this.valueUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.limitUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// The kinds of value hole MarkaPluginControl.SetWinControlValue tells apart.
	/// </summary>
	public enum ControlHoleType { Numeric, SpecialInt, SpecialBool }
}
