/*
 * Reads calibration constants from a numbered series of .clb files in a folder, passes each file's
 * numbers to SetConst and writes the collected text to res.txt. MTP43_ClbReader runs the loop. Its
 * virtual file count, constant count, line offset and name prefix let PTS100_ClbReader reuse the
 * loop for another layout. File n is named prefix + n + ".clb", and its constants start at line
 * index ConstShift.
 */
using Brideno.Registration;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class MTP43_ClbReader : RaldezaClbReaderBase
	{
		#region MTP-43

		protected virtual int RadCount => 12;

		protected virtual int ConstCount => 13;

		protected virtual int ConstShift => 10;

		protected virtual string CurveNamePrefix => "radioscope";

		protected override void ReadClbs(string path)
		{
			var dlg = new GetStringDlg { Text = "Год"};
			// One buffer serves every file: each entry is reset and re-parsed before SetConst gets
			// it.
			var rads = new double[ConstCount];
			var res = new StringBuilder();

			if (dlg.ShowDialog() == DialogResult.OK && dlg.Selected.Trim().Length > 0)
			{
				try
				{
					var year = dlg.Selected;

					for (var countCounts = 0; countCounts < RadCount; countCounts++)
					{
						var clbPath = Path.Combine(path, string.Format("{0}{1}.clb", CurveNamePrefix, countCounts + 1));

						var lines = File.ReadAllLines(clbPath);

						var date = ReadDate(lines[2]);

						if (lines.Length < ConstCount + ConstShift)
						{
							throw new Exception("Не хватает строчек в файле " + clbPath);
						}

						for (var i = 0; i < ConstCount; i++)
						{
							var line = lines[i + ConstShift];

							rads[i] = 0;

							if (!double.TryParse(line.Trim().NormDecimal(), out rads[i]))
							{
								throw new Exception("Ошибка распознавания числа: " + line + " в файле " + clbPath);
							}
						}

						SetConst("" + (countCounts + 1).ToString(), year, rads, date, res);
					}
				}
				catch (Exception e)
				{
					// The first failure ends the whole loop, so later files are skipped, and only
					// its message is reported.
					res.AppendLine(e.Message);
				}
			}

			// The file is still written when the dialog is cancelled or left blank, and it is
			// empty then.
			File.WriteAllText(Path.Combine(path, "res.txt"), res.ToString());
		}

		#endregion
	}

	public class PTS100_ClbReader : MTP43_ClbReader
	{
		#region PTS-100

		protected override int RadCount => 8;

		protected override int ConstCount => 2;

		protected override int ConstShift => 4;

		/// <summary>
		/// With an empty prefix the files read are 1.clb through 8.clb.
		/// </summary>
		protected override string CurveNamePrefix => "";

		#endregion
	}
}
