/*
 * Event handlers for the main form that move device-constant files between a server folder and
 * local folders, export a device configuration report, and build a list of flash data restorers.
 * Each handler works on its own. Most handlers first show one or two selection dialogs, then copy
 * or merge files under the server constants folder from Reg3Config.Instance.
 * Registration.PriborCfg and Registration.Planshet supply the default selections. Errors are
 * caught inside each handler and shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.IO;
using Eic = Brideno;
using Microsoft.Win32;
using System.Diagnostics;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Brideno.Dialogs;
using Brideno.WinForms;
using BrineNor;

namespace Registration3
{
    public partial class Main_Form : Form, Eic.IMainRegWindow
    {
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ExportConfigReport(object sender, EventArgs e)
		{
			PriborConfig pribor = Registration.PriborCfg;
			// The base path is the application path, a resource string and the configuration name.
			// Each candidate extension is appended to this base.
			string reportBase = GetAppPath() + Resources2.Strings.Get(16032) + pribor.Name;
			string[] extensions = new string[]
			{
				Resources2.Strings.Get(16184),
				Resources2.Strings.Get(16196),
				Resources2.Strings.Get(16208)
			};
			// Extensions are tried in array order. The first report file that exists is opened
			// through the shell, and the method returns without writing a new report.
			foreach (string extension in extensions)
			{
				if (File.Exists(reportBase + extension))
				{
					Process process = new Process();
					process.StartInfo.FileName = reportBase + extension;
					process.Start();
					return;
				}
			}

			string text = GetReportFilePath();
			var rtb = new RichTextBox();
			// Loading the description into the RichTextBox as RTF and reformatting it can throw.
			// The catch then recreates the same file and writes the raw description text instead.
			try
			{
				using (var sw = new System.IO.StreamWriter(text))
				{
					sw.Write(pribor.Name);
					rtb.Rtf = pribor.Desciption;
					ApplyReportFormat(rtb, GetReportFormat());
					sw.Write(rtb.Rtf);
				}
			}
			catch
			{
				using (var sw = new System.IO.StreamWriter(text))
				{
					sw.Write(pribor.Name);
					sw.Write(pribor.Desciption);
				}
			}

			// The report path that was just written is passed as the second argument.
			RunProgram(false, new string[] { Resources2.Strings.Get(16220), text });
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CopyFilesWithProgress(object sender, EventArgs e)
		{
			// progressShown records whether the progress window opened, and close calls are
			// guarded by it.
			bool progressShown = ShowProgress(ConstMessages.crpsmsg167, false);
			try
			{
				var files = Directory.GetFiles(Reg3Config.Instance.ServerConstFolder, Resources2.Strings.Get(16280));
				for (int i = 0; i < files.Length; i++)
				{
					// Progress is set before each copy, so four files report 0 to 3 of 4.
					// File.Copy with overwrite replaces local files that have the same name.
					Progress.SetValue(i, files.Length);
					string fileToCopy = GetConstPath() + Path.GetFileName(files[i]);
					File.Copy(files[i], fileToCopy, true);
				}
				if (progressShown)
					Progress.Close();
				ShowErrorMessageBox($"{ConstMessages.premsgr133}{files.Length}", WindowCaption);
			}
			catch (Exception ex)
			{
				if (progressShown)
					CloseProgress();
				ShowWarningMessageBox($"{ConstMessages.premsgr125}{GetExceptionMessage(ex)}", WindowCaption);
			}
			finally
			{
				if (progressShown)
					CloseProgress();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EditDeviceConstants(object sender, EventArgs e)
		{
			try
			{
				// Configuration names are listed without extension, and the current device
				// configuration is preselected.
				var dlgFiles = new OneItemSelectDlg(Directory.GetFiles(GetConfigPath(), Resources2.Strings.Get(16418))
					.Select(f => Path.GetFileNameWithoutExtension(f)).ToArray());
				SetControlText(dlgFiles, ConstMessages.Msgselplfol);
				dlgFiles.SelectedItem = Registration.PriborCfg.Name;
				if (dlgFiles.ShowDialog() != DialogResult.OK)
					return;
				// The same file name is used for the local source and for the server target.
				string fileName = dlgFiles.SelectedItem.ToString() + Resources2.Strings.Get(8570);
				string sourcePath = GetConstPath() + fileName;
				// If there is no local constants file, the method returns without any message.
				if (!File.Exists(sourcePath))
					return;
				Brideno.Registration.ConstantsCollection source = Brideno.Registration.ConstantsCollection.FromFile(sourcePath);

				var dlgDevices = new OneItemSelectDlg(((IEnumerable<Brideno.Registration.DeviceConstants>)source.Collection)
					.Select(d => d.Number).ToArray());
				SetControlText(dlgDevices, Resources2.Strings.Get(16474));
				dlgDevices.SelectedItem = Registration.Planshet.PriborNumber.ToString();
				if (dlgDevices.ShowDialog() != DialogResult.OK)
					return;
				string deviceName = dlgDevices.SelectedItem.ToString();
				string targetPath = Reg3Config.Instance.ServerConstFolder + Resources2.Strings.Get(5874) + fileName;
				// A missing server file raises an exception, which the catch reports in an error
				// box.
				if (!File.Exists(targetPath))
					throw new Exception(Resources2.Strings.Get(16600));

				Brideno.Registration.ConstantsCollection target = Brideno.Registration.ConstantsCollection.FromFile(targetPath);
				// The device is looked up in both collections. Any existing target entry is
				// removed before the source entry is appended, so the target keeps a single entry
				// for that device, placed at the end of the list.
				Brideno.Registration.DeviceConstants dsc = ((Brideno.Registration.DeviceConstantsCollection)source.Collection).GetItem(deviceName) as Brideno.Registration.DeviceConstants;
				Brideno.Registration.DeviceConstants dc = ((Brideno.Registration.DeviceConstantsCollection)target.Collection).GetItem(deviceName) as Brideno.Registration.DeviceConstants;
				if (dc != null)
					((List<Brideno.Registration.DeviceConstants>)target.Collection).Remove(dc);
				((List<Brideno.Registration.DeviceConstants>)target.Collection).Add(dsc);
				target.Save(targetPath);
				ShowMessageBox(Resources2.Strings.Get(16522), ConstMessages.mberr0171);
			}
			catch (Exception ex)
			{
				ShowErrorMessageBox(Resources2.Strings.Get(16672) + GetExceptionMessage(ex), ConstMessages.mberr0171);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void ImportServerConstants(object sender, EventArgs e)
		{
			try
			{
				// Names come from RegPaths.CfgPath rather than GetConfigPath().
				var wf = new OneItemSelectDlg(Directory.GetFiles(Brideno.RegPaths.CfgPath, Resources2.Strings.Get(16418))
					.Select(f => Path.GetFileNameWithoutExtension(f)).ToArray());
				SetControlText(wf, ConstMessages.Msgselplfol);
				wf.SelectedItem = Registration.PriborCfg.Name;
				if (wf.ShowDialog() != DialogResult.OK)
					return;
				string fileName = wf.SelectedItem.ToString() + Resources2.Strings.Get(8570);
				string outFile = GetConstPath() + fileName;
				string inFile = Reg3Config.Instance.ServerConstFolder + Resources2.Strings.Get(5874) + fileName;
				if (!File.Exists(inFile))
					throw new Exception(Resources2.Strings.Get(16600));
				// Data flows from the server to the local copy with overwrite, the opposite
				// direction to EditDeviceConstants.
				File.Copy(inFile, outFile, true);
				ShowMessageBox(ConstMessages.premsgr124, ConstMessages.mberr0171);
			}
			catch (Exception ex)
			{
				ShowMessageBox($"{ConstMessages.premsgr125}{GetExceptionMessage(ex)}"
					, ConstMessages.mberr0171);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowFlashRestoreForm(object sender, EventArgs e)
		{
			// The form is modal, so the handler blocks until it closes.
			LannolixFlashRestoreForm flr = new LannolixFlashRestoreForm();
			flr.ShowDialog();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private UniversalRestorer[] CreateRestorers()
		{
			// Each restorer is paired with its static name as SearchName. The returned array holds
			// four entries in this fixed order.
			List<UniversalRestorer> rz = new System.Collections.Generic.List<UniversalRestorer>();
			rz.Add(new UniversalRestorer() { SearchName = Brideno.Plugins.Lannolix2AutoFlashDataRestorer.StaticName, Restorer = new Brideno.Plugins.Lannolix2AutoFlashDataRestorer() });
			rz.Add(new UniversalRestorer() { SearchName = Brideno.Plugins.AMK2000SKUFlashDataRestorer.StaticName, Restorer = new Brideno.Plugins.AMK2000SKUFlashDataRestorer() });
			rz.Add(new UniversalRestorer() { SearchName = Brideno.Plugins.SAP1FlashReader.StaticName, Restorer = new Brideno.Plugins.SAP1FlashReader() });
			rz.Add(new UniversalRestorer() { SearchName = Brideno.Plugins.Sas90FlashDataRestorer.StaticName, Restorer = new Brideno.Plugins.Sas90FlashDataRestorer() });
			return rz.ToArray();
		}
    }
}
