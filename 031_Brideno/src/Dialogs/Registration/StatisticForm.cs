/*
 * Shows per-curve statistics over a depth interval for the tablet and session handed to a
 * StatisticWindowHelper. The interval comes from the two numeric boxes, which cursor events from
 * the host fill in turn: one event sets From, the next sets To and recalculates. Box values are
 * multiplied by 100 and truncated before every call into the helper. The list then feeds copying,
 * Excel export, spectrum saving and a maximum search whose depth can be sent back to the host
 * through SetCursor. Bold fonts mark freshly set bounds, and a timer restores the regular font.
 */
using Brideno.Office;
using Brideno.Registration;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Окно, отображающее статистику по данным
    /// </summary>
    public partial class StatisticForm : Form
    {
        /// <summary>
        /// Статистический помощник
        /// </summary>
        private StatisticWindowHelper Helper = new StatisticWindowHelper();
        /// <summary>
        /// Создать экзмепляр
        /// </summary>
        /// <param name="plt"></param>
        /// <param name="session"></param>
        public StatisticForm(Planshet plt, RecSession session)
        {
            InitializeComponent();
            // Установка ширины столбцов
            UIUtils.ApplyScaleToColumns(listView);
            Helper.Planshet = plt;
            Helper.RecSession = session;
            // The regular font is taken from a designer label so the timer can restore it; the
            // bold font keeps its family and size.
            RegularFont = From_label.Font;
            BoldFont = new Font(RegularFont.FontFamily, RegularFont.Size, FontStyle.Bold);
        }

        /// <summary>
        /// Restores the regular fonts and stops itself, so each Start from OnCursor ends in one
        /// revert.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            To_label.Font = From_label.Font = RegularFont;
            From_numericUpDown.Font = To_numericUpDown.Font = RegularFont;
            timer.Stop();
        }
        /// <summary>
        /// Изменение положения курсора
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnCursor(object sender, SetCursorEventArgs e)
        {
            // The host may keep sending cursor events after the form is closed, and touching
            // disposed controls would throw.
            if (IsDisposed)
                return;
            timer.Start();
            // A two-state cycle; any other Situation value leaves the boxes unchanged, though the
            // timer and window activation still run. Setting Value outside the designer range of
            // ±100000 makes NumericUpDown throw.
            switch (Helper.Situation)
            {
                case StatisticWindowHelper.CursoSituation.ReadyFoFirstDepth:
                    // Получили начало отрезка
                    From_numericUpDown.Value = e.DepthM;

                    From_numericUpDown.Font=From_label.Font = BoldFont;
                    Helper.Situation = StatisticWindowHelper.CursoSituation.ReadyFoLastDepth;
                    break;
                case StatisticWindowHelper.CursoSituation.ReadyFoLastDepth:
                    // Получили конец отрезка
                    To_numericUpDown.Value = e.DepthM;
                    To_numericUpDown.Font = To_label.Font = BoldFont;
                    // The second depth completes the interval, so the statistics are computed at
                    // once.
                    FillValues();
                    Helper.Situation = StatisticWindowHelper.CursoSituation.ReadyFoFirstDepth;
                    break;
            }

            // Можно акивировать информационное окно
            UIUtils.ActivateWindow(this);
        }
        /// <summary>
        /// Заполнить список расчитаными значениями
        /// </summary>
        private void FillValues()
        {
            bool have;
            have = Progress.Show("Обработка", false, false);
            try
            {
                // The list is rebuilt and its selection lost, so the search group stays disabled
                // until listView_SelectedIndexChanged sees a new selection.
                FindMax_groupBox.Enabled=false;
                // For example 1234.567 gives 123456.7, truncated to 123456.
                long from = (long)(From_numericUpDown.Value * 100);
                long to = (long)(To_numericUpDown.Value * 100);
                var data = Helper.Calc(from, to);

                // Очистка списка
                listView.SuspendLayout();
                listView.Items.Clear();
                // One row per curve: name with the unit appended only when non-blank, then
                // average, maximum, minimum, range as maximum minus minimum, and sum.
                foreach (LineCurve lc in data.Keys)
                {
                    string name = lc.Name;
                    if (lc.Unit.Trim().Length > 0)
                        name += ", " + lc.Unit;
                    ListViewItem lvi = new ListViewItem(name) { Tag = lc };
                    Stat stat = data[lc];
                    lvi.SubItems.Add(stat.Avg.ToString("0.000"));
                    lvi.SubItems.Add(stat.Max.ToString("0.000"));
                    lvi.SubItems.Add(stat.Min.ToString("0.000"));
                    lvi.SubItems.Add((stat.Max - stat.Min).ToString("0.000"));
                    lvi.SubItems.Add(stat.Sum.ToString("0.000"));
                    listView.Items.Add(lvi);
                }
            }
            finally
            {
                // Progress is closed only when Show reported that it opened it.
                if (have)
                    Progress.Close();
                listView.ResumeLayout();
            }
        }

        /// <summary>
        /// Нажатие на кнопку расчитать
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Calc_button_Click(object sender, EventArgs e)
        {
            FillValues();
        }

        /// <summary>
        /// Нажатие на пункт копировать в буфер среднее
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void копироватьВБуферСреднееToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Sub-item 1 is the average column filled in FillValues.
            if (listView.SelectedItems.Count == 1)
                Clipboard.SetText(listView.SelectedItems[0].SubItems[1].Text);
        }
        /// <summary>
        /// Нажатие на кнопку сохранить спектр
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveSpec_button_Click(object sender, EventArgs e)
        {
            // Uses the same hundredths conversion as FillValues, so the spectrum covers the
            // interval shown in the list.
            long from = (long)(From_numericUpDown.Value * 100);
            long to = (long)(To_numericUpDown.Value * 100);
            Helper.SaveSpec(from, to);
        }
        /// <summary>
        /// сохранить результаты в Excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void сохранитьРезультатыВExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog d = new SaveFileDialog();
            d.Filter = "Excel files (*.xlsx)|*.xlsx";
            if (d.ShowDialog() != DialogResult.OK)
                return;
            ExcelProvider ep = ExcelProvider.CreateProvider();
            bool have = Progress.Show("Сохранение", false, false);
            try
            {
                ep.Create();

                // The first index advances per header, matching the sub-item index used for the
                // data below, so each value lines up under its header; data begins at second index
                // 3, leaving a gap after the headers at 1.
                int row = 0;
                foreach (object column in listView.Columns)
                {
                    ColumnHeader ch = column as ColumnHeader;
                    if (ch != null)
                    {
                        ep[row++, 1] = ch.Text;
                    }
                }
                row = 3;
                foreach (object item0 in listView.Items)
                {
                    ListViewItem lwi = item0 as ListViewItem;
                    if (lwi != null)
                    {
                        for (int item = 0; item < lwi.SubItems.Count; item++)
                            ep[item, row] = lwi.SubItems[item].Text;
                        row++;
                    }
                }
                ep.Save(d.FileName);

                // Opens the saved workbook by starting a process on its file name.
                Process p = new Process() { StartInfo = { FileName = d.FileName } };
                p.Start();
            }
            finally
            {
                // The provider is closed even when creating or saving throws.
                ep.Close();
                if (have)
                    Progress.Close();
            }
        }
        /// <summary>
        /// Открытие контекстного меню
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Follows the same single-selection rule as the copy handler.
            копироватьВБуферСреднееToolStripMenuItem.Enabled = 
                listView.SelectedItems.Count == 1;
        }
        /// <summary>
        /// Поиск максимальной величины
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FindMax_button_Click(object sender, EventArgs e)
        {
            long from = (long)(From_numericUpDown.Value * 100);
            long to = (long)(To_numericUpDown.Value * 100);
            // The search width is scaled by 100 like the bounds; for example 0.25 becomes 25.
            long widthFind = (int)(SearchWidth_numericUpDown.Value * 100);

            // Only selected rows with a LineCurve tag are searched; every row made by FillValues
            // has one.
            var kriv = from ListViewItem lwi in listView.SelectedItems
                       let lc = lwi.Tag as LineCurve
                       where lc != null
                       select lc;


            long foundDepth=0;
            // The helper returns the message text and reports the depth through the out parameter;
            // the message is shown whatever the selection.
            MessageBox.Show( Helper.FindMax(from, to, widthFind, kriv.ToList(), out foundDepth), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            // The cursor is moved only for a single curve, passing the helper's depth narrowed to
            // int.
            if (listView.SelectedItems.Count == 1)
                SetCursor?.Invoke(this, new SetCursorEventArgs((int)foundDepth));


        }
        /// <summary>
        /// Запрос на движение курсора
        /// </summary>
        public event EventHandler<SetCursorEventArgs> SetCursor;
        /// <summary>
        /// Смена выбраных значений
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The maximum search needs at least one selected curve.
            FindMax_groupBox.Enabled=listView.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Set once in the constructor and shared by OnCursor and timer_Tick.
        /// </summary>
        Font BoldFont, RegularFont;
    }
}
