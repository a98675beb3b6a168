/*
 * Reads per-file readings from a folder into planshet points and handles several main-form menu
 * actions. LoadPlanshetData settles a curve name, takes column names from that curve's constants
 * or from the first data file, then builds one text block per file, either as name/value pairs or
 * as derived coefficients, and adds it as a point stamped with the current time. The other
 * handlers save, refresh, write each chosen calibration file out in Windows-1251 text, and store a
 * newly chosen synchro-map folder in config before reopening the planshet from it.
 */
using Brideno;
using Brideno.Registration;
using Brideno.WinForms;
using RalnoRia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Registration3
{
	public partial class Main_Form : Form, IMainRegWindow
	{
		private void LoadPlanshetData(string folder, string type, string curveName, bool calculate, string pointsName)
		{
			// The first file ending in ".crc" found in folder, if any, supplies the overrides.
			string[] configFiles = Directory.GetFiles(folder, "*.crc");
			// With no ".crc" file the path is empty, File.Exists returns false and the curveName
			// argument stands.
			string configPath = configFiles.Length > 0 ? configFiles[0] : "";
			if (File.Exists(configPath))
			{
				using (StreamReader configReader = new StreamReader(configPath, Encoding.GetEncoding(1251)))
				{
					// Splitting on '\r' leaves a leading '\n' on later lines, which the Trim below
					// removes; a key matching type case-insensitively overrides curveName, the
					// last match winning, and lines with more than one '=' are ignored.
					string[] lines = configReader.ReadToEnd().Split(new char[1] { '\r' });
					for (int i = 0; i < lines.Length; i++)
					{
						string[] pair = lines[i].Trim(new char[2] { ' ', '\n' }).Split(new char[1] { '=' });
						if (pair.Length == 2 && pair[0].Trim().ToLower() == type.ToLower().Trim())
						{
							curveName = pair[1].Trim();
						}
					}
				}
			}
			Plansh plansh = new Plansh();
			string[] names = null;
			LineCurve lineCurve = FindCurve(GetPlanshetCurves(GetPlanshet()), curveName) as LineCurve;
			if (lineCurve != null)
			{
				// When the curve is found its constant names label the values; otherwise names
				// stays null until the first file's header fills it, and every later file reuses
				// that header.
				names = ((IEnumerable<Constant>)((CurveConstants)GetCurveConstants(lineCurve)).Collection).Select((Constant constant) => constant.Name).ToArray();
			}
			string[] files = Directory.GetFiles(folder, "*" + type);
			int progress = 0;
			for (int fileIndex = 0; fileIndex < files.Length; fileIndex++)
			{
				string file = files[fileIndex];
				SetProgressCaption(Path.GetFileName(file));
				// The counter is passed before incrementing, so the first file reports 0 of
				// files.Length.
				SetProgressValueRange(progress++, files.Length);
				// Takes characters 4 to 7 of the planshet name, which needs at least eight
				// characters.
				string planshetName = ((string)GetPlanshetNameFromPath(file)).Substring(4, 4);
				using (StreamReader streamReader = new StreamReader(file))
				{
					string[] values = streamReader.ReadLine().Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					string header = streamReader.ReadLine();
					if (header == null)
					{
						// A file without a second line ends the whole load, so files after it are
						// not read.
						return;
					}
					string[] headerNames = header.Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (names == null)
					{
						names = headerNames;
					}
					string data = "";
					if (!calculate)
					{
						for (int i = 0; i < values.Length; i++)
						{
							// Values beyond the count of names are dropped.
							if (i < names.Length)
							{
								data = data + names[i] + (string)LookupString(5008) + values[i] + (string)LookupString(5112);
							}
						}
					}
					else
					{
						double parsed = 0d;
						// Tokens that fail to parse are discarded; exactly twelve numbers are
						// needed, otherwise data stays empty but the point is still added.
						double[] numbers = values.Where((string s) => double.TryParse(s, out parsed)).Select((string s) => double.Parse(s)).ToArray();
						if (numbers.Length == 12)
						{
							double v0 = numbers[0];
							double v1 = numbers[1];
							double v2 = numbers[2];
							double v3 = numbers[3];
							double v4 = numbers[4];
							double v5 = numbers[5];
							double v6 = numbers[6];
							double v7 = numbers[7];
							double[] coefficients = new double[9];
							// Scales v1 to v3 by v4 over v5 to v7; for example v1 = 10, v4 = 2, v5
							// = 4 gives v1 = 5.
							v1 = v1 * v4 / v5;
							v2 = v2 * v4 / v6;
							v3 = v3 * v4 / v7;
							coefficients[1] = v1 - v0;
							coefficients[2] = v5 - v4;
							coefficients[3] = v3 - v2 - (v1 - v0);
							coefficients[4] = v7 - v6 - (v5 - v4);
							coefficients[5] = coefficients[3] * (v6 - v4) - coefficients[4] * (v2 - v0);
							coefficients[6] = coefficients[3] * v4 - coefficients[4] * v0 + coefficients[1] * (v6 - v4) - coefficients[2] * (v2 - v0);
							coefficients[7] = coefficients[1] * v4 - coefficients[2] * v0;
							coefficients[8] = v4;
							// Index 0 of coefficients is never set, so only entries 1 to 8 are
							// written.
							for (int q = 1; q <= 8; q++)
							{
								data = data + (string)LookupString(13912) + q.ToString() + (string)LookupString(5008) + coefficients[q].ToString() + (string)LookupString(5112);
							}
							data = data + (string)LookupString(13918) + numbers[8].ToString() + (string)LookupString(5112);
							data = data + (string)LookupString(13932) + numbers[9].ToString() + (string)LookupString(5112);
						}
					}
					string pointsPath = (string)GetConstPath() + pointsName + (string)LookupString(8570);
					// The point takes the current time as an OLE Automation date, with -1 for both
					// numeric arguments.
					AddPlanshetPoint(plansh, pointsPath, planshetName, curveName, -1d, DateTime.Now.ToOADate(), data, -1d);
				}
			}
		}

		private void OnNoOpClick3(object sender, EventArgs e)
		{
		}

		private void OnSaveClick(object sender, EventArgs e)
		{
			SavePlanshet();
		}

		private void OnImportCalibrationClick(object sender, EventArgs e)
		{
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				openFileDialog.InitialDirectory = Registration.SynchroMapDir;
				openFileDialog.Multiselect = true;
				openFileDialog.Filter = (string)GetCalibrationFilter(new Calibration());
				if (openFileDialog.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				string[] fileNames = openFileDialog.FileNames;
				for (int i = 0; i < fileNames.Length; i++)
				{
					string fileName = fileNames[i];
					// Each output sits beside its source with a suffix appended and replaces any
					// earlier file of that name.
					using (StreamWriter writer = new StreamWriter(fileName + (string)LookupString(132), false, Encoding.GetEncoding(1251)))
					{
						writer.Write((string)FormatCalibration(ConvertCalibration(XmlSerrializedObject.FromFile<Calibration>(fileName))));
					}
				}
			}
		}

		private void OnRefreshClick2(object sender, EventArgs e)
		{
			RefreshData();
		}

		private void OnBrowseFolderClick(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.Description = Strings.GetStr("LI9keTJmKiNLK9rBLIZ0V5oc", "CwwYfaMkPHjBKVvJTZTNr5Ooq77hOWgn", null);
			// The stored folder is preselected only while it still exists.
			if (Directory.Exists((string)GetSynchroMapDir(GetConfigInstance())))
			{
				folderBrowserDialog.SelectedPath = (string)GetSynchroMapDir(GetConfigInstance());
			}
			if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			// The new folder is stored and config, planshet and device files are saved before the
			// planshet is reopened from that folder.
			SetSynchroMapDir(GetConfigInstance(), folderBrowserDialog.SelectedPath);
			SaveReg3Config();
			SaveXmlFile(Registration.Planshet);
			SaveXmlFile(GetPriborConfig());
			Synchro.SetPlanshet((string)GetXmlFileName(GetPlanshet()), folderBrowserDialog.SelectedPath, isLazy: false, isTopMost: true, isLoadRegDataFromFile: true);
		}
	}
}
