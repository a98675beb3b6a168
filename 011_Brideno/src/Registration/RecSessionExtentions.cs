/*
 * Extension methods on RecSession that run the import and export commands. Each shows WinForms
 * dialogs (file pickers, item lists, depth ranges) and passes the chosen files, curves and ranges
 * to RecSession or Planshet methods that do the reading and writing. Imports bring curves from
 * interval files, LAS files or clipboard GDT into a Planshet. Exports write curves to LAS, GDT,
 * LIS or Excel, spectra to text, and the plot to BMP. Where a depth range is offered, it starts as
 * the session's MinIndex..MaxIndex, and the session Step is passed to the dialog divided by 100.
 */
using Brideno;
using Brideno.Dialogs;
using Brideno.Registration.Print;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brideno.Dialogs.Registration;
using System.Windows.Forms;

namespace Brideno.Registration
{
	public static class RecSessionExtentions
	{
		/// <summary>
		/// Works on the static Planshet.Imported_Curves list and does not use the session; the
		/// dialog allows choosing several curves at once.
		/// </summary>
		public static async Task ClearImported(this RecSession s)
		{
			ItemsSelectionDlg itemsSelectionDlg = new ItemsSelectionDlg(Planshet.Imported_Curves, true);
			itemsSelectionDlg.Text = "Какие каротажные кривые удалить?";
			if (itemsSelectionDlg.ShowDialog() == DialogResult.OK)
			{
				foreach (object selectedItem in itemsSelectionDlg.SelectedItems)
				{
					// Removes only items that are LineCurve instances still in the list.
					if (selectedItem is LineCurve && Planshet.Imported_Curves.Contains((LineCurve)selectedItem))
					{
						Planshet.Imported_Curves.Remove((LineCurve)selectedItem);
					}
				}
			}
		}

