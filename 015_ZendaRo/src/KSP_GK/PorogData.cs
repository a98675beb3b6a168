/*
 * Exports the plugin's high-voltage scan (v_x, v_y) and threshold scan (p_x, p_y, p_dy) to Excel
 * through EPPlus. Three ToExcell overloads fill one worksheet of a template workbook at fixed
 * cells and save the result under a new name. The fourth overload builds a fresh workbook with
 * labelled tables and two scatter charts. The template overloads that take window parameters first
 * cut each scan down to a chosen stretch, either as block means through CopyArray or as a slice
 * smoothed by MakeAvg, and a flag for each scan decides whether it is written. Every overload
 * reads the arrays from the Plugin given to the constructor at call time, and deletes any existing
 * output file before saving.
 */
using System;
using System.IO;
using ZedGraph;
using OfficeOpenXml;
using System.Linq;
using OfficeOpenXml.Style;
using OfficeOpenXml.Drawing.Chart;
using System.Drawing;

namespace ZendaRo.KSP_GK
{
    /// <summary>Данные для установки порога и высокого</summary>
    public class PorogData
    {
        /// <summary>Плагин</summary>
        private Plugin _plugin;
        
        /// <summary>Создаёт данные для установки порога и высокого</summary>
        /// <param name="plg">Плагин</param>
        public PorogData(Plugin plg)
        {
            // Only the reference is kept, and each export reads the scan arrays from it at call
            // time, so later changes to the plugin's arrays show up in the next file.
            _plugin = plg;
        }

        #region Сохранение в файл шаблона

        /// <summary>Сохранение таблицы в Excel файл</summary>
        /// <param name="fileName">Имя файла</param>
        /// <param name="Pattern">Шаблон</param>
        public void ToExcell(string fileName, string Pattern)
        {
            // The loops below index each y array with the count of its x array, so v_y needs at
            // least v_x.Length entries and p_y at least p_x.Length.
            double[] p_x = _plugin.p_x;
            double[] v_x = _plugin.v_x;
            double[] v_y = _plugin.v_y;
            double[] p_y = _plugin.p_y;
            double[] p_dy = _plugin.p_dy;

            // Any earlier output is removed first; the new FileInfo replaces the old one, whose
            // cached Exists value still described the deleted file.
            FileInfo fi = new FileInfo(fileName);
            if (fi.Exists)
            {
                fi.Delete();
                fi = new FileInfo(fileName);
            }

            FileInfo fp = new FileInfo(Pattern);

            // The package is loaded from Pattern, but the filled result is written through SaveAs
            // to fileName rather than back to Pattern.
            using (var ep = new ExcelPackage(fp))
            {

                // All cell writes go to this one sheet, looked up by name, so the template must
                // contain a sheet with exactly this name.
                var wsp = ep.Workbook.Worksheets["ПРОТОКОЛ_ГРАДУИРОВКИ"];

                // Voltage points go to columns A and C, one point per row from row 39 downward;
                // column B is not touched.
                int col_v = 1;
                int col_c = 3;
                int row_v = 39;

                for (int i = 0; i < v_x.Length; i++)
                {

                    wsp.Cells[row_v, col_v].Value = v_x[i];
                    wsp.Cells[row_v, col_c].Value = v_y[i];

                    row_v++;
                }

                // Threshold points go to columns O and Q (15 and 17), one per row starting at row
                // 41.
                int col_vp = 15;
                int col_cp = 17;
                int row_vp = 41;

                for (int i = 0; i < p_x.Length; i++)
                {

                    wsp.Cells[row_vp, col_vp].Value = p_x[i];
                    wsp.Cells[row_vp, col_cp].Value = p_y[i];

                    row_vp++;
                }

                ep.SaveAs(fi);
            }
        }

