/*
 * Opens the pallet dialog for the pallet named by the clicked menu item. If the user saved it,
 * each acoustic's pallet is cleared and the graph pane is redrawn through ClearPallets, which the
 * add-pallet handler also uses.
 */
using System;
using System.Windows.Forms;
using Brideno;
using Brideno.Controls.Registration;
using Brideno.Registration;

namespace Registration3
{
	public partial class Main_Form : Form, IMainRegWindow
	{
		#region Events
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void EditPalletClick(object a, EventArgs e)
		{
			// The sender's text is used as the pallet name, so a sender that is not a menu item is
			// ignored.
			ToolStripMenuItem menu = a as ToolStripMenuItem;
			if (menu == null)
				return;

			AcousticPalletDialog formPalletSettings = new AcousticPalletDialog(menu.Text);
			formPalletSettings.ShowDialog();
			if (!formPalletSettings.Saved)
				return;

			//Update the pellet graphics, because the hahses may have changed
			ClearPallets();
		}
		#endregion

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ClearPallets()
		{
			foreach (var acoustic in Registration.Planshet.Acoustics)
				acoustic.ClearPalett();

			RenderGraphPane(graphPane);
		}
	}
}
