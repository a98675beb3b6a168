/*
 * Form handlers that import data into the registration workspace. One reads three numeric columns
 * from the first sheet of a chosen spreadsheet into a data processor and saves depth and channel
 * curves. Two walk the entries of a chosen folder with a cancellable progress dialog, either
 * saving constants or copying files, and one converts an old planshet file. Dialogs, the
 * spreadsheet, the processor, the temp file and progress windows are released in finally blocks,
 * so an exception or a cancel leaves none of them open.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Office;
using System.Runtime.CompilerServices;
using Brideno.Registrators;
using Brideno.Registration;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ImportRegistrationFile(object sender, EventArgs e)
		{
			var fileDialog = new OpenFileDialog();
			SetFileFilter(fileDialog, LookupString(11716));

			if (fileDialog.ShowDialog() != DialogResult.OK)
				return;

			// progressShown records whether the progress window actually appeared, so the finally
			// block closes it only in that case.
			var progressShown = ShowProgress(LookupString(11766), false);
			var processor = new DataProcessor();
			// The temporary workbook sits in the current working directory and is deleted in
			// finally whether or not the import succeeds.
			var tempFile = Directory.GetCurrentDirectory() + "\\Temp.xls";
			ExcelProvider excel = new MSExcel();

			try
			{
				// The curve expressions H and c1 match the channel keys written into each record
				// below, so the saved curves draw from those channels.
				var planshet = new Planshet();
				var depthCurve = new LineCurve();
				SetCurveName(depthCurve, "Глубина");
				depthCurve.Expression = "H";
				planshet.Curves.Add(depthCurve);
				var channelCurve = new LineCurve();
				SetCurveName(channelCurve, "1-1");
				channelCurve.Expression = "c1";
				planshet.Curves.Add(channelCurve);
				var device = new PriborConfig();
				processor.SetContext(planshet, device);
				CreateDataProcessorItem(processor, 100, tempFile);
				OpenExcelFile(excel, fileDialog.FileName);
				SelectExcelSheet(excel, 0);
				var badRows = 0;

				// There is no end-of-sheet check: scanning stops only after 101 rows fail to
				// parse, and good rows never reset the count. For example, 5 bad rows among the
				// data plus 96 empty rows after it end the loop.
				for (var row = 1; badRows <= 100; row++)
				{
					double depth = 0;
					double value = 0;
					decimal depthM = 0;
					string depthMText = (string)GetExcelCell(excel, 0, row);
					string depthText = (string)GetExcelCell(excel, 1, row);
					string valueText = (string)GetExcelCell(excel, 2, row);

					// A row counts only if all three cells exist and parse after normalization.
					// Column 0 becomes DepthM, column 1 the H channel and column 2 the c1 channel.
					if (depthMText != null && depthText != null && valueText != null
						&& decimal.TryParse((string)NormalizeDecimal(depthMText), out depthM)
						&& double.TryParse((string)NormalizeDecimal(depthText), out depth)
						&& double.TryParse((string)NormalizeDecimal(valueText), out value))
					{
						var data = new RegistredData { DepthM = depthM, MM = new MMark() };
						Utils.Set(data.Chanels, "H", depth);
						Utils.Set(data.Chanels, "c1", value);
						AddRegistrationData(processor, new RegData(), data);
					}
					else
						badRows++;
				}

				var session = processor.Session;
				session.SaveCurvesToGdt(new DepthDiapason(session.MinIndex, session.MaxIndex), planshet.Curves.ToArray());
			}
			finally
			{
				CloseExcelProvider(excel);
				CloseDataProcessor(processor);
				if (File.Exists(tempFile))
					File.Delete(tempFile);
				if (progressShown)
					Progress.Close();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RunWithErrorMessage(object sender, EventArgs e)
		{
			try
			{
				ConvertGdtToDos();
				ShowMessageBox(
					"Выгружены все данные о прибор, а также данные нескольких примеров записей измерений.\n" +
					"Проверьте по выгруженным данным правильность работы регистратора на заводе-изготовителе,\n" +
					"приложите к гарантийному талону и отправьте в ООО «Образец».",
					"Регистрация"
				);
			}
			catch (Exception ex)
			{
				var s = "Ошибка при выгрузке: " + ex.Message;
				ShowMessageBox(s, "Регистрация");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessFolderFiles(object sender, EventArgs e)
		{
			var browsDlg = new FolderBrowserDialog();

			try
			{
				SetFolderPath(browsDlg, "Выберите директорию");
				var message = (string)LookupString(12104);
				var directories = null as string[];
				if (browsDlg.ShowDialog() == DialogResult.OK)
				{
					// Each returned path becomes the spreadsheet source for SaveConstantsToFile.
					// The target name joins the constants path, a name derived from that path, and
					// a suffix string.
					directories = (string[])GetFilesInFolder(browsDlg.SelectedPath, LookupString(12090));

					var Dlg = new ProgressIndicatorDlg(message);
					Dlg.Show();
					try
					{
						var processed = 0;
						for (var i = 0; i < directories.Length; i++)
						{
							var currDir = directories[i];

							try
							{
								SaveConstantsToFile(currDir, string.Concat(GetConstPath(), GetPlanshetNameFromPath(currDir), LookupString(8570)));
								Dlg.SetCaption((string)GetFileNameOnly(currDir));
								// Progress is set before the increment, so with 4 entries it shows
								// 0, 25, 50, 75. A throwing entry skips the increment, so later
								// values lag behind.
								Dlg.SetValue(processed * 100 / directories.Length);
								processed++;

								// Cancellation is checked only after an entry succeeds. A failed
								// entry shows a warning and the loop continues.
								if (Dlg.CancelationPending)
									break;
							}
							catch (Exception ex)
							{
								ShowWarningMessageBox("Не удалось скопировать данные автоматической регистрации из директории " + currDir + ". " + GetExceptionMessage(ex), WindowCaption);
							}
						}
					}
					finally
					{
						Dlg.Close();
					}
				}
			}
			finally
			{
				browsDlg.Dispose();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveConstantsToFile(string xlsFile, string constFile)
		{
			var constants = new ConstantsCollection();
			LoadConstantsFromXls(constants, xlsFile);

			// The file is written only when at least one device constant was loaded, so an empty
			// spreadsheet leaves any existing file as it was.
			if (GetDeviceConstantsCount(GetConstantsCollection(constants)) <= 0)
				return;

			constants.Save(constFile);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CopyFoldersWithProgress(object sender, EventArgs e)
		{
			FolderBrowserDialog folderDialog;
			folderDialog = new FolderBrowserDialog();
			try
			{
				SetFolderPath(folderDialog, "Выберите директорию архива");

				if (!(folderDialog.ShowDialog() == DialogResult.OK))
					return;

				ProgressIndicatorDlg progressDlg = new ProgressIndicatorDlg("Очистка архива...");

				try
				{
					progressDlg.Show();
					int j = 0;
					string[] folders = Directory.GetDirectories(folderDialog.SelectedPath);

					for (int i = 0; i < folders.Length; i++)
					{
						string folder = folders[i];
						progressDlg.SetCaption((string)GetFileNameOnly(folder));
						// j is used before it is incremented, so 5 folders give 0, 20, 40, 60, 80.
						progressDlg.SetValue(j++ * 100 / folders.Length);
						CopyMatchingFiles(folder, string.Concat(GetPlanshPath(), GetPlanshetNameFromPath(folder)));

						// Returning here still closes the progress dialog and disposes the folder
						// dialog, but it skips the final message box.
						if (progressDlg.CancelationPending)
							return;
					}
				}
				finally
				{
					progressDlg.Close();
				}
				ShowMessageBox(
					"Выгружены все данные о прибор, а также данные нескольких примеров записей измерений.\n" +
					"Проверьте по выгруженным данным правильность работы регистратора на заводе-изготовителе,\n" +
					"приложите к гарантийному талону и отправьте в ООО «Образец».",
					WindowCaption
				);
			}
			finally
			{
				if (folderDialog != null)
					folderDialog.Dispose();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool OpenPlanshet(string fileName, string savePath)
		{
			var planshet = new Planshet();
			var oldPlanshet = new OldPlanshet();
			oldPlanshet.LoadFromFile(fileName);
			ImportOldPlanshet(planshet, oldPlanshet);
			var priborName = (string)GetPlanshetNameFromPath(GetPriborName(planshet));

			// Curves take their constants from the device's named constants file only when that
			// file already exists.
			if (File.Exists(string.Concat(GetConstPath(), priborName, LookupString(8570))))
			{
				foreach (var curve in planshet.LineCurves)
					curve.ConstantSourse = priborName;
			}

			// With a save path, the planshet is serialized there and true is returned at once.
			// This skips the XML save, the category update and the device config question.
			if (savePath != null)
			{
				SaveSerializedObject(planshet, savePath);
				return true;
			}

			var planshetName = (string)GetPlanshetNameFromPath(fileName);
			var planshetFolder = string.Concat(RegPaths.PlanshPath, LookupString(12368));
			CreateDirectoryPath(planshetFolder);
			SetXmlFileName(planshet, CombinePaths(planshetFolder, string.Concat(planshetName, LookupString(4592))));

			bool saved = SaveXmlFile(planshet);
			Planshet.LastOpenedCategory = (string)GetFileNameOnly(Path.GetDirectoryName((string)GetXmlFileName(planshet)));
			// The device config is looked for three directory levels above the source file, joined
			// with a string and the device name.
			string deviceConfigFile = string.Concat(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(fileName))), LookupString(12386), GetPriborName(planshet));
			string configFile = string.Concat(GetConfigPath(), GetPriborName(planshet), LookupString(5730));
			string question = string.Concat(LookupString(12400), GetXmlObjectName(planshet), LookupString(12466));

			// The config is imported only if the file exists and the user agrees. The return value
			// reflects only the XML save.
			if (File.Exists(deviceConfigFile) && ShowQuestionMessageBox(question, WindowCaption, false))
				ImportDeviceConfig(deviceConfigFile, configFile);

			return saved;
		}
	}
}