		public static async Task ImportFromInterval(this RecSession s, Planshet plt)
		{
			
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.InitialDirectory = RegPaths.IntervalsPath;
			openFileDialog.Filter = "Описание интервалов (*.int3)|*.int3";
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// The interval is opened before the try, and the finally block closes it even if a
				// dialog or an import throws.
				RecordInterval recordInterval = new RecordInterval(openFileDialog.FileName, false);
				try
				{
					ItemsSelectionDlg itemsSelectionDlg = new ItemsSelectionDlg(recordInterval.IntervalInfo.Planshet.LineCurves, false);
					if (itemsSelectionDlg.ShowDialog() == DialogResult.OK)
					{
						foreach (object selectedItem in itemsSelectionDlg.SelectedItems)
						{
							if (selectedItem is LineCurve)
							{
								// Walks the session from MinIndex up to but not including
								// MaxIndex.
								long depthIndex = recordInterval.Session.MinIndex;
								OneStepRecord oneStepRecord = null;
								Dictionary<long, double> dictionary = new Dictionary<long, double>();
								LineCurve lineCurve = (LineCurve)selectedItem;
								for (; depthIndex < recordInterval.Session.MaxIndex; depthIndex++)
								{
									// Reads the record shifted by the curve's RecordPointCm and
									// stores the value under the unshifted depth. For example,
									// with RecordPointCm 50, the value at depth 1000 comes from
									// record 950. Depths with no record, or records without the
									// curve, are skipped, so the dictionary can have gaps.
									oneStepRecord = recordInterval.Session.GetData(depthIndex - lineCurve.RecordPointCm);
									if (oneStepRecord != null && oneStepRecord.CurvesData.ContainsKey(lineCurve.Name))
									{
										dictionary.Add(depthIndex, oneStepRecord.CurvesData[lineCurve.Name]);
									}
								}
								string str = "Из интервала " + Path.GetFileNameWithoutExtension(openFileDialog.FileName) + " № ";
								// The copy gets the suffix "_imp", and the description names the
								// source interval file.
								s.ImportCurve(plt, lineCurve.Name + "_imp", str, dictionary, lineCurve, false);
							}
						}
					}
				}
				finally
				{
					recordInterval.Close();
				}
			}
		}

		
		public static async Task ImportFromLAS(this RecSession s, Planshet plt)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.InitialDirectory = Reg3Config.Instance.LasSaveFolder;
			openFileDialog.Filter = "Las files (*.las)|*.las;*.lis";
			if (openFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			// The chosen folder is kept in the config for the next dialog, but Reg3Config.Save is
			// not called here.
			Reg3Config.Instance.LasSaveFolder = Path.GetDirectoryName(openFileDialog.FileName);
			LASReader lASReader = new LASReader();
			lASReader.Load(openFileDialog.FileName, false);
			// Offers the curve mnemonics from the LAS header; the selected items are cast back to
			// strings below.
			ItemsSelectionDlg itemsSelectionDlg = new ItemsSelectionDlg(lASReader.LasParams.CurvesInfo.Select((LasInfo c) => c.MNEM).ToArray(), false);
			if (itemsSelectionDlg.ShowDialog() == DialogResult.OK)
			{
				s.ImportFromLas(plt, openFileDialog.FileName, itemsSelectionDlg.SelectedItems.Cast<string>().ToArray());
			}
		}

		
		public static async Task ImportFromGDT(this RecSession s, Planshet plt)
		{
			// The dialog starts with the GDT content currently on the clipboard.
			PasteGDTDialog pasteGDTDialog = new PasteGDTDialog(Utils.GetGDTFromClipboard());
			if (pasteGDTDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			string[] fileNames = pasteGDTDialog.FileNames;
			for (int i = 0; i < fileNames.Length; i++)
			{
				string gdtPath = fileNames[i];
				s.PasteGdt(plt, gdtPath);
			}
			// Curves are prepared once, after every selected GDT file has been pasted.
			plt.PrepareCurvesForRecord();
		}

		
		/// <summary>
		/// Asks for the target file first, then for the spectra to write, listed by name.
		/// </summary>
		public static void ExportSpectrsToTXT(this RecSession s, Planshet plt)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "Текстовые файлы (*.txt)|*.txt";
			if (saveFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			ItemsSelectionDlg dlg = new ItemsSelectionDlg((from sp in plt.Spectrs
			select sp.Name).ToArray(), true);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				s.SaveSpectrsToTXT(saveFileDialog.FileName, dlg.SelectedItems.Cast<string>().ToList());
			}
		}

		
		public static async Task SaveCurvesToLAS(this RecSession s, Planshet plt)
		{
			// The default info covers the whole session range and the current well.
			IntervalInfo info = new IntervalInfo(plt, new DepthDiapason(s.MinIndex, s.MaxIndex), s, WellInfo.CurrentWellInfo);
			await s.SaveCurvesToLAS(plt, info);
		}

		
		public static async Task SaveCurvesToLAS(this RecSession s, Planshet plt, IntervalInfo info)
		{
			// The dialogs are shown against a clone, and the clone's LasWritingParams are used for
			// writing.
			Planshet clone = plt.GetClone();
			SaveFileInfoDialogs saveFileInfoDialogs = new SaveFileInfoDialogs();
			saveFileInfoDialogs.LineCurvesOnly = true;
			saveFileInfoDialogs.Format = "las";
			saveFileInfoDialogs.ShowSaveFileDlg = true;
			saveFileInfoDialogs.InitPath = Reg3Config.Instance.LasSaveFolder;
			saveFileInfoDialogs.diap = new DepthDiapason(s.MinIndex, s.MaxIndex);
			// The session Step is divided by 100 as a decimal, so a Step of 10 becomes 0.1.
			saveFileInfoDialogs.Step = s.Step / 100m;
			if (!await saveFileInfoDialogs.ShowDialogs(clone))
			{
				return;
			}
			Reg3Config.Instance.LasSaveFolder = Path.GetDirectoryName(saveFileInfoDialogs.FileName);
			Reg3Config.Save();
			List<LineCurve> list = new List<LineCurve>();
			// Keeps only LineCurve instances, because the LAS writer takes a LineCurve array.
			foreach (Curve selectedCurve in saveFileInfoDialogs.SelectedCurves)
			{
				if (selectedCurve is LineCurve)
				{
					list.Add(selectedCurve as LineCurve);
				}
			}
			// Writes the range the user left in the dialog, which can differ from the session
			// range.
			s.SaveCurvesToLAS(saveFileInfoDialogs.diap, list.ToArray(), saveFileInfoDialogs.FileName, false, info, clone.LasWritingParams);
		}

		
		public static async Task SaveCurvesToGdt(this RecSession s, Planshet plt)
		{
			// Passes null info to the overload below.
			await s.SaveCurvesToGdt(plt, null);
		}

		
		public static async Task SaveCurvesToGdt(this RecSession s, Planshet plt, IntervalInfo info)
		{
			SaveFileInfoDialogs saveFileInfoDialogs = new SaveFileInfoDialogs();
			saveFileInfoDialogs.Step = s.Step / 100m;
			saveFileInfoDialogs.LineCurvesOnly = false;
			saveFileInfoDialogs.ShowSaveFileDlg = false;
			saveFileInfoDialogs.diap = new DepthDiapason(s.MinIndex, s.MaxIndex);
			if (await saveFileInfoDialogs.ShowDialogs(plt))
			{
				s.SaveCurvesToGdt(saveFileInfoDialogs.diap, saveFileInfoDialogs.SelectedCurves.ToArray(), info);
			}
		}

		
		public static async Task SaveCurvesToLIS(this RecSession s, Planshet plt)
		{
			await s.SaveCurvesToLIS(plt, new IntervalInfo(plt, new DepthDiapason(s.MinIndex, s.MaxIndex), s, WellInfo.CurrentWellInfo));
		}

