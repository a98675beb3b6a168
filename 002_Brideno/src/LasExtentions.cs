/*
 * Holds two LAS utilities. ChangeLASStep asks for LAS files and a multiplier, scales the first
 * data column and the STEP, STRT and STOP header values, and writes each result next to its source
 * as a new file. ToExcel_EPP writes a loaded LAS into a spreadsheet: an optional well-info block,
 * a curve-name row, then one row per data row. Both show a progress window and close it in finally
 * only when Progress.Show reported it open.
 */
namespace Brideno
{
    using Registration;
    using Office;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Расширения для Las
    /// </summary>
    public static class LasExtentions
    {
        /// <summary>
        /// Метод изменения шага
        /// </summary>
        public static async Task ChangeLASStep()
        {
            // Null means the dialog was cancelled; the check sits inside the try, so the finally
            // block still runs, with pr still false.
            string[] files = await GlobalUI.UI.OpenFilesAsync("Выберите файлы для преобразования", RegFilters.LAS);
            // The selection starts at 10.
            double[] koefs = new double[] { 2, 3, 4, 5, 10, 100 };
           
         
            // Tracks whether Progress.Show actually opened a window, so finally never closes one
            // that was not shown.
            bool pr = false;
            try
            {
                if (files == null)
                    return;
                //объект выбора коэффициента
                object obj = GlobalUI.UI.OneItemSelection(koefs.Select(i => (object)i).ToArray(), 10d, "Укажите коэффициент");
                //если был сделан выбор(не нажата отмена)
                if (obj != null)
                {
                    //начать ожидание
                    pr = Progress.Show("Загрузка LAS", false, false);

                    // Cancellation is checked after loading, after scaling and before writing;
                    // returning early keeps files already written, and finally still closes the
                    // progress window.
                    foreach (var file in files)
                    {
                        if (Progress.Canceling == true)
                        {
                            return;
                        }
                        //выбранный коэффициент
                        double k = (double)obj;
                        //изменить сообщение
                        Progress.SetCaption("Загрузка " + Path.GetFileName(file));
                        //читатель Las файла
                        LASReader reader = new LASReader();
                        //загрузка в reader
                        reader.Load(file, false);
                        if (Progress.Canceling == true)
                        {
                            return;
                        }
                        //изменить сообщение
                        Progress.SetCaption("Обработка " + Path.GetFileName(file));
                        //умножение на коэффициент
                        for (int i = 0; i < reader.DataArray.Count; i++)
                        {
                            float[] fs = reader.DataArray[i];
                            // Only column 0 is scaled, in place, and rounded to two decimals; with
                            // k=10, 123.456 becomes 1234.56, and all other curves stay unchanged.
                            fs[0] = (float)Math.Round(k * fs[0], 2);
                        }
                        //шаг
                        double? STEP = reader.LasParams.WellInfo.GetDoubleVal("STEP");
                        //старт
                        double? STRT = reader.LasParams.WellInfo.GetDoubleVal("STRT");
                        //конец
                        double? STOP = reader.LasParams.WellInfo.GetDoubleVal("STOP");
                        //если шаг определен, то вычисление нового Шага
                        if (STEP != null)
                        {
                            // With k=10, STEP 0.1, STRT 1000 and STOP 1500 become 1, 10000 and
                            // 15000.
                            STEP *= k;
                        }
                        else
                        {
                            // The exception is caught below, so a bad file stops the whole batch;
                            // later files are skipped and this file's scaled data is not written.
                            throw new Exception("Неверный формат LAS. Не найдена запись STEP");
                        }

                        //если старт определен, то вычисление нового Старта
                        if (STRT != null)
                        {
                            STRT *= k;
                        }
                        else
                        {
                            throw new Exception("Неверный формат LAS. Не найдена запись STRT");
                        }

                        //если конец определен, то вычисление нового конца
                        if (STOP != null)
                        {
                            STOP *= k;
                        }
                        else
                        {
                            throw new Exception("Неверный формат LAS. Не найдена запись STOP");
                        }
                        //установка новых записей
                        reader.LasParams.WellInfo.ChangeVal("STEP", STEP.Value.ToString("0.00", CultureInfo.InvariantCulture));
                        // Invariant culture keeps a dot as the decimal separator in any locale,
                        // and "0.00" gives two decimals, so 1 is written as 1.00.
                        reader.LasParams.WellInfo.ChangeVal("STRT", STRT.Value.ToString("0.00", CultureInfo.InvariantCulture));
                        reader.LasParams.WellInfo.ChangeVal("STOP", STOP.Value.ToString("0.00", CultureInfo.InvariantCulture));

                        // The output name takes k cast to int, so well.las with k=10 is written as
                        // well_x10.las.
                        if (Progress.Canceling == true)
                        {
                            return;
                        }
                        //запись файла
                        reader.WriteLAS(Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file)) + "_x" + ((int)k).ToString() + ".las", Progress.GetProgressReporter());
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure from loading, parsing or writing is shown to the user, and the
                // method returns normally.
                await GlobalUI.UI.ShowErrorMessageBoxAsync("Не удалось выполнить преобразование.\r\n" + ex.Message, "ChangeLASStep");
            }
            finally
            {

                if (pr == true)
                    Progress.Close();
            }
        }

        /// <summary>
        /// Конвертирование las в Excel
        /// </summary>
        /// <param name="las">Данные LAS</param>
        /// <param name="fileName">Имя выходного файла</param>
        public static void ToExcel_EPP(this LASReader las, string fileName)
        {
            // Shown before the try, so if Show itself fails no close is attempted.
            bool pr = Progress.Show("Создание таблицы", false, false);
            try
            {
                ExcelProvider ep = ExcelProvider.CreateProvider();
                ep.Create();
                int row = 1;

                // Well-info entries fill rows 1 to Count in columns A–C, and one blank row
                // follows, so 10 entries put the curve names on row 12 and the data from row 13;
                // without the block the names are on row 1.
                if (las.ShowInfoTableInExcel == true)
                {
                    for (int i = 0; i < las.LasParams.WellInfo.Count; i++)
                    {
                        ep["A" + (i + 1).ToString()] = las.LasParams.WellInfo[i].MNEM + "." + las.LasParams.WellInfo[i].UNITS;
                        ep["B" + (i + 1).ToString()] = " " + las.LasParams.WellInfo[i].DATA;
                        ep["C" + (i + 1).ToString()] = las.LasParams.WellInfo[i].DESCRIPTION;
                        row++;
                    }
                    row++;
                }

                    for (int i = 0; i < las.LasParams.CurvesInfo.Count; i++)
                    {
                        var c = las.LasParams.CurvesInfo[i];
                        string text = c.MNEM;
                        // Units are appended only when not blank, so a curve gives "DEPT.M" or
                        // plain "GR".
                        if (c.UNITS.Trim().Length > 0)
                        {
                            text += "." + c.UNITS;
                        }
                        // Curve i uses the same column index as data value j below, so names line
                        // up with their columns.
                        ep[i, row] = text;
                    }
                    row++;
                    for (int i = 0; i < las.DataArray.Count; i++)
                    {
                        var arr = las.DataArray[i];
                        for (int j = 0; j < arr.Length; j++)
                        {
                            // Data row i goes to row+i; values are written as text using the
                            // current culture's number format.
                            ep[j, row + i] = arr[j].ToString();
                        }
                    }
                // The file is saved only after every cell is filled, so an exception earlier
                // leaves nothing saved.
                ep.Save(fileName);
            }
            finally
            {
                if (pr == true)
                    Progress.Close();
            }
        }
    }
}
