using System;
using System.Windows.Forms;

using Brideno;
using Brideno.UpdateService;
using Brideno.Registration;

namespace Registration3
{
    public partial class Main_Form : System.Windows.Forms.Form, IMainRegWindow
    {
		private async void ExportDataMenu_Click(object sender, EventArgs e)
		{
			// Stop runs before the loader is built, so any running work halts before constants are
			// fetched for the tablet.
			Stop();
			Brideno.UpdateService.UpdateLoader updateLoader = new Brideno.UpdateService.UpdateLoader(Brideno.Reg3Config.Instance.UpdateServerAdress);
			updateLoader.Owner = this;
			try
			{
				// The menu item stays disabled for the whole await, so repeated clicks cannot
				// start overlapping loads; finally re-enables it even when the load throws.
				ExportDataMenu.Enabled = false;
				await updateLoader.UpdaeteConstantsAsync(Registration.Planshet);
			}
			finally
			{
				ExportDataMenu.Enabled = true;
			}
		}

		private async void ExportDataMenu_Click_1(object sender, EventArgs e)
		{
			await Brideno.Standard.Export.MakeUpdate();
		}

#if ORIGINAL_API
		private async void StartTestAction()
		{
			await TestActions.StartAction();
		}
#endif

		/// <summary>
		/// The isConstant and loaderMessage arguments are not read here.
		/// </summary>
		public async void OnUpdatingConstants(bool isConstant, string loaderMessage)
		{
			UpdateLoader loader = new UpdateLoader(Reg3Config.Instance.UpdateServerAdress);
			try
			{
				ExportDataMenu.Enabled = false;
				await loader.LoadNewSettingsAsync();
			}
			finally
			{
				ExportDataMenu.Enabled = true;
			}
		}
    }
}
