/*
 * Builds depth-indexed LAS files from time-indexed ones. Each listed file is paired with each time
 * interval chosen in the depth-time selector, and a new LAS file is written for every pair. For
 * each data row, the time is read from the curve whose position is set in the numeric box,
 * combined with the well's DATE, and turned into a depth. That depth comes from linear
 * interpolation between the selector's time-to-depth points. It is then rounded to the chosen step
 * in centimetres, and gaps are filled with the last row seen. List items keep full paths in their
 * Tag, and LASFies reads them back for processing.
 */
using Brideno.Controls;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    public partial class LasDepthExtract : Form
    {
        public LasDepthExtract()
        {
            InitializeComponent();
            UIUtils.ApplyScaleToColumns(Files_listView);
            // Selecting the first entry puts "1" in the drop-down list, so Extract always finds
            // one of the listed step values in its text.
            Step_comboBox.SelectedIndex = 0;
        }
        private void OpenLAS_button_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "LAS files (*.las)|*.las";
            openFileDialog.Title = "Укажите путь к LAS файлам";
            openFileDialog.Multiselect = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                AddFiles(openFileDialog.FileNames);
            }
            // This runs even when the dialog is cancelled, so the button always matches whether
            // the list still holds any path.
            MakeFiles_button.Enabled = LASFies.Length > 0;
        }

        private void AddFiles(string[] files)
        {
            bool showProgressBar = false;
            try
            {
                // The progress window is shown only for three or more files; cancelling it stops
                // adding, and files added so far stay in the list.
                if (files.Length > 2)
                    showProgressBar = Brideno.Progress.Show("Открытие файлов", false, false);

                int fCount = 0;
                foreach (string file in files)
                {
                    Brideno.Progress.SetValue(fCount++, files.Length);
                    Brideno.Progress.SetInfoText("Открытие\r\n'" + Path.GetFileName(file) + "'");
                    if (showProgressBar)
                    {
                        if (Brideno.Progress.Canceling)
                            return;
                    }
                    Files_listView.Items.Add(GetLWI(file));
                }
            }
            finally
            {
                if (showProgressBar)
                    Brideno.Progress.Close();
            }
        }

        /// <summary>
        /// The size is shown in KB below 1024 KB and in MB above that. For example, 1,572,864 bytes
        /// is 1536 KB, which displays as "1.50 МБ".
        /// </summary>
        private ListViewItem GetLWI(string file)
        {
            FileInfo info = new FileInfo(file);
            ListViewItem item = new ListViewItem(Path.GetFileName(file));
            decimal fSize = info.Length / 1024M;
            string stbSize = fSize < 1024 ? fSize.ToString("0.00") + " КБ" : (fSize / 1024M).ToString("0.00") + " МБ";
            item.SubItems.Add(stbSize);
            item.Tag = file;
            return item;
        }
        /// <summary>
        /// Items whose Tag is not a string are skipped, so only paths set by GetLWI are returned.
        /// </summary>
        private string[] LASFies
        {
            get
            {
                return (from i in Files_listView.Items.Cast<ListViewItem>()
                        where i.Tag as string != null
                        select i.Tag as string).ToArray();
            }
        }

        /// <summary>
        /// The button is disabled while work runs and re-enabled in finally, including after the
        /// two warning returns. Each source file is loaded once and reused for all intervals.
        /// Outputs go next to the source as name[DepthDiap] [Direction].las.
        /// </summary>
        private void MakeFiles_button_Click(object sender, EventArgs e)
        {
            bool showProgressBar = false;
            try
            {
                MakeFiles_button.Enabled = false;
                if (!DepthTimeSelector.FileOpened)
                {
                    MessageBox.Show("Файл глубин не выбран", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (DepthTimeSelector.FileOpened && !DepthTimeSelector.IntervalsSelected)
                {
                    MessageBox.Show("Выберите интервалы времени", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                showProgressBar = Brideno.Progress.Show("Обработка файлов", false, false);
                foreach (string file in LASFies)
                {
                    LASReader las = new Brideno.LASReader();
                    las.Load(file, false);
                    foreach (LasDepthTimeInterval interval in DepthTimeSelector.TimeIntervals)
                    {
                        string baseName = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file));
                        string resLas = baseName + "[" + interval.DepthDiap + "] [" + interval.Direction + "].las";
                        Extract(las, resLas, interval, DepthTimeSelector.Times);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Не удалось преобразовать файлы:\r\n" + ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (showProgressBar)
                    Brideno.Progress.Close();
                MakeFiles_button.Enabled = true;
            }
        }
        private void Extract(Brideno.LASReader las, string file, LasDepthTimeInterval timeInterval, Dictionary<double, double> times)
        {
            #region Опорные точки
            double[] keys = null;
            double[] values = null;
            // The reference points are the selector's times that fall within the interval, with
            // their depths in the same order. The segment search below treats the keys as
            // ascending.
            keys = (from t in times.Keys where t >= timeInterval.BeginTime && t <= timeInterval.EndTime select t).ToArray();
            values = new double[keys.Length];
            for (int i = 0; i < keys.Length; i++)
                values[i] = times[keys[i]];
            #endregion
            #region Определяем шаг по глубине
            // The numeric box value is used directly as the column index into each data row.
            int timeIndex = (int)TimeCrvIndex_numericUpDown.Value;
            Dictionary<int, float[]> dataValues = new Dictionary<int, float[]>();
            int step = 1;
            int.TryParse(Step_comboBox.Text, out step);
            #endregion
            #region Начало записи
            DateTime date = DateTime.Now;
            LasInfo sinfo = las.LasParams.WellInfo.GetItem("DATE") as LasInfo;
            if (sinfo != null)
            {
                // DATE is read as day/month/year. If it is absent or unparsable, today's date is
                // passed to FloatTimeToDateTime instead. An impossible date such as 31/02 is
                // treated as unparsable.
                string[] ds = sinfo.DATA.Trim().Split('/');
                int day = 0;
                int mon = 0;
                int year = 0;
                if ((ds.Length == 3) && int.TryParse(ds[0], out day) && int.TryParse(ds[1], out mon) && int.TryParse(ds[2], out year)
                    && year >= 1 && year <= 9999 && mon >= 1 && mon <= 12 && day >= 1 && day <= DateTime.DaysInMonth(year, mon))
                    date = new DateTime(year, mon, day);
            }
            foreach (float[] daRow in las.DataArray)
            {
                // Rows whose time value cannot be converted, or that fall outside the interval's
                // Begin_Time..End_Time, add nothing.
                DateTime? time = Brideno.LASReader.FloatTimeToDateTime(daRow[timeIndex], date);
                if (time.HasValue == false)
                    continue;
                if ((timeInterval != null) && ((time.Value < timeInterval.Begin_Time) || (time.Value > timeInterval.End_Time)))
                    continue;

                double val = time.Value.ToOADate();
                // The default is the last segment, so times past the last key are extrapolated
                // from it. Otherwise the first key greater than val ends the segment. Example:
                // keys 10,20,30 with depths 100,150,170 and val 25 give segment 1 and dt = 150 +
                // 5*20/10 = 160. With one key, dt is that key's depth. With no keys, values[0]
                // throws and the caller's catch reports it.
                int itemsIdx = Math.Max(0, keys.Length - 2);
                for (int ik = 1; ik < keys.Length; ik++)
                {
                    if (keys[ik] > val)
                    {
                        itemsIdx = ik - 1;
                        break;
                    }
                }
                double dt = values[itemsIdx];
                if (itemsIdx < keys.Length - 1)
                {
                    int ii = itemsIdx + 1;
                    double t1 = keys[itemsIdx];
                    double t2 = keys[ii];
                    double d1 = values[itemsIdx];
                    double d2 = values[ii];
                    dt = d1 + ((val - t1) * (d2 - d1) / (t2 - t1));
                }

                // Depth in metres is converted to whole centimetres before step rounding, so
                // 160.037 m becomes 16004. For each depth the first row is kept and later rows
                // mapping to the same depth are dropped.
                int depth = (int)RecSession.RoundToStep((int)Math.Round(dt * 100), step);
                if (!dataValues.ContainsKey(depth))
                    dataValues.Add(depth, daRow);
            }
            #endregion
            #region Перераспределяем
            // If no row fell inside the interval, nothing is written for it.
            if (dataValues.Count == 0)
                return;
            // The output runs from the lowest to the highest depth in step increments. A depth
            // with no row of its own repeats the last row seen, and positions before any row has
            // been seen are skipped.
            int s = (int)RecSession.RoundToStep(dataValues.Keys.Min(), step);
            int e = (int)RecSession.RoundToStep(dataValues.Keys.Max(), step);
            List<float[]> vals = new List<float[]>();
            float[] prevVal = null;
            for (int i = s; i <= e; i += step)
            {
                if (dataValues.ContainsKey(i))
                    prevVal = dataValues[i];
                if (prevVal != null)
                {
                    // Column 0 holds the depth in metres and the source columns are shifted right
                    // by one; i = 16004 gives 160.04.
                    float[] newval = new float[prevVal.Length + 1];
                    prevVal.CopyTo(newval, 1);
                    newval[0] = (float)((decimal)i / 100);
                    vals.Add(newval);
                }
            }
            #endregion
            #region Записываем результат
            // The parameters are cloned so the source reader is not altered. DEPT is inserted
            // first to match the new column 0, and STRT, STOP and STEP are converted from
            // centimetres to metres, so a step of 5 becomes 0.05.
            Brideno.LASReader lasOut = new LASReader() { DataArray = vals, LasParams = las.LasParams.CloneXml() as LasParams };
            lasOut.LasParams.CurvesInfo.Insert(0, new LasInfo("DEPT", "M", "", ""));
            lasOut.LasParams.WellInfo.ChangeVal("STRT", ((decimal)s / 100).ToString(), "M", "START DEPTH");
            lasOut.LasParams.WellInfo.ChangeVal("STOP", ((decimal)e / 100).ToString(), "M", "END DEPTH");
            lasOut.LasParams.WellInfo.ChangeVal("STEP", ((decimal)step / 100).ToString(), "M", "STEP");
            lasOut.WriteLAS(file, Progress.GetProgressReporter());
            #endregion
        }
        /// <summary>
        /// With the list empty there is nothing to convert, so the button is disabled as well.
        /// </summary>
        private void очиститьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Files_listView.Items.Clear();
            MakeFiles_button.Enabled = false;
        }

        /// <summary>
        /// MultiSelect is off, so at most one item is selected and removed. The convert button's
        /// state is not changed here.
        /// </summary>
        private void убратьИзСпискаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Files_listView.SelectedItems.Count > 0)
            {
                ListViewItem item = Files_listView.SelectedItems[0];
                Files_listView.Items.Remove(item);
            }
        }
    }
}