        /// <summary>Копирует массив, с учётом интервала усреднения</summary>
        /// <param name="Src">Исходный массив</param>
        /// <param name="Dst">Массив назначения</param>
        /// <param name="start">Начальный элемент области усреднения</param>
        /// <param name="avg">Индекс усреднения</param>
        /// <param name="stop">Конечный элемент области усреднения</param>
        private void CopyArray(double[] Src, double[] Dst, int start, int avg, int stop)
        {
            // cnt counts the whole blocks of avg elements in [start, stop], and integer division
            // drops any remainder. Dst[i] gets the mean of the block that starts at start + i*avg.
            // Example: start=8, avg=4, stop=19 gives cnt=3 and the means of Src[8..11],
            // Src[12..15] and Src[16..19]. Dst must hold cnt entries, and an avg of zero throws
            // DivideByZeroException here.
            int l = Src.Length;
            int cnt = (-start + stop + 1) / avg;
            for (int i = 0; i < cnt; i++)
            {
                int s = start + i * avg;
                int e = s + avg;
                // A block that begins before index 0 or runs past the end of Src yields 0, not a
                // partial mean, so a window near either edge of the scan is padded with zeros.
                if (s < 0 || e > Src.Length)
                {
                    Dst[i] = 0;

                }
                else
                {
                    double z = 0;
                    for (int j = s; j < e; j++)
                    {
                        z += Src[j];
                    }
                    // Dividing by avg is exact here because this branch only runs when the whole
                    // block lies inside Src.
                    Dst[i] = z / avg;
                }
            }
        }

        /// <summary>Копирует массив, с учётом интервала усреднения</summary>
        /// <param name="Src">Исходный массив</param>
        /// <param name="Dst">Массив назначения</param>
        /// <param name="start">Начальный элемент области усреднения</param>
        /// <param name="avg">Индекс усреднения</param>
        /// <param name="stop">Конечный элемент области усреднения</param>
        private void CopyArrayNoAvg(double[] Src, double[] Dst, int start, int avg, int stop)
        {
            int l = Src.Length;
            // Unlike CopyArray, cnt is the full span length and is not divided by avg. Each Dst[i]
            // is the single sample Src[start + i*avg], so Dst needs stop-start+1 entries. Example:
            // start=2, avg=3, stop=4 picks Src[2], Src[5] and Src[8].
            int cnt = (-start + stop + 1);
            for (int i = 0; i < cnt; i++)
            {
                int s = start + i * avg;
                int e = s + avg;
                // The range test still checks a whole block of avg elements, so a sample is
                // written as 0 whenever s+avg passes the end of Src, even if Src[s] itself exists.
                if (s < 0 || e > Src.Length)
                {
                    Dst[i] = 0;

                }
                else
                {
                    Dst[i] = Src[s];
                }
            }
        }

