/*
 * Offers two static LAS helpers that share the Progress display. ChangeLASStep asks for LAS files
 * and a multiplier, scales the first data column and three well-info values of each file, and
 * writes a new file beside the original. ToExcel_EPP writes one loaded LASReader to a single-sheet
 * workbook through EPPlus, optionally preceded by the well-info table. Both close Progress in a
 * finally block only when their own Progress.Show call returned true. ChangeLASStep reports errors
 * in a message box, while ToExcel_EPP lets them reach its caller.
 */
using OfficeOpenXml;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Brideno.Dialogs;

namespace Brideno
{
    /// <summary>
    /// It holds only static methods, so it serves as a container and is never instantiated.
    /// </summary>
    public abstract class LasExtentions
    {
        // 降低分辨率
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ChangeLASStep()
        {
            OneItemSelectDlg dlg;
            {
                double[] steps = new double[] { 2, 3, 4, 5, 10, 100 };
                // The choices are boxed as object so the dialog can list them as generic items.
                dlg = new OneItemSelectDlg(steps.Select(i => (object)i).ToArray());
                dlg.Text = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x4B8);
            }
            // The default is a double literal so SelectedItem matches the boxed doubles and
            // survives the (double) unboxing later, which would throw on a boxed int.
            dlg.SelectedItem = 10d;

            var dialog = new OpenFileDialog();
            dialog.Filter = RegFilters.LAS;
            dialog.Multiselect = true;
            dialog.Title = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x472);

            // Files are chosen before the step, and cancelling either dialog returns before
            // Progress is shown or anything is written.
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            if (dlg.ShowDialog() != DialogResult.OK)
                return;

            var progressFlag = Progress.Show(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x4E2), false);
            try
            {
                var fileNames = dialog.FileNames;

                for (int fileIndex = 0; fileIndex < fileNames.Length; ++fileIndex)
                {
                    string fileName = fileNames[fileIndex];
                    // Cancellation is checked before loading, after loading and before writing.
                    // Files already written stay on disk, and the current file is skipped.
                    if (Progress.Canceling)
                        break;
                    double factor = (double)dlg.SelectedItem;
                    Progress.SetCaption(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x4FE) + Path.GetFileName(fileName));

                    var replay = new LASReader();
                    replay.Load(fileName, false);
                    if (Progress.Canceling)
                        break;
                    Progress.SetCaption(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x514) + Path.GetFileName(fileName));

                    // Each row is an array, so assigning d[0] updates replay.DataArray in place.
                    // With factor 10, a value of 12.345 becomes 123.45 after rounding to two
                    // decimals.
                    for (var i = 0; i < replay.DataArray.Count; ++i)
                    {
                        var d = replay.DataArray[i];
                        d[0] = (float)Math.Round(factor * d[0], 2);
                    }

                    var valtmp = replay.LasParams.WellInfo.GetDoubleVal(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x52C));
                    var valbs5 = replay.LasParams.WellInfo.GetDoubleVal(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x538));
                    var valkb = replay.LasParams.WellInfo.GetDoubleVal(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x544));

                    // All three well-info values are required. A missing one throws to the outer
                    // catch, which stops the whole batch but keeps the files written before it.
                    if (valtmp.HasValue)
                        valtmp = valtmp.Value * factor;
                    else
                        throw new Exception(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x550));

                    if (valbs5.HasValue)
                        valbs5 = valbs5.Value * factor;
                    else
                        throw new Exception(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x5AA));

                    if (valkb.HasValue)
                        valkb = valkb.Value * factor;
                    else
                        throw new Exception(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x604));

                    // The invariant culture keeps the decimal separator fixed whatever the system
                    // locale is.
                    replay.LasParams.WellInfo.ChangeVal(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x52C), valtmp.Value.ToString(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x65E), System.Globalization.CultureInfo.InvariantCulture));
                    replay.LasParams.WellInfo.ChangeVal(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x538), valbs5.Value.ToString(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x65E), System.Globalization.CultureInfo.InvariantCulture));
                    replay.LasParams.WellInfo.ChangeVal(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x544), valkb.Value.ToString(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x65E), System.Globalization.CultureInfo.InvariantCulture));

                    if (Progress.Canceling)
                        break;

                    // The output goes in the source directory with the integer factor inside the
                    // name, so factor 10 adds "10". The cast truncates, but every offered step is
                    // a whole number.
                    var newFileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName))
                        + nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x66A)
                        + ((int)factor).ToString()
                        + nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x672);
                    replay.WriteLAS(newFileName, Progress.GetProgressReporter());
                }

            }
            catch (Exception ex)
            {
                // Any load, scaling or write failure ends here with the exception message.
                MessageBox.Show(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x67E) + ex.Message, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x6CE), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            finally
            {
                if (progressFlag)
                    Progress.Close();
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ToExcel_EPP(LASReader las, string fileName)
        {
            // EPPlus needs a license context before an ExcelPackage is created, and this static
            // setting applies to every later package.
            ExcelPackage.LicenseContext = LicenseContext.Commercial;

            var progressFlag = Progress.Show(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x6EC), false);
            try
            {
                using (var package = new ExcelPackage())
                {
                    var oSheet = package.Workbook.Worksheets.Add(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x710));

                    // This is a 1-based row cursor that moves down through the info table, the
                    // header and the data.
                    int startRowIndex = 1;
                    if (las.ShowInfoTableInExcel)
                    {
                        // Well-info entry i goes to sheet row i+1 across three columns. With five
                        // entries, rows 1–5 are filled and the cursor ends at 7, leaving row 6
                        // blank.
                        for (int i = 0; i < las.LasParams.WellInfo.Count; ++i)
                        {
                            oSheet.Cells[$"{nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x720)}{i + 1}"].Value = las.LasParams.WellInfo[i].MNEM + nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x726) + las.LasParams.WellInfo[i].UNITS;
                            oSheet.Cells[$"{nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x72C)}{i + 1}"].Value = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x732) + las.LasParams.WellInfo[i].DATA;
                            oSheet.Cells[$"{nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x738)}{i + 1}"].Value = las.LasParams.WellInfo[i].DESCRIPTION;
                            ++startRowIndex;
                        }

                        ++startRowIndex;
                    }


                    var curvesInfo = las.LasParams.CurvesInfo;
                    var valuesCurveInfo = las.DataArray;

                    for (int curvesIndex = 0; curvesIndex < curvesInfo.Count; ++curvesIndex)
                    {
                        var curve = curvesInfo[curvesIndex];
                        // Units and their separator are added only when the units are not blank
                        // after trimming.
                        oSheet.Cells[startRowIndex, curvesIndex + 1].Value = curve.MNEM +
                            (curve.UNITS.Trim().Length > 0 ? nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(0x726) + curve.UNITS : "");
                    }
                    ++startRowIndex;

                    // Each DataArray row becomes one sheet row under the header, starting at
                    // column 1. Without the info table, the header is row 1 and DataArray[0] lands
                    // on row 2.
                    for (int curveIndex = 0; curveIndex < valuesCurveInfo.Count; ++curveIndex)
                    {
                        var valuesOfCurve = valuesCurveInfo[curveIndex];
                        for (int posIndex = 0; posIndex < valuesOfCurve.Length; ++posIndex)
                        {
                            oSheet.Cells[startRowIndex + curveIndex, 1 + posIndex].Value = valuesOfCurve[posIndex];
                        }
                    }

                    // The workbook is saved before the using block disposes the package.
                    var fileInfo = new FileInfo(fileName);
                    package.SaveAs(fileInfo);
                }
            }
            finally
            {
                if (progressFlag)
                    Progress.Close();
            }
        }
    }
}
