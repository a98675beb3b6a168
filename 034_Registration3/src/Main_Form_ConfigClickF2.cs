/*
 * Lets the user edit a clone of the application configuration and, on OK, replaces the live
 * configuration. It then pushes the new values into the session, the connected registrator and the
 * graph and table panes, and saves them. Step, resolution and header style are recorded before the
 * dialog so that changes can be detected afterwards. A step change is either rolled back or resets
 * the application data.
 */
using Brideno;
using Brideno.Controls.Registration;
using Brideno.Registration;
using System;
using System.Windows.Forms;

namespace Registration3
{
	/// <summary>
	/// Pressing F2 shows the Configuration Dialog
	/// </summary>
	public partial class Main_Form : Form, IMainRegWindow
	{
		#region Events
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void ConfigureClick(object a, EventArgs b)
		{
			using (ConfigForm dlg = new ConfigForm(CloneConfig()))
			{
				// These three values must be read before NewConfig replaces the instance, because
				// the comparisons below check the new configuration against them.
				int bakStep = GetConfigStep(Reg3Config.Instance);
				int bakResolution = GetConfigResolution(Reg3Config.Instance);
				bool bakHeaderLightStyle = GetHeaderLightStyle(Reg3Config.Instance);

				if (dlg.ShowDialog() != DialogResult.OK)
					return;

				Reg3Config.NewConfig((Reg3Config)dlg.SelectedObject);

				if (Reg3Config.Instance.Step != bakStep)
				{
					string message = (string)LocalizeText2(LookupString(7974), LookupString(8094), null);
					// If records already exist and the user declines, the old step is written back
					// into the new configuration. With no records, the reset runs without asking.
					if (CountRecords(GetSession()) > 0 && !ShowQuestionMessageBox(message, "Сброс настроек", false))
					{
						SetConfigStep(Reg3Config.Instance, bakStep);
					}
					else
					{
						ResetAppData();
						((RecSession)GetSession()).Step = GetConfigStep(Reg3Config.Instance);
						if (IsRegistratorConnected())
							SetRecordStepCm(Registrator.Current, GetSessionStep(GetSession()));
						RenderGraphPane(graphPane);
					}
				}

				SetMainGraphicsHq(GetMainGraph(graphPane), Reg3Config.Instance.GraphicsHQ);

				// Установка автосмещения
				if (IsRegistratorConnected())
					Registrator.Current.SetSkIn1M(Reg3Config.Instance.SkIn1Unit, false);

				if (Registrator.Current != null)
					SetMmCorrectionEnabled(Registrator.Current, GetMmDepthCorrect(Reg3Config.Instance));

				Reg3Config.Save();
				SetGraphColorSettings(graphPane, GetColorSettings(Reg3Config.Instance));

				// A change in resolution or in header style makes the table pane do a full render.
				// Otherwise Render(false) is called.
				bool fullRender = false;
				if (GetConfigResolution(Reg3Config.Instance) != bakResolution)
				{
					graphPane.SetResolution(GetResolutionScaled(Reg3Config.Instance));
					PopulateResolutions(GetConfigResolution(Reg3Config.Instance));
					fullRender = true;
				}
				if (Reg3Config.Instance.HeaderLightStyle != bakHeaderLightStyle)
					fullRender = true;

				SetGraphScrolling(graphPane, Reg3Config.Instance.Scrollig);
				RenderGraphPane(graphPane);
				((TablePaneControl2)GetTablePane(graphPane)).Render(fullRender);

				UpdateStatusText();
				BuildRegistratorMenu();
				ApplyStandardLibVariables();
				SetItemVisible(configMenuItem2, GetUseGeoCloud(Reg3Config.Instance));
			}
		}
		#endregion
	}
}
