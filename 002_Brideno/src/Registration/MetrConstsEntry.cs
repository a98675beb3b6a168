/*
 * Holds a curve's expression together with its CurveConstants and evaluates it through Calculate,
 * which passes the constants and the input value to ExpressionParser. ExportToExcel writes the
 * calibration pairs, the expression and the constants into columns 0–1, tabulates Calculate over a
 * min..max sweep in columns 3–4, saves the file and then opens it. ExportToMetrology asks the user
 * for a curve and an instrument number and stores these constants in that source's .constants
 * file. CurveConstants and Expression must be set before Calculate or either export is called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Brideno.Registration
{
    using System.Runtime.CompilerServices;
    using Brideno.Office;
    using Brideno.Parser;

    public class MetrConstsEntry
    {
        private bool d3D;
        private CurveConstants curveConstants;
        private string expression;
        private double fault;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExportToExcel(string fileName, double min, double max, double step, ExcelProvider excel)
        {
            // Calibration info is read first, so a null CurveConstants fails before any file is
            // touched.
            ClbEntry[] calibrationInfo = this.CurveConstants.Calibration.CalibrationInfo;
            // Any existing file is deleted, and a failed delete is silently ignored, so Save then
            // meets whatever is still at that path.
            if (File.Exists(fileName))
            {
                try
                {
                    File.Delete(fileName);
                }
                catch
                {
                }
            }
            // Rows start at 1, and each calibration entry writes its source value in column 0 and
            // its physical value in column 1.
            excel.Create();
            int row = 1;
            ClbEntry[] collection = calibrationInfo;
            for (int index = 0; index < collection.Length; index++)
            {
                ClbEntry entry = collection[index];
                excel[0, row] = entry.SourseValue.ToString();
                excel[1, row] = entry.PhisValue.ToString();
                row++;
            }
            // One blank row, the expression, then another blank row. With 3 calibration entries,
            // rows 1–3 hold them, row 5 holds the expression and the constants start at row 7.
            row++;
            excel[0, row++] = Expression;
            row++;
            using (List<Constant>.Enumerator enumerator = this.CurveConstants.Collection.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Constant current = enumerator.Current;
                    excel[0, row] = current.Name;
                    excel[1, row] = current.Value.ToString();
                    row++;
                }
            }
            // Resetting to row 1 places the sweep beside the earlier data. For example, min 0, max
            // 1 and step 0.5 fill rows 1–3 with k = 0, 0.5 and 1.
            row = 1;
            for (double k = min; k <= max; k += step)
            {
                double calculated = Calculate(k);
                excel[3, row] = k.ToString();
                excel[4, row] = calculated.ToString();
                row++;
            }
            excel.Save(fileName);
            excel.Close();
            // Opens the saved workbook by starting a process on its file name.
            new Process { StartInfo = { FileName = fileName } }.Start();
        }

        /// <summary>
        /// Writes these constants into the metrology file of a curve the operator picks, under the
        /// tool number he picks (the instrument's own number preselected); the date may be null.
        /// </summary>
        public void ExportToMetrology(Planshet planshet, DateTime? date)
        {
            var curveDlg = new Brideno.Dialogs.OneItemSelectDlg(planshet.LineCurves.ToArray()) { Text = "Выберите кривую" };
            if (curveDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK || !(curveDlg.SelectedItem is LineCurve curve))
                return;
            // An empty ConstantSourse falls back to the instrument name, and this source names
            // both the constants file and the number lookup.
            string source = curve.ConstantSourse.Length == 0 ? planshet.PriborName : curve.ConstantSourse;
            string path = RegPaths.ConstPath + source + ".constants";
            var consts = new ConstantsCollection() { FileName = path };
            // The file is loaded if it exists. Otherwise an empty collection is saved first so
            // that the path exists.
            if (File.Exists(path))
                consts = ConstantsCollection.FromFile(path);
            else
                consts.Save(path);
            var numbers = consts.Collection.Select(c => c.Number).ToList();
            var number = planshet.PriborNumber.GetNumber(source);
            // The instrument's own number is appended if absent, so it can always be preselected
            // in the dialog.
            if (!numbers.Contains(number))
                numbers.Add(number);
            var numberDlg = new Brideno.Dialogs.OneItemSelectDlg(numbers.ToArray()) { Text = "Выберите номер прибора" };
            numberDlg.SelectedItem = number;
            if (numberDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            // This renames this entry's own CurveConstants to the chosen curve before it is
            // stored.
            CurveConstants.Name = curve.Name;
            consts.SetCurveConstants(numberDlg.SelectedItem.ToString(), CurveConstants, null, date);
            consts.Save();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() => 
            this.Expression;

        public bool D3D
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.d3D;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.d3D = value;
            }
        }

        public CurveConstants CurveConstants
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.curveConstants;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.curveConstants = value;
            }
        }

        public string Expression
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.expression;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.expression = value;
            }
        }

        public double Fault
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.fault;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.fault = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double Calculate(double val)
        {
            // Each call builds a new variable set from the constants plus the current-value
            // variable. Dictionary.Add throws if a constant already uses that name. The expression
            // is lowercased before parsing.
            Dictionary<string, double> variables = this.CurveConstants.ToDictionary();
            variables.Add(StringEnum.GetStringValue(StringsEnum.CurVal_Var), val);
            ExpressionParser parser = new ExpressionParser();
            return parser.Parse(this.Expression.ToLower(), variables);
        }
    }
}
