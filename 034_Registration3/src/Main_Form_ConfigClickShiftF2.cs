/*
 * Opens a dialog on a clone of the device configuration. On OK, the edited configuration is
 * written to an XML file and only then assigned to Registration.PriborCfg.
 */
using System;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Registration3
{
	public partial class Main_Form : Form, IMainRegWindow
	{
		#region Events
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void OnPriborConfigClick(object a, EventArgs b)
		{
			EditPriborConfig();
		}
		#endregion

		/// <summary>
		/// Shows the device configuration Dialog
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void EditPriborConfig()
		{
			// Because the dialog edits a clone, cancelling leaves the current device configuration
			// untouched.
			ConfigForm dlg = new ConfigForm(((PriborConfig)GetPriborConfig()).GetClone());
			try
			{
				SetControlText(dlg, ConcatStrings(Localization.LocalizedStrings.DeviceSettings, "Конфигурация прибора", Registration.Planshet.PriborName));

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					PriborConfig cfg = (PriborConfig)GetConfigSelectedObject(dlg);
					SaveXmlFile(cfg);
					Registration.PriborCfg = cfg;
				}
			}
			finally { if (dlg != null) dlg.Dispose(); }
		}
	}
}