		public static async Task SaveCurvesToLIS(this RecSession s, Planshet plt, IntervalInfo info)
		{
			
			SaveFileInfoDialogs dialog = new SaveFileInfoDialogs();
			dialog.ShowSaveFileDlg = true;
			dialog.InitPath = RegPaths.LISPath;
			dialog.Format = "lis";
			dialog.LineCurvesOnly = false;
			dialog.Step = s.Step / 100m;
			dialog.diap = new DepthDiapason(s.MinIndex, s.MaxIndex);
			if (await dialog.ShowDialogs(plt))
			{
				s.SaveCurvesToLIS(dialog.diap, dialog.SelectedCurves.ToArray(), dialog.FileName, info);
			}
		}

		
		public static async Task SaveCurvesToExcel(this RecSession s, Planshet planshet)
		{
			Planshet przModel = planshet.GetClone();
			SaveFileInfoDialogs dialog = new SaveFileInfoDialogs();
			dialog.ShowSaveFileDlg = true;
			dialog.LineCurvesOnly = true;
			dialog.InitPath = RegPaths.ExcelPath;
			dialog.diap = new DepthDiapason(s.MinIndex, s.MaxIndex);
			dialog.Step = s.Step / 100m;
			dialog.Format = "xlsx";
			if (!await dialog.ShowDialogs(przModel))
			{
				return;
			}
			// The header info uses TrueDiapason, while the data range comes from the dialog.
			IntervalInfo info = new IntervalInfo(przModel, s.TrueDiapason, s, WellInfo.CurrentWellInfo);
			// Excel output goes through LAS: curves are written to a temporary file, read back
			// with code page 1251, and converted to xlsx. The finally block deletes the temporary
			// file even if a step fails.
			string tempLasFile = Path.GetTempFileName();
			try
			{
				List<LineCurve> list = new List<LineCurve>();
				foreach (Curve selectedCurve in dialog.SelectedCurves)
				{
					if (selectedCurve is LineCurve)
					{
						list.Add(selectedCurve as LineCurve);
					}
				}
				s.SaveCurvesToLAS(dialog.diap, list.ToArray(), tempLasFile, false, info, przModel.LasWritingParams);
				LASReader lASReader = new LASReader();
				lASReader.LasReadCodePage = 1251;
				lASReader.Load(tempLasFile, false);
				lASReader.ToExcel_EPP(dialog.FileName);
				// Starts a process on the new workbook so it opens.
				System.Diagnostics.Process process = new System.Diagnostics.Process();
				process.StartInfo.FileName = dialog.FileName;
				process.Start();
			}
			finally
			{
				if (File.Exists(tempLasFile))
				{
					File.Delete(tempLasFile);
				}
			}
		}

		
		public static async Task SaveToBMP(this RecSession s, Planshet plt, int scale)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "BMP files (*.bmp)|*.bmp";
			DepthDiapasonDlg depthDiapasonDlg = new DepthDiapasonDlg();
			// Only a depth range is needed here, so the step field is hidden.
			depthDiapasonDlg.HideStep();
			depthDiapasonDlg.Diapason = new DepthDiapason(s.MinIndex, s.MaxIndex);
			if (depthDiapasonDlg.ShowDialog() == DialogResult.OK)
			{
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					// The info is built from the range the user chose, not the whole session.
					IntervalInfo info = new IntervalInfo(plt, depthDiapasonDlg.Diapason, s, WellInfo.CurrentWellInfo);
					RegPrinter regPrinter = new RegPrinter(s, info);
					regPrinter.PrintToPicture(depthDiapasonDlg.Diapason, saveFileDialog.FileName, scale, 48);
				}
			}
		}
	}
}