        /// <summary>Сохранение таблицы в Excel файл</summary>
        /// <param name="fileName">Имя файла</param>
        /// <param name="Pattern">Шаблон</param>
        public void ToExcell(string fileName, string Pattern, int v_c, int p_c, int v_cnt, int p_cnt, int v_avg, int p_avg, bool ul_porog, bool ul_hv)
        {
            double[] p_x = _plugin.p_x;
            double[] v_x = _plugin.v_x;
            double[] v_y = _plugin.v_y;
            double[] p_y = _plugin.p_y;
            double[] p_dy = _plugin.p_dy;

            // The vz_ arrays receive threshold data and are sized p_cnt; the pz_ arrays receive
            // voltage data and are sized v_cnt.
            double[] vz_x = new double[p_cnt];
            double[] vz_y = new double[p_cnt];
            double[] vz_dy = new double[p_cnt];
            double[] pz_x = new double[v_cnt];
            double[] pz_y = new double[v_cnt];
            // The threshold window is p_cnt blocks of p_avg points centred on index p_c, so
            // CopyArray yields exactly p_cnt means. Example: p_c=50, p_cnt=5, p_avg=4 gives
            // avg_porog=20, a window from 40 to 59, and block means over 40-43 through 56-59.
            int avg_porog = p_cnt * p_avg;
            int start_porog = p_c - avg_porog / 2;
            int end_porog = start_porog + avg_porog - 1;
            CopyArray(p_x, vz_x, start_porog, p_avg, end_porog);
            CopyArray(p_y, vz_y, start_porog, p_avg, end_porog);
            CopyArray(p_dy, vz_dy, start_porog, p_avg, end_porog);

            // The voltage scan is centred the same way around v_c; blocks that fall outside the
            // scan come out as 0.
            int avg_hv = v_cnt * v_avg;
            int start_hv = v_c - avg_hv / 2;
            int end_hv = start_hv + avg_hv - 1;
            CopyArray(v_x, pz_x, start_hv, v_avg, end_hv);
            CopyArray(v_y, pz_y, start_hv, v_avg, end_hv);

            FileInfo fi = new FileInfo(fileName);
            if (fi.Exists)
            {
                fi.Delete();
                fi = new FileInfo(fileName);
            }

            FileInfo fp = new FileInfo(Pattern);

            using (var ep = new ExcelPackage(fp))
            {
                var wsp = ep.Workbook.Worksheets["ПРОТОКОЛ_ГРАДУИРОВКИ"];

                // Each scan is written only when its flag is set; with a flag off, those template
                // cells keep whatever the template holds.
                if (ul_hv)
                {
                    int col_v = 2;
                    int col_c = 3;
                    int row_v = 41;

                    for (int i = 0; i < pz_x.Length; i++)
                    {

                        // The voltage x mean is multiplied by 6.44 before it is written to column
                        // B, while the count mean goes to column C unchanged, both starting at row
                        // 41.
                        wsp.Cells[row_v, col_v].Value = pz_x[i] * 6.44;
                        wsp.Cells[row_v, col_c].Value = pz_y[i];

                        row_v++;
                    }
                }

                if (ul_porog)
                {
                    // Threshold means go to columns P and R (16 and 18), one per row starting at
                    // row 16.
                    int col_vp = 16;
                    int col_cp = 18;
                    int row_vp = 16;

                    for (int i = 0; i < vz_x.Length; i++)
                    {

                        wsp.Cells[row_vp, col_vp].Value = vz_x[i];
                        wsp.Cells[row_vp, col_cp].Value = vz_y[i];

                        row_vp++;
                    }
                }


                ep.SaveAs(fi);
            }
        }

