/*
 * Runs the base reader, then reads every pr*.clb file in the folder and passes one constant set
 * per file to SetConst, replacing res.txt with a report of each path and its errors. ReadClb takes
 * the curve name from the first line and the value key from the second token of the second line.
 * It takes a day.month.year date from the third line and the constants from the numeric lines.
 */
using Brideno.Registration;
using System;
using System.IO;
using System.Text;

namespace Brideno.Plugins
{
	public class SKAT_K8_38_2019_ClbReader : RaldezaClbReaderBase
	{
		protected override void ReadClbs(string path)
		{
			base.ReadClbs(path);

			var res = new StringBuilder();

			var paths = Directory.GetFiles(path, "pr*.clb");

			foreach (var clbPath in paths)
			{
				res.AppendLine(clbPath);
				try
				{
					ReadClb(clbPath, res);
				}
				catch (Exception e)
				{
					// A failing file only adds its message, and the remaining files are still
					// read.
					res.AppendLine(e.Message);
				}
				res.AppendLine();
			}

			File.WriteAllText(Path.Combine(path, "res.txt"), res.ToString());
		}

		private void ReadClb(string path, StringBuilder res)
		{
			var lines = File.ReadAllLines(path);

			if (lines.Length < 7)
			{
				throw new Exception("Не хватает строчек");
			}

			var curveName = lines[0].Trim();

			var data = lines[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

			if (data.Length < 2)
			{
				throw new Exception("В строчке должно быть два числа");
			}

			var curveValue = 0;

			if (!int.TryParse(data[1], out curveValue))
			{
				throw new Exception("В строчке должно быть два числа");
			}

			var ds = lines[2].Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

			var day = 0;

			if (ds.Length != 3 || !int.TryParse(ds[0], out day))
			{
				throw new Exception("Не удалось распознать дату");
			}

			var month = 0;

			if (!int.TryParse(ds[1], out month))
			{
				throw new Exception("Не удалось распознать дату");
			}

			var year = 0;

			if (!int.TryParse(ds[2], out year))
			{
				throw new Exception("Не удалось распознать дату");
			}

			// Short years are moved into the 2000s, so 19.05.19 becomes 2019.
			if (year < 2000)
			{
				year += 2000;
			}

			var date = new DateTime(year, month, day);

			var values = new System.Collections.Generic.List<double>();

			var val = 0.0;

			// Every line, header lines included, is tried as a number.
			for (var i = 0; i < lines.Length; i++)
			{
				var item = lines[i];

				if (double.TryParse(item.NormDecimal(), out val))
				{
					values.Add(val);
				}
			}

			// A curve named K8, in any letter case, keeps its last 10 numbers, and any other curve
			// keeps its first 3. For example, 12 numbers under K8 gives indices 2 to 11.
			var takeLast = curveName.ToUpper() == "K8";

			var count = takeLast ? 10 : 3;

			var rad = new System.Collections.Generic.List<double>();

			if (values.Count < count)
			{
				throw new Exception("Не хватает чисел");
			}

			for (var i = 0; i < count; i++)
			{
				rad.Add(values[takeLast ? values.Count - count + i : i]);
			}

			SetConst(curveName, curveValue.ToString(), rad.ToArray(), date, res);
		}
	}
}
