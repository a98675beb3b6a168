/*
 * Menu handlers on the main form for constants files and helper tools. Curve constants for each
 * variable device are exported to text files, and selected constant files are decoded into the
 * recorded-data folder. Other handlers open calibration and calculation dialogs, reload the
 * planshet from its XML file, and run batches of LoadPlanshetData calls into a chosen folder. Each
 * long operation shows a progress window and closes it in a finally block, but only if
 * ShowProgress reported that it opened one. The PFT calibration form is kept in the pftClbForm
 * field and reused between clicks.
 */
using Brideno;
using Brideno.Plugins;
using Brideno.Dialogs;
using Brideno.Dialogs.Registration;
using Brideno.Registration;
using Brideno.WinForms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Registration3
{
	public partial class Main_Form : Form, IMainRegWindow
	{
		/// <summary>
		/// Writes one file per DeviceConstants entry, named from the device name and its constant
		/// number. Each curve becomes a header line holding its name, followed by its ToStringList
		/// output.
		/// </summary>
		private void ExportCurveConstants()
		{
			FolderBrowserDialog folderDialog = new FolderBrowserDialog();
			if (folderDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			string[] pribors = Registration.Planshet.GetVariblePribors();
			for (int i = 0; i < pribors.Length; i++)
			{
				string priborName = pribors[i];
				string constFileName = RegPaths.ConstPath + priborName + (string)LookupString(8570);
				// Devices with no constants file under RegPaths.ConstPath are skipped without any
				// message.
				if (!File.Exists(constFileName))
				{
					continue;
				}
				foreach (DeviceConstants DeviceConstants2 in (List<DeviceConstants>)GetConstantsCollection(ConstantsCollection.FromFile(constFileName)))
				{
					string fileName = priborName + (string)LookupString(44) + GetDeviceConstantNumber(DeviceConstants2) + (string)LookupString(132);
					// The false argument overwrites an existing file of the same name. Text is
					// written in Windows code page 1251.
					using (StreamWriter streamWriter = new StreamWriter(Path.Combine(folderDialog.SelectedPath, fileName), false, Encoding.GetEncoding(1251)))
					{
						foreach (CurveConstants curveConstants in DeviceConstants2.Collection)
						{
							streamWriter.WriteLine((string)LookupString(13476) + curveConstants.Name + (string)LookupString(8604));
							streamWriter.WriteLine(curveConstants.ToStringList());
						}
					}
				}
			}
		}

		private void OnOpenCompareConstants(object sender, EventArgs e)
		{
			OpenIntervalDlg openIntervalDlg = new OpenIntervalDlg();
			openIntervalDlg.MultiSelect = true;
			if (openIntervalDlg.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			int processed = 0;
			// The return value records whether a progress window was opened, so the finally block
			// closes only a window this method showed.
			bool progressShown = ShowProgress(LookupString(0), false);
			try
			{
				string[] array = openIntervalDlg.SelectedFiles;
				for (int i = 0; i < array.Length; i++)
				{
					string text = array[i];
					// The output name comes from the planshet name found in each selected path
					// plus a fixed suffix. The decoded copy goes under the recorded-data path.
					string newFileName = (string)GetPlanshetNameFromPath(text) + (string)LookupString(13482);
					string decodedPath = string.Concat(GetRecordedDataPath(), Resources2.Strings.GetString(5874), newFileName);
					Planshet.Decode_ConstFile(text, decodedPath);
					// processed++ passes the value before it is incremented. With 3 files, the
					// progress reports 0, 1 and 2 of 3.
					SetProgressValueRange(processed++, openIntervalDlg.SelectedFiles.Length);
				}
			}
			finally
			{
				if (progressShown)
				{
					CloseProgress();
				}
			}
		}

		private void ExtractMtPart(object sender, EventArgs e)
		{
			FlashDataRestorer.DoExtractPartOfMTFile();
		}

		private void OnCalcSK(object sender, EventArgs e)
		{
			new Brideno.Dialogs.CalcSKForm().ShowDialog();
		}

		private void ShowTenseCalibrationDialog(object sender, EventArgs e)
		{
			new TenseCalibrationForm().ShowDialog();
		}

		private void ShowPftForm(object sender, EventArgs e)
		{
			// A new form is created only when none exists or the old one was disposed, so each
			// form instance is subscribed to RawDataReceived once. A live form is brought to the
			// front instead.
			if (pftClbForm == null || pftClbForm.IsDisposed)
			{
				pftClbForm = new PFT_90_60_CLB_Form();
				Registration.RawDataReceived += new EventHandler<RawDataReceivedEventArgs>(pftClbForm.OnData);
				pftClbForm.Show();
				return;
			}
			Brideno.Utils.ActivateWindow(pftClbForm);
		}

		private void OnOpenVariableParams(object sender, EventArgs e)
		{
			VariableParamsForm.ShowForm();
		}

		private void ReloadPlanshet(object sender, EventArgs e)
		{
			if (CanReloadPlanshet())
			{
				// Reloads from the XML file of the current planshet, and only when
				// CanReloadPlanshet allows it.
				Planshet planshet = (Planshet)LoadPlanshetFromFile(GetXmlFileName(GetPlanshet()));
				LoadPlanshet(planshet);
			}
		}

		private void ApplyMenuItemState(object sender, EventArgs e)
		{
			// The option follows the menu item's current checked state.
			SetOptionEnabled(MenuItem07.Checked);
		}

		private void SelectFolderAndProcess(object sender, EventArgs e)
		{
			FolderBrowserDialog folderDialog = new FolderBrowserDialog();
			// The dialog starts in a subfolder of the constants path.
			folderDialog.SelectedPath = RegPaths.ConstPath + (string)LookupString(13590);
			if (folderDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			string folder = folderDialog.SelectedPath;
			WriteLogHeader(folder);
		}

		private void SelectFolderAndWriteReport(object sender, EventArgs e)
		{
			FolderBrowserDialog folderDialog = new FolderBrowserDialog();
			folderDialog.SelectedPath = RegPaths.ConstPath + (string)LookupString(13604);
			if (folderDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			string folder = folderDialog.SelectedPath;
			WriteReportSections(folder);
		}

		private void WriteLogHeader(string folder)
		{
			bool progressShown = ShowProgress(Resources2.Strings.GetString(13620), false);
			try
			{
				// Both loads run in order under one progress window and both pass false.
				LoadPlanshetData(folder, Resources2.Strings.GetString(13670), Resources2.Strings.GetString(13678), false, Resources2.Strings.GetString(13698));
				LoadPlanshetData(folder, Resources2.Strings.GetString(13714), (string)LookupString(13722), false, (string)LookupString(13698));
			}
			finally
			{
				if (progressShown)
				{
					CloseProgress();
				}
			}
		}

		private void WriteReportSections(string folder)
		{
			bool progressShown = ShowProgress(LookupString(13620), false);
			try
			{
				// Six loads run in order into the same folder. Only the first passes true.
				LoadPlanshetData(folder, (string)LookupString(13670), (string)LookupString(13678), true, (string)LookupString(13604));
				LoadPlanshetData(folder, (string)LookupString(13728), (string)LookupString(13738), false, (string)LookupString(13604));
				LoadPlanshetData(folder, (string)LookupString(13768), (string)LookupString(13776), false, (string)LookupString(13604));
				LoadPlanshetData(folder, (string)LookupString(13714), Resources2.Strings.GetString(13786), false, Resources2.Strings.GetString(13604));
				LoadPlanshetData(folder, (string)LookupString(13812), (string)LookupString(13818), false, (string)LookupString(13604));
				LoadPlanshetData(folder, Resources2.Strings.GetString(13842), (string)LookupString(13850), false, Resources2.Strings.GetString(13604));
			}
			finally
			{
				if (progressShown)
				{
					CloseProgress();
				}
			}
		}
	}
}
