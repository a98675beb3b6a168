/*
 * Shows one numbered interval's entered top depth, raises ValChanged on each edit, and on request
 * writes the signed difference from a reference depth, with a direction hint, into its result
 * label.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
	public partial class CalcPVR_Control : UserControl
	{
		public CalcPVR_Control(int num)
		{
			InitializeComponent();
			Number = num;
			IntName_label.Text = "Интервал №" + Number.ToString();
		}


		public int Number { get; set; }

		public event EventHandler<EventArgs> ValChanged;

		public decimal Val
		{
			get { return Val_numericUpDown.Value; }
		}

		public string Calc(decimal d)
		{
			// Example: Val 12.50 and d 13.00 give -0.50, so the text is "-0.50 м " plus the raise
			// hint; zero falls into the lowering branch.
			var diff = this.Val - d;
			string s = diff.ToString("0.00") + " м ";

			if (diff < 0)
				s += "поднять отмерить в сторону скважины";
			else
				s += "опустить отмерить в строну подъемника";

			this.Calc_label.Text = s;
			return s;

		}

		private void Val_numericUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (ValChanged != null)
				ValChanged(this, EventArgs.Empty);
		}
	}
}
