/*
 * Two buttons that raise OnStiClick, with On set to true for the enable button and false for the
 * disable button.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins.KaskadDlls
{
	public partial class MeltelinStiForKaskadControl : UserControl
	{
		public MeltelinStiForKaskadControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Raised on the UI thread; when no handler is attached, a click does nothing.
		/// </summary>
		public event EventHandler<KaskadStiCmdEventArgs> OnStiClick;

		private void STI_ON_button_Click(object sender, EventArgs e)
		{
			OnStiClick?.Invoke(this, new KaskadStiCmdEventArgs { On = true });
		}

		private void STI_OFF_button_Click(object sender, EventArgs e)
		{
			OnStiClick?.Invoke(this, new KaskadStiCmdEventArgs { On = false });
		}
	}

	public class KaskadStiCmdEventArgs : EventArgs
	{
		public bool On { get; set; }
	}
}
