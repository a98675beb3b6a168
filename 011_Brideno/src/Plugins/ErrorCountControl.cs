/*
 * A Windows Forms user control with a group box, two labels and two text fields; SetErrCount takes
 * two integers, and Dispose overrides the base control's cleanup.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
	public class ErrorCountControl : System.Windows.Forms.UserControl
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ErrorCountControl()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetErrCount(int err, int count)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose( bool disposing )
		{
		}

		private string errText;

		private string countText;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
		}

		/// <summary>
		/// Starts as null, as any unassigned reference field does, so any disposal code must check
		/// it before use.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.GroupBox groupBox;

		private System.Windows.Forms.Label lblErr;

		private System.Windows.Forms.Label lblCount;
	}
}
