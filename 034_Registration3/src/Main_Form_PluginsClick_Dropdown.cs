using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Dialogs;
using Brideno.Registration;

namespace Registration3
{
	public partial class Main_Form : Form, IMainRegWindow
	{
		#region Events
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RebuildPalletMenu()
		{
			// Several acoustics can share one pallet name, so each name gets only one menu entry.
			List<string> paletts = new List<string>();

			foreach (var acoustic in Registration.Planshet.Acoustics.Select(x => x.Name))
			{
				if (!paletts.Contains(acoustic))
					paletts.Add(acoustic);
			}

			//Remove the existing pallet menu items, if any
			ClearToolStripItems(palletsMenuItem.DropDownItems);

			//Add a list of paletts
			foreach (var pallettName in paletts)
			{
				var item = new ToolStripMenuItem(pallettName);
				item.Click += new EventHandler(EditPalletClick);
				palletsMenuItem.DropDownItems.Add(item);
			}

			//Separator before the pallet creation item
			if (GetArrangedElementCount(palletsMenuItem.DropDownItems) > 0)
				palletsMenuItem.DropDownItems.Add(new ToolStripSeparator());

			//Add a menu item to support pallets creation
			var menuCreatePallet = new ToolStripMenuItem(Brideno.Utils.Loc("пказрвыальваипавло",
				"ДОБАВИТЬ ПАЛЛЕТКУ",
				"теереремм"));
			// The create item is always last, even with no pallets.
			menuCreatePallet.Click += new EventHandler(AddPalletClick);
			palletsMenuItem.DropDownItems.Add(menuCreatePallet);
		}
		#endregion
	}
}
