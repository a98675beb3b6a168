using System;
using System.Windows.Forms;
using Brideno;
using Brideno.Dialogs;
using Brideno.Registrators;
using Brideno.Registration;

namespace Registration3
{
	/// <summary>
	/// Creation of a new pallet
	/// </summary>
	public partial class Main_Form : Form, IMainRegWindow
	{
		#region Events
		/// <summary>
		/// Add pallet menu item handler
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void AddPalletClick(object a, EventArgs b)
		{
			// The dialog starts with empty intervals; cached pallet graphics are dropped only when
			// it reports a save.
			using (var dlg = new AcousticPalletDialog())
			{
				SetPalletIntervals(dlg, new Brideno.Registration.PalettIntervals());
				dlg.ShowDialog();
				if (IsPalletDialogSaved(dlg))
					ClearPallets();
			}
		}
		#endregion
	}
}
