/*
 * Adds a recording interval. The user picks a depth range, preset to the session's minimum and
 * maximum indexes. An IntervalInfo is built from the planshet, that range, the session and the
 * current well info. Each plugin is called with the interval's folder before the interval record
 * is written to the session.
 */
using System;
using System.Windows.Forms;
using Brideno;
using Brideno.Controls.Registration;
using Brideno.Registration;
using Brideno.Registrators;
using Brideno.Plugins;
using Brideno.Dialogs;

namespace Registration3
{
	/// <summary>
	/// All the Main_Form events are collected here
	/// </summary>
	public partial class Main_Form : Form, IMainRegWindow
	{
		#region Events

		/// <summary>
		/// Add a recording interval
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void AddIntervalClick(object a, EventArgs b)
		{
			Brideno.Dialogs.Registration.DepthDiapasonDlg dlg = new Brideno.Dialogs.Registration.DepthDiapasonDlg();
			SetDepthDiapasonDialog(dlg, new DepthDiapason(GetMinIndex(GetSession()), GetMaxIndex(GetSession())));
			if (dlg.ShowDialog() != DialogResult.OK)
				return;

			IntervalInfo interval = new IntervalInfo(Registration.Planshet, (DepthDiapason)GetDepthDiapasonDialog(dlg), (RecSession)GetSession(),
				(WellInfo)GetCurrentWellInfo());
			if (Registrator.Current != null)
				SetIntervalRegistratorInfo(interval, Registrator.Current.GetRecordInfo());

			string fileName = (string)BuildIntervalFileName(interval, GetFileNameMask(Reg3Config.Instance));
			// The folder path is the intervals root plus a name built from the interval and the
			// configured file name mask, with a trailing slash. It is then passed through
			// LimitFileNameLength.
			string pluginsPath = string.Concat(RegPaths.IntervalsPath, fileName, "/");
			pluginsPath = LimitFileNameLength(pluginsPath);

			IRegPlugin[] plugins = (IRegPlugin[])GetPlugins();
			for (int i = 0; i < plugins.Length; i++)
				CallPluginWritingInterval(plugins[i], pluginsPath, interval, GetSession());

			WriteIntervalRecord(GetSession(), interval, pluginsPath);
		}

		#endregion
	}
}
