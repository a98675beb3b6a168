/*
 * Rebuilds the pallet submenu from the current acoustics each time it opens, so new pallet names
 * appear.
 */
using System;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Registration3
{
	public partial class Main_Form : Form, IMainRegWindow
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnPalletMenuOpening(object a, EventArgs b) // открыли левый пункт меню
		{
			RebuildPalletMenu();
		}
	}
}