        /// <summary>Сохранение таблицы в Excel файл</summary>
        /// <param name="fileName">Имя файла</param>
        /// <param name="Pattern">Шаблон</param>
        public void ToExcell(string fileName, string Pattern, int v_s, int p_s, int v_c, int p_c, int v_cnt, int p_cnt, int v_avg, int p_avg, bool ul_porog, bool ul_hv)
        {
            double[] p_x = _plugin.p_x;
            double[] v_x = _plugin.v_x;
            double[] v_y = _plugin.v_y;
            double[] p_y = _plugin.p_y;
            double[] p_dy = _plugin.p_dy;

            double[] vz_x = new double[p_cnt];
            double[] vz_y = new double[p_cnt];
            double[] vz_dy = new double[p_cnt];
            double[] pz_x = new double[v_cnt];
            double[] pz_y = new double[v_cnt];

            //  порог
            int avg_porog = p_cnt * p_avg;
            int start_porog = p_s;
            int end_porog = start_porog + p_cnt - 1;
            CopyArray(p_x, vz_x, start_porog, p_avg, end_porog);
            CopyArray(p_y, vz_y, start_porog, p_avg, end_porog);
            CopyArray(p_dy, vz_dy, start_porog, p_avg, end_porog);


            // ВВ
            int avg_hv = v_cnt * v_avg;
            int start_hv = v_s;
            int end_hv = start_hv + v_cnt - 1;
            CopyArray(v_x, pz_x, start_hv, v_avg, end_hv);
            CopyArray(v_y, pz_y, start_hv, v_avg, end_hv);


            for (int i = 0; i < pz_x.Length; i++)
            {
                pz_y[i] = i * 20;
            }

            for (int i = 0; i < vz_x.Length; i++)
            {
                vz_y[i] = i * 7;
            }

            //  теперь ток части массивов
            for (int i = 0; i < pz_x.Length; i++)
            {
                // Each output takes a straight slice of its scan: pz_ from the voltage arrays
                // starting at v_s, and vz_ from the threshold arrays starting at p_s. v_s + v_cnt
                // must not exceed the voltage scan length, and p_s + p_cnt must not exceed the
                // threshold scan length, or the indexing throws IndexOutOfRangeException.
                pz_x[i] = v_x[i + v_s];
                pz_y[i] = v_y[i + v_s];
            }
            for (int i = 0; i < vz_x.Length; i++)
            {
                vz_x[i] = p_x[i + p_s];
                vz_y[i] = p_y[i + p_s];
            }
            // Averaging runs after the slice copy so it smooths only the selected range; each
            // call uses its own scan's width.
            MakeAvg(pz_x, pz_y, v_avg);
            MakeAvg(vz_x, vz_y, p_avg);

            FileInfo fi = new FileInfo(fileName);
            if (fi.Exists)
            {
                fi.Delete();
                fi = new FileInfo(fileName);
            }

            FileInfo fp = new FileInfo(Pattern);

            using (var ep = new ExcelPackage(fp))
            {
                var wsp = ep.Workbook.Worksheets["ПРОТОКОЛ_ГРАДУИРОВКИ"];

                // These are the same target cells as in the centred-window overload, so one
                // template serves both calls; only the way the values were chosen differs.
                if (ul_hv)
                {
                    int col_v = 2;
                    int col_c = 3;
                    int row_v = 41;

                    for (int i = 0; i < pz_x.Length; i++)
                    {

                        wsp.Cells[row_v, col_v].Value = pz_x[i] * 6.44;
                        wsp.Cells[row_v, col_c].Value = pz_y[i];

                        row_v++;
                    }
                }

                if (ul_porog)
                {
                    int col_vp = 16;
                    int col_cp = 18;
                    int row_vp = 16;

                    for (int i = 0; i < vz_x.Length; i++)
                    {

                        wsp.Cells[row_vp, col_vp].Value = vz_x[i];
                        wsp.Cells[row_vp, col_cp].Value = vz_y[i];

                        row_vp++;
                    }
                }

                ep.SaveAs(fi);
            }
        }

        /// <summary>Делает усреднение GK массива</summary>
        /// <param name="array_avg">Массив данных оси Х</param>
        /// <param name="counts_avg">Массив счётов</param>
        /// <param name="c_avg">Ширина усреднения</param>
        private void MakeAvg(double[] array_avg, double[] counts_avg, int c_avg)
        {
            // array_avg only supplies the length, so counts_avg must have at least that many
            // entries.
            int count_avg = array_avg.Count();
            // Means are collected in a separate buffer so that every window reads the raw counts,
            // not values already replaced earlier in the same pass.
            double[] count_vrem_avg = new double[count_avg];
            for (int i = 0; i < count_avg; i++)
            {
                count_vrem_avg[i] = counts_avg[i];
            }
            // Window i covers counts i..i+c_avg-1, looking forward from i. The last c_avg entries
            // keep their raw values because the loop stops at count_avg - c_avg. Example: counts
            // 2,4,6,8,10 with c_avg=2 become 3,5,7,8,10. If c_avg is not below the length, nothing
            // changes; c_avg of 0 makes every entry 0.0/0, which is NaN.
            for (int i = 0; i < count_avg - c_avg; i++)
            {
                double count_all = 0;

                for (int j = i; j < i + c_avg; j++)
                {
                    count_all += counts_avg[j];
                }
                count_vrem_avg[i] = count_all / c_avg;
            }
            // Copying back in place leaves the caller's counts array holding the smoothed values.
            for (int i = 0; i < count_avg; i++)
            {
                counts_avg[i] = count_vrem_avg[i];
            }
        }

