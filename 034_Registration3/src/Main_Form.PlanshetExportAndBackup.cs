/*
 * Menu handlers on the main form that move plot-sheet and registration data in and out: exporting
 * a chosen plot-sheet folder or the current sheet, restoring a session from a backup file of step
 * records, importing through MIRWCOM, converting interval files, and opening assembly, report and
 * data dialogs. Each handler runs on its own, and most show a dialog and return at once unless it
 * is confirmed. Where a progress window is opened, a finally block closes it even if the work
 * throws.
 */
using Brideno;
using Brideno.Dialogs;
using Brideno.Dialogs.Registration;
using Brideno.MIR;
using Brideno.Registration;
using Brideno.Registration.KIP;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Registration3
{
	public partial class Main_Form : Form, IMainRegWindow
	{
		private void OnExportPlanshetsClick(object a, EventArgs b)
		{
			// Candidates are the names of the subfolders of RegPaths.PlanshPath, one per plot
			// sheet.
			string[] planshets = (from s in Directory.GetDirectories(RegPaths.PlanshPath) select Path.GetFileName(s)).ToArray<string>();
			string defpl = "";
			if (GetPlanshet() != null)
			{
				// Takes the name of the folder holding the current sheet's XML file, so that
				// folder can be preselected in the list.
				defpl = Path.GetFileNameWithoutExtension((string)GetDirectoryName(GetXmlFileName(GetPlanshet())));
			}
			OneItemSelectDlg dlg = new OneItemSelectDlg(planshets);
			try
			{
				FolderBrowserDialog dlg2 = new FolderBrowserDialog();
				try
				{
					dlg.Width = 350;
					dlg.Text = (string)LookupString(14016);
					string[] defpls = planshets;
					// Both sides are lowercased, so the match ignores case, and only the first
					// match is selected.
					for (int i = 0; i < defpls.Length; i++)
					{
						string text = defpls[i];
						if (StringEquals(ToLowerText(defpl), text.ToLower()))
						{
							SetOneItemSelection(dlg, text);
							break;
						}
					}
					dlg2.Description = (string)LookupString(14074);
					SetFolderPath(dlg2, GetExportFolder(GetConfigInstance()));
					// Short-circuit order: the folder dialog appears only after an item is
					// confirmed, and cancelling either dialog returns before any progress window
					// opens.
					if (ShowModalForm(dlg) != DialogResult.OK || ShowCommonDialog(dlg2) != DialogResult.OK)
					{
						return;
					}
					bool showProgress = ShowProgress(LookupString(14128), false);
					try
					{
						// Every file in the selected subfolder that matches the looked-up pattern
						// is exported to the chosen folder.
						string[] plsh = (string[])GetFilesInFolder(Path.Combine(RegPaths.PlanshPath, GetSelectedItem(dlg).ToString()), LookupString(14164));
						int i2 = 0;
						while (i2 < plsh.Length)
						{
							Brideno.Standard.Export.ExportPlanshet(plsh[i2], dlg2.SelectedPath, false, true, false);
							// Progress is reported after each file from its index and the file
							// count, for example 0 to 3 against 4 for four files.
							SetProgressValueRange(i2, plsh.Length);
							i2++;
						}
					}
					finally
					{
						if (showProgress)
						{
							Brideno.Progress.Close();
						}
					}
				}
				finally
				{
					if (dlg2 != null)
					{
						dlg2.Dispose();
					}
				}
			}
			finally
			{
				if (dlg != null)
				{
					dlg.Dispose();
				}
			}
		}

		private void OnRestoreFromBackupClick(object a, EventArgs b)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			try
			{
				dlg.Filter = (string)LookupString(14188);
				dlg.InitialDirectory = RegPaths.BackUpPath;
				if (ShowCommonDialog(dlg) != DialogResult.OK)
				{
					return;
				}
				bool showProgress = ShowProgress(LookupString(7884), false);
				try
				{
					long atLoad = 0L;
					FileStream fs = new FileStream((string)GetFileName(dlg), FileMode.Open, FileAccess.Read);
					try
					{
						// This first read only measures one record: afterwards fs.Position is that
						// record's size in bytes.
						if (fs.Length > 0L)
						{
							ReadStepRecord(fs);
						}
						// Estimates the record count as file length over first record size; a
						// 1000-byte file with a 100-byte first record gives 10, so progress moves
						// 10 per record. When nothing was read, Position is 0 and total falls back
						// to 1, avoiding division by zero.
						long total = fs.Position > 0L ? GetStreamLength(fs) / fs.Position : 1L;
						// Rewinds so the measured first record is also added to the session.
						fs.Position = 0L;
						int counter = 0;
						while (GetStreamPosition(fs) < fs.Length)
						{
							OneStepRecord rec = (OneStepRecord)ReadStepRecord(fs);
							AddSessionRecord(GetSession(), rec);
							// atLoad ends as the largest DestIndex across all records.
							if (rec.DestIndex > atLoad)
							{
								atLoad = rec.DestIndex;
							}
							SetProgressValue(counter * 100 / (int)total);
							counter++;
						}
					}
					finally
					{
						if (fs != null)
						{
							fs.Dispose();
						}
					}
					// The graph jumps only after the whole file is read and the stream is closed.
					JumpGraphToDepth(graphPane, atLoad);
					graphPane.Render();
				}
				finally
				{
					if (showProgress)
					{
						CloseProgress();
					}
				}
			}
			finally
			{
				if (dlg != null)
				{
					dlg.Dispose();
				}
			}
		}

		private void OnRegDataToLasClick(object a, EventArgs b)
		{
			ShowModalForm(new RegDataToLasDlg());
		}

		private void OnMirImportClick(object a, EventArgs b)
		{
			MIRWCOM mir = new MIRWCOM();
			// When IsMirReady fails, no folder dialog is shown.
			if (!IsMirReady(mir))
			{
				return;
			}
			FolderBrowserDialog fb = new FolderBrowserDialog();
			try
			{
				SetFolderPath(fb, GetRecordedDataPath());
				if (ShowCommonDialog(fb) == DialogResult.OK)
				{
					ImportMirData(mir, GetFolderPath(fb));
				}
			}
			finally
			{
				if (fb != null)
				{
					fb.Dispose();
				}
			}
		}

		private void OnOpenAssemblyClick(object a, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			SetFileFilter(dlg, GetAssemblyFilter());
			SetDialogInitialDirectory(dlg, GetPlanshPath());
			if (ShowCommonDialog(dlg) != DialogResult.OK)
			{
				return;
			}
			ShowModalForm(new AssemblySelectorForm(XmlSerrializedObject.FromFile<Asm>((string)GetFileName(dlg))));
		}

		private void OnNewAssemblyClick(object a, EventArgs e)
		{
			NewAsmForm form = new NewAsmForm();
			if (ShowModalForm(form) != DialogResult.OK || form.CreatedPlanshet == null || !File.Exists(form.CreatedPlanshet))
			{
				return;
			}
			// Loads the new sheet only when the form is confirmed and its created file exists on
			// disk.
			SetPlanshet2(LoadPlanshetFromFile(form.CreatedPlanshet));
		}

		private void OnExportCurrentPlanshetClick(object a, EventArgs b)
		{
			// Target is two directory levels above RegPaths.App, joined to the looked-up text by
			// plain concatenation rather than Path.Combine.
			string folder = (string)ConcatStrings(GetDirectoryName(GetDirectoryName(RegPaths.App)), LookupString(14240));
			ExportPlanshetToFolder(GetXmlFileName(GetPlanshet()), folder, false, true, false);
			// The folder is opened only when the current plot sheet has a file; the export above
			// runs either way.
			if (GetXmlFileName(GetPlanshet()) == null)
			{
				return;
			}
			OpenFolder(folder);
		}

		private void OnRefreshPlanshetClick(object a, EventArgs b)
		{
			RefreshPlanshet(GetPlanshet());
			// Marks the sheet changed before both panes redraw.
			MarkPlanshetChanged(this, null);
			graphPane.Render();
			RenderTablePane(GetTablePane(graphPane));
		}

		private void OnIntervalToJmkClick(object a, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = RegFilters.Interval;
			SetDialogInitialDirectory(dlg, GetIntervalsPath());
			SaveFileDialog saveDlg = new SaveFileDialog();
			if (ShowCommonDialog(dlg) != DialogResult.OK)
			{
				return;
			}
			// The save dialog is shown only once a source interval file is chosen.
			if (saveDlg.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			JMKDataFormat.ConvertIntervalToJMK(dlg.FileName, saveDlg.FileName);
		}

		private void OnReportSettingsClick(object a, EventArgs b)
		{
			ReportParams cfg = (ReportParams)GetReportParams();
			if (ShowModalForm(new ConfigForm(cfg)) != DialogResult.OK)
			{
				return;
			}
			// The same settings object handed to the form is saved, and only when the form returns
			// OK.
			SaveXmlFile(cfg);
		}

		private void OnUpdateWSDataClick(object a, EventArgs e)
		{
			ShowModalForm(new UpdateWSDataDlg());
		}
	}
}
