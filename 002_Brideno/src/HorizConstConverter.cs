/*
 * Copies calibration constants from per-device "*_x*.obr" text files into per-module constants
 * files under RegPaths.ConstPath. Convert reads a profile list that maps each source module and
 * constant to a target module, curve and constant, then walks the configured directory and passes
 * each file to ConvertDevice. ConvertDevice takes the device number and module from the file name
 * and parses "name=value" lines. It writes matching constants through the profiles, and for date
 * entries it stamps the date on each distinct target module. Every write loads the target file, or
 * starts a new collection when the file is absent, changes it and saves it at once.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Brideno
{
	public class HorizConstConverter
	{
		/// <summary>
		/// One row of the profile file: a constant of a source module mapped to a constant inside a
		/// named curve of a target module, whose constants file SetConst and SetDate write.
		/// </summary>
		public class HorizConstProfile
		{
			string horizModule;
			public string HorizModule
			{
				get { return horizModule; }
				set { horizModule = value; }
			}
			string reg3Module;
			public string Reg3Module
			{
				get { return reg3Module; }
				set { reg3Module = value; }
			}
			string horizConst;
			public string HorizConst
			{
				get { return horizConst; }
				set { horizConst = value; }
			}
			string reg3Const;
			public string Reg3Const
			{
				get { return reg3Const; }
				set { reg3Const = value; }
			}
			string reg3Curve;
			public string Reg3Curve
			{
				get { return reg3Curve; }
				set { reg3Curve = value; }
			}

			public override string ToString()
			{
				return "Модуль horiz.obr: " + HorizModule +
					"; Коэффициент horiz.obr: " + HorizConst +
					"; Модуль reg3.obr: " + Reg3Module +
					"; Кривая reg3.obr: " + Reg3Curve +
					"; Коэффициент reg3.obr: " + Reg3Const;
			}

			public void SetDate(DateTime date, int num)
			{
				string constFileName =
					Path.Combine(RegPaths.ConstPath, Reg3Module) + ".txt";
				ConstantsCollection cc;
				if (File.Exists(constFileName))
					cc = ConstantsCollection.FromFile(constFileName);
				else
					cc = new ConstantsCollection() { FileName = constFileName };
				DeviceConstants dc = cc.Collection.FirstOrDefault(a =>
					a.Number == num.ToString());
				if (dc != null)
					dc.Date = date;
				else
				{
					dc = new DeviceConstants(num.ToString());
					dc.Date = date;
					cc.Collection.Add(dc);
				}
				cc.Save();
			}

			/// <summary>
			/// Finds the curve Reg3Curve for device num, or creates it. Every constant whose
			/// trimmed, case-insensitive name equals Reg3Const is overwritten, and a new one is
			/// added only when none matched. The curve is stored back and the whole file is saved
			/// on each call.
			/// </summary>
			public void SetConst(double val, int num)
			{
				string constFileName =
					Path.Combine(RegPaths.ConstPath, Reg3Module) + ".txt";
				ConstantsCollection cc;
				if (File.Exists(constFileName))
					cc = ConstantsCollection.FromFile(constFileName);
				else
					cc = new ConstantsCollection() { FileName = constFileName };

				CurveConstants curve =
					cc.GetCurveConstants(num.ToString(), Reg3Curve);
				if (curve == null)
					curve = new CurveConstants(Reg3Curve);

				bool found = false;
				foreach (Constant c in curve.Collection)
					if (c.Name.Trim().ToLower() ==
						Reg3Const.Trim().ToLower())
					{
						c.Value = val;
						found = true;
					}
				if (!found)
					curve.Collection.Add(new Constant(Reg3Const, val));

				cc.SetCurveConstants(num.ToString(), curve);
				cc.Save();
			}

			/// <summary>
			/// Field order per line is source module; source constant; target curve; optional
			/// target module; optional target constant. For example, "A;K1;C2" gives Reg3Module "A"
			/// and Reg3Const "K1". Because empty fields are removed, an empty field shifts the
			/// later ones left. A missing file yields an empty array.
			/// </summary>
			public static HorizConstProfile[] GetProfiles(string fileName)
			{
				List<HorizConstProfile> profiles =
					new List<HorizConstProfile>();
				if (!File.Exists(fileName))
					return profiles.ToArray();
				string[] lines =
					File.ReadAllLines(fileName, Encoding.GetEncoding(1251));
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i];
					if (line.StartsWith("#"))
						continue;
					string[] m = line.Split(
						new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
					if (m.Length < 3)
						continue;
					HorizConstProfile profile = new HorizConstProfile();
					profile.HorizModule = m[0].Trim();
					profile.HorizConst = m[1].Trim();
					profile.Reg3Curve = m[2].Trim();
					if (m.Length < 4)
						profile.Reg3Module = profile.HorizModule;
					else
						profile.Reg3Module = m[3].Trim();
					if (m.Length < 5)
						profile.Reg3Const = profile.HorizConst;
					else
						profile.Reg3Const = m[4].Trim();
					profiles.Add(profile);
				}
				return profiles.ToArray();
			}
		}

		public void Convert()
		{
			// Progress is closed in finally only when Show reported that it opened it.
			bool showProg = Progress.Show("Подготовка", false);
			try
			{
				string installPath = Path.Combine(RegPaths.App,
					"!horiz.obr!\\!horiz.obr.profile.txt");

				string iniPath = Reg3Config.Instance.HorizIniPath;
				// A missing profile file or data directory ends the conversion silently, with
				// nothing changed.
				if (!File.Exists(installPath))
					return;
				if (!Directory.Exists(iniPath))
					return;

				HorizConstProfile[] profiles =
					HorizConstProfile.GetProfiles(installPath);

				int i = 0;

				string[] fileNames = Directory.GetFiles(
					iniPath, "*_x*.obr");

				foreach (string fileName in fileNames)
				{
					Progress.SetValue(i++, fileNames.Length);
					// Cancellation is checked before each file, so a file that has already started
					// is always finished.
					if (Progress.Canceling)
						break;
					ConvertDevice(fileName, profiles);
				}
			}
			catch (Exception ex)
			{
				// The original exception type and stack are replaced; only its message survives,
				// behind the prefix.
				throw new Exception("Ошибка конвертации " + ex.Message);
			}
			finally
			{
				if (showProg)
					Progress.Close();
			}
		}

		/// <summary>
		/// Takes the text after the last '-', strips '_' and 'x' from both ends and parses it. For
		/// example, "mod-_x12" gives "_x12", then "12", then 12. Returns 0 when '-' is missing,
		/// first or last, or when parsing fails, and callers treat 0 as "skip".
		/// </summary>
		int FindDeviceNumber(string fileName)
		{
			string name = Path.GetFileNameWithoutExtension(fileName);
			int xpos = name.LastIndexOf('-');
			if (xpos > 0 && xpos < name.Length - 1)
			{
				string numStr =
					name.Substring(xpos + 1).Trim(new[] { '_', 'x' });
				int deviceNumber = 0;
				if (int.TryParse(numStr, out deviceNumber))
					return deviceNumber;
			}
			return 0;
		}

		string GetDeviceModule(string fileName)
		{
			string name = Path.GetFileNameWithoutExtension(fileName);
			int xpos = name.LastIndexOf('-');
			// With no '-', xpos is -1; that passes this test, so the inner check is what rejects
			// it.
			if (xpos < name.Length - 1)
			{
				if (xpos > 0)
				{
					return name.Substring(0, xpos);
				}
			}
			return null;
		}

		private void SetDate(DateTime date, int deviceNumber, string module)
		{
			string constFileName =
				Path.Combine(RegPaths.ConstPath, module) + ".txt";
			ConstantsCollection cc;
			if (File.Exists(constFileName))
				cc = ConstantsCollection.FromFile(constFileName);
			else
				cc = new ConstantsCollection() { FileName = constFileName };
			DeviceConstants dc = cc.Collection.FirstOrDefault(a =>
				a.Number == deviceNumber.ToString());
			if (dc == null)
			{
				dc = new DeviceConstants(deviceNumber.ToString());
				cc.Collection.Add(dc);
			}
			dc.Date = date;
			cc.Save();
		}

		private void ConvertDevice(string fileName, HorizConstProfile[] profiles)
		{
			int deviceNumber = FindDeviceNumber(fileName);
			if (deviceNumber == 0)
				return;

			string module = GetDeviceModule(fileName);
			if (module == null || module.Length == 0)
				return;

			string[] dataStrings = File.ReadAllLines(
				fileName, Encoding.GetEncoding(1251)).Where(
					l => l != null && !l.StartsWith("#")).ToArray();

			foreach (string dataString in dataStrings)
			{
				string[] m = dataString.Split(
					new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
				// "a=b=c" and lines with an empty side are skipped.
				if (m.Length != 2)
					continue;
				string constName = m[0].Trim();
				// "дата" or "n" marks a date line. Its number is also tried against the profiles
				// first, then read as an OLE Automation date.
				bool isDate = constName.ToLower() == "дата" ||
					constName.ToLower() == "n";
				string valStr = StringExtentions.NormDecimal(m[1].Trim());
				double val = 0;

				// Module and constant match case-insensitively here, so one line may update
				// several profiles.
				foreach (HorizConstProfile p in profiles.Where(a =>
					a.HorizModule.ToLower() == module.ToLower() &&
					a.HorizConst.ToLower() == constName.ToLower()))
					if (double.TryParse(valStr, out val))
						p.SetConst(val, deviceNumber);

				if (!isDate || !double.TryParse(valStr, out val))
					continue;

				System.DateTime dt = DateTime.FromOADate(val);
				List<string> cc = new List<string>();

				// This module match is case-sensitive, unlike the constant match above. The list
				// cc ensures each target module gets the date written only once per line.
				foreach (var ii in profiles.Where(a =>
					a.HorizModule == module).ToArray())
				{
					if (cc.Contains(ii.Reg3Module))
						continue;
					cc.Add(ii.Reg3Module);
					SetDate(dt, deviceNumber, ii.Reg3Module);
				}
			}
		}
	}
}