        /// <summary>Сохранение таблицы в Excel файл</summary>
        /// <param name="fileName">Имя файла</param>
        public void ToExcell(string fileName)
        {
            double[] p_x = _plugin.p_x;
            double[] v_x = _plugin.v_x;
            double[] v_y = _plugin.v_y;
            double[] p_y = _plugin.p_y;
            double[] p_dy = _plugin.p_dy;

            FileInfo fi = new FileInfo(fileName);
            if (fi.Exists)
            {
                fi.Delete();
                fi = new FileInfo(fileName);
            }

            // A new workbook is built here without a template, and the row variable works as a
            // cursor that moves down the sheet section by section.
            using (var ep = new ExcelPackage())
            {
                var wsp = ep.Workbook.Worksheets.Add("Установка порога");
                int row = 1; //  Строка
                int cnt = 0; //  Количество точек
                // Header bands span three label columns plus one column per point of the longer
                // scan; for example, 40 voltage points and 25 threshold points give 43 columns.
                int num_col = Math.Max(p_x.Length, v_x.Length) + 3; // Количество столбцов

                //  Назавие
                wsp.Cells[row, 1].Value = "Определение порога";
                // Row 1 carries the title merged across the full width with gray fill, and the
                // cursor then skips one blank row.
                using (var r = wsp.Cells[row, 1, row, num_col])
                {
                    r.Merge = true;
                    r.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.LightGray);
                }
                row += 2;

                wsp.Cells[row, 1].Value = "1. Прогон высоким напряжением";
                using (var r = wsp.Cells[row, 1, row, num_col])
                {
                    r.Merge = true;
                }
                row += 2;

                // Voltage values sit in row 5 and counts in row 6, each labelled in a merged,
                // shaded A:C block, with the data starting at column D (4).
                wsp.Cells[row, 1].Value = "Высокое";
                wsp.Cells[row + 1, 1].Value = "Счета";
                using (var r = wsp.Cells[row, 1, row, 3])
                {
                    r.Merge = true;
                    r.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                }
                using (var r = wsp.Cells[row + 1, 1, row + 1, 3])
                {
                    r.Merge = true;
                    r.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                }

                //  Отчёт по высокому
                cnt = v_x.Length;
                for (int i = 0; i < cnt; i++)
                {
                    // Values are truncated to int for display, and every odd index is shaded so
                    // the columns alternate plain and gray.
                    wsp.Cells[row, 4 + i].Value = (int)v_x[i];
                    wsp.Cells[row + 1, 4 + i].Value = (int)v_y[i];
                    if (i % 2 != 0)
                    {
                        wsp.Cells[row, 4 + i].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        wsp.Cells[row, 4 + i].Style.Fill.BackgroundColor.SetColor(Color.LightGray);

                        wsp.Cells[row + 1, 4 + i].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        wsp.Cells[row + 1, 4 + i].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                    }
                }
                // Separate medium outlines go around the label block and around the data block,
                // columns D through cnt+3.
                using (var r = wsp.Cells[row, 1, row + 1, 3])
                {
                    r.Style.Border.BorderAround(ExcelBorderStyle.Medium);
                }
                using (var r = wsp.Cells[row, 4, row + 1, cnt + 3])
                {
                    r.Style.Border.BorderAround(ExcelBorderStyle.Medium);
                }

                //  График
                var chart = wsp.Drawings.AddChart("Высокое Vs Счет", eChartType.XYScatter) as ExcelScatterChart;
                chart.Legend.Remove();
                chart.Title.Text = "Зависимость скорости счета от высокого";
                chart.Title.Anchor = OfficeOpenXml.Drawing.eTextAnchoringType.Top;
                chart.Fill.Color = System.Drawing.Color.White;
                chart.Border.LineStyle = OfficeOpenXml.Drawing.eLineStyle.Solid;
                chart.Border.Width = 2;
                chart.Border.Fill.Color = System.Drawing.Color.Black;
                chart.XAxis.Title.Text = "Значения высокого, ед.ЦАП";
                chart.XAxis.Border.Fill.Color = System.Drawing.Color.Black;
                chart.XAxis.Border.LineStyle = OfficeOpenXml.Drawing.eLineStyle.Solid;
                chart.XAxis.Border.Width = 1;
                chart.YAxis.Title.Text = "Счет, имп.";
                chart.YAxis.Border.Fill.Color = System.Drawing.Color.Black;
                chart.YAxis.Border.LineStyle = OfficeOpenXml.Drawing.eLineStyle.Solid;
                chart.YAxis.Border.Width = 1;
                // SetPosition takes a zero-based row, so row+1 puts the top of the chart at sheet
                // row 7, directly under the counts row, with 5-pixel offsets; the size is set in
                // pixels.
                chart.SetPosition(row + 1, 5, 0, 5);
                chart.SetSize(820, 300);

                // The series ranges cover exactly the cnt columns written above: x from the value
                // row and y from the counts row.
                ExcelAddress x_data = new ExcelAddress(row, 4, row, 3 + cnt);
                ExcelAddress y_data = new ExcelAddress(row + 1, 4, row + 1, 3 + cnt);
                var y_series = chart.Series.Add(y_data.Address, x_data.Address);
                y_series.Border.Fill.Color = System.Drawing.Color.Red;
                y_series.Border.Width = 1;

                // Прогон порогом
                row += 18;
                wsp.Cells[row, 1].Value = "2. Прогон порогом";
                using (var r = wsp.Cells[row, 1, row, num_col])
                {
                    r.Merge = true;

                }
                // The threshold layout puts values at row 25, integral counts at row 26 and
                // differential counts at row 27, each with the same A:C label block.
                row += 2;
                wsp.Cells[row, 1].Value = "Порог";
                using (var r = wsp.Cells[row, 1, row, 3])
                {
                    r.Merge = true;
                    r.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                }

                wsp.Cells[row + 1, 1].Value = "Счета интеграл.";
                using (var r = wsp.Cells[row + 1, 1, row + 1, 3])
                {
                    r.Merge = true;
                    r.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                }
                wsp.Cells[row + 2, 1].Value = "Счета дифференциал.";
                using (var r = wsp.Cells[row + 2, 1, row + 2, 3])
                {
                    r.Merge = true;
                    r.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                }

                // The loop writes all but the last threshold point, and the last one is written
                // after it with the same shading rule, so all p_x.Length points reach the sheet.
                // p_x must hold at least one point or index -1 throws, and p_y and p_dy need as
                // many entries.
                cnt = p_x.Length - 1;
                for (int i = 0; i < cnt; i++)
                {
                    wsp.Cells[row, 4 + i].Value = (int)p_x[i];
                    wsp.Cells[row + 1, 4 + i].Value = (int)p_y[i];
                    wsp.Cells[row + 2, 4 + i].Value = (int)p_dy[i];
                    if (i % 2 != 0)
                    {
                        wsp.Cells[row, 4 + i].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        wsp.Cells[row, 4 + i].Style.Fill.BackgroundColor.SetColor(Color.LightGray);

                        wsp.Cells[row + 1, 4 + i].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        wsp.Cells[row + 1, 4 + i].Style.Fill.BackgroundColor.SetColor(Color.LightGray);

                        wsp.Cells[row + 2, 4 + i].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        wsp.Cells[row + 2, 4 + i].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                    }
                }
                wsp.Cells[row, 4 + cnt].Value = (int)p_x[cnt];
                wsp.Cells[row + 1, 4 + cnt].Value = (int)p_y[cnt];
                wsp.Cells[row + 2, 4 + cnt].Value = (int)p_dy[cnt];
                if (cnt % 2 != 0)
                {
                    wsp.Cells[row, 4 + cnt].Style.Fill.PatternType = ExcelFillStyle.Solid;
                    wsp.Cells[row, 4 + cnt].Style.Fill.BackgroundColor.SetColor(Color.LightGray);

                    wsp.Cells[row + 1, 4 + cnt].Style.Fill.PatternType = ExcelFillStyle.Solid;
                    wsp.Cells[row + 1, 4 + cnt].Style.Fill.BackgroundColor.SetColor(Color.LightGray);

                    wsp.Cells[row + 2, 4 + cnt].Style.Fill.PatternType = ExcelFillStyle.Solid;
                    wsp.Cells[row + 2, 4 + cnt].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                }
                using (var r = wsp.Cells[row, 1, row + 2, 3])
                {
                    r.Style.Border.BorderAround(ExcelBorderStyle.Medium);
                }
                // This outline runs from D to cnt+4, which covers every threshold column including
                // the last point.
                using (var r = wsp.Cells[row, 4, row + 2, cnt + 4])
                {
                    r.Style.Border.BorderAround(ExcelBorderStyle.Medium);
                }

                //  График
                chart = wsp.Drawings.AddChart("Порог Vs Счет", eChartType.XYScatter) as ExcelScatterChart;
                chart.Legend.Remove();
                chart.Title.Text = "Зависимость скорости счета от порога";
                chart.Fill.Color = System.Drawing.Color.White;
                chart.Border.LineStyle = OfficeOpenXml.Drawing.eLineStyle.Solid;
                chart.Border.Width = 2;
                chart.Border.Fill.Color = System.Drawing.Color.Black;
                chart.XAxis.Title.Text = "Значения порога, ед.ЦАП";
                chart.XAxis.Border.Fill.Color = System.Drawing.Color.Black;
                chart.XAxis.Border.LineStyle = OfficeOpenXml.Drawing.eLineStyle.Solid;
                chart.XAxis.Border.Width = 1;
                chart.YAxis.Title.Text = "Счет, имп.";
                chart.YAxis.Border.Fill.Color = System.Drawing.Color.Black;
                chart.YAxis.Border.LineStyle = OfficeOpenXml.Drawing.eLineStyle.Solid;
                chart.YAxis.Border.Width = 1;
                // Zero-based row+2 places the chart directly below the differential row.
                chart.SetPosition(row + 2, 5, 0, 5);
                chart.SetSize(820, 300);

                // x_data is reused for the threshold value row, and both series take their x
                // values from it.
                x_data = new ExcelAddress(row, 4, row, 3 + cnt);
                y_data = new ExcelAddress(row + 1, 4, row + 1, 3 + cnt);
                ExcelAddress dy_data = new ExcelAddress(row + 2, 4, row + 2, 3 + cnt);
                var y_series_ = chart.Series.Add(y_data.Address, x_data.Address);
                var dy_series_ = chart.Series.Add(dy_data.Address, x_data.Address);
                y_series_.Border.Fill.Color = System.Drawing.Color.Red;
                y_series_.Border.Width = 1;
                dy_series_.Border.Fill.Color = System.Drawing.Color.Blue;
                dy_series_.Border.Width = 1;

                //  документ 
                ep.Workbook.Properties.Title = "Пороги и высокое";
                ep.Workbook.Properties.Author = "Компания Пример";
                ep.Workbook.Properties.Comments = "Автоматически генерированный файл";
                ep.Workbook.Properties.Company = "Компания Пример";
                ep.SaveAs(fi);
            }
        }

        #endregion
    }
}
