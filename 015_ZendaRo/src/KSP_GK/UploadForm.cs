/*
 * Shows averaged high-voltage and threshold scan curves in two graphs and exports a chosen slice
 * of them to an Excel worksheet through EPPlus, along with operator, date, source energy and tool
 * number. The caller fills the public avg_* arrays and Plugin before the form becomes visible. On
 * visibility change, LoadSettings restores the controls and calls the sum handlers, which average
 * the raw arrays into the tmp_* bin buffers. The start and count handlers then cut the *_interval
 * slices from those buffers and hand them to the SpecData curves the graphs read. Export writes
 * the slices to a new workbook or to a copy of a template sheet, at the cells picked in the combo
 * boxes, and control state is kept in Properties.Settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OfficeOpenXml;
using OfficeOpenXml.Drawing.Chart;
using OfficeOpenXml.Style;
using Spectr.CO73.Model;
using Spectr.Graphs;
using Spectr.Model;
namespace ZendaRo.KSP_GK
{
    /// <summary>
    /// Класс для создания окна выгрузки
    /// </summary>
    public partial class UploadForm : Form
    {
        /// <summary>
        /// Raw input arrays, assigned by the caller before the form is shown. The binning loops
        /// read indexes up to CurChannelCount*SumCount-1, which is 127 at sum 1, so each array
        /// needs at least 128 elements.
        /// </summary>
        public double[] avg_hv;
        public double[] avg_porog_int;
        public double[] avg_porog_diff;

        /// <summary>
        /// Binned copies of the inputs, rebuilt on every sum change, each holding CurChannelCount
        /// entries. The _x arrays hold the mean raw channel index of each bin, not a bin number.
        /// </summary>
        private double[] tmp_avg_hv;
        private double[] tmp_avg_hv_x;
        private double[] tmp_avg_porog_int;
        private double[] tmp_avg_porog_diff;
        private double[] tmp_avg_porog_x;

        /// <summary>
        /// Curve objects registered under fixed names in the constructor. The graphs reach them
        /// through those names, so assigning their Data and Scale0 is what changes the plots.
        /// </summary>
        private SpecData hv_counts = new SpecData();
        private SpecData porog_int = new SpecData();
        private SpecData porog_diff = new SpecData();

        /// <summary>
        /// Slices of the bin buffers starting at the start control's value and holding count
        /// entries. These slices are both what the graphs display and what the export writes.
        /// </summary>
        private double[] avg_hv_interval;
        private double[] avg_hv_interval_x;
        private double[] avg_porog_int_interval;
        private double[] avg_porog_diff_interval;
        private double[] avg_porog_interval_x;

        /// <summary>
        /// Number of bins after summing, equal to 128 divided by the sum count with integer
        /// division. A sum of 3 gives 42 bins and leaves raw channels 126 and 127 out.
        /// </summary>
        private int HV_CurChannelCount = 128;
        private int HV_SumCount = 1;

        private int Porog_CurChannelCount = 128;
        private int Porog_SumCount = 1;
        /// <summary>
        /// Supplies the operator, date, source energy and tool number values. It must be assigned
        /// before an export with any of those check boxes on.
        /// </summary>
        public ZendaRo.KSP_GK.Plugin Plugin;
        public UploadForm()
        {
            // The curves are registered before SetCurves so that the names passed to the graphs
            // already resolve. The designer filled the row combos with letters, so they are
            // cleared and refilled with numbers.
            InitializeComponent();
            Data.SetData("Cчет(Excell)", new SpecData[] { hv_counts });
            Data.SetData("Интегральный счет(Excell)", new SpecData[] { porog_int });
            Data.SetData("Дифференциальный спектр(Excell)", new SpecData[] { porog_diff });

            this.HiVoltageGraph.SetCurves(new string[] { "Cчет(Excell)" });
            this.PorogGraph.SetCurves(new string[] { "Интегральный счет(Excell)", "Дифференциальный спектр(Excell)" });
            VoltageRowCOMB.Items.Clear();
            CountsRowCOMB.Items.Clear();
            PorogRowCOMB.Items.Clear();
            PorogIntRowCOMB.Items.Clear();
            PorogDiffRowCOMB.Items.Clear();
            OperatorRow.Items.Clear();
            ToolRow.Items.Clear();
            SourceRow.Items.Clear();
            DateRow.Items.Clear();

            // The loop fills each row combo with "1" to "99", so row index i means worksheet row
            // i+1 and valid indexes run from 0 to 98.
            for (int i = 1; i < 100; i++)
            {
                this.VoltageRowCOMB.Items.Add(i.ToString());
                this.CountsRowCOMB.Items.Add(i.ToString());
                this.PorogRowCOMB.Items.Add(i.ToString());
                this.PorogIntRowCOMB.Items.Add(i.ToString());
                this.PorogDiffRowCOMB.Items.Add(i.ToString());
                this.OperatorRow.Items.Add(i.ToString());
                this.ToolRow.Items.Add(i.ToString());
                this.SourceRow.Items.Add(i.ToString());
                this.DateRow.Items.Add(i.ToString());
            }
        }



        /// <summary>
        /// Restores every control from Properties.Settings and, through the handlers it calls,
        /// builds the bin buffers, the slices and the curves. It runs on each VisibleChanged event,
        /// so both showing and hiding the form reload the settings.
        /// </summary>
        private void LoadSettings()
        {
            this.CheckPatternCB.Checked = Properties.Settings.Default.UsePattern;
            this.PatternTB.Text = Properties.Settings.Default.XlsxPattern;

            // Sheet names are read only when a template is enabled and its file exists. Otherwise
            // PatternPage keeps the designer's A–Z items.
            if (this.CheckPatternCB.Checked && File.Exists(this.PatternTB.Text))
            {
                FillPages();
            }

            // Math.Min clamps the stored page index to the current list. With an empty list the
            // result is -1, which clears the selection instead of throwing.
            this.PatternPage.SelectedIndex = Math.Min(Properties.Settings.Default.PageIndex, this.PatternPage.Items.Count - 1);
            this.HV_SumNI.Value = Properties.Settings.Default.HvSumCh;
            // NumericUpDown raises ValueChanged only when the value actually changes. The handler
            // is therefore called directly, so the buffers are built and start/count are reset
            // even when the stored sum equals the current one. Sum must come before start and
            // count because this handler rewrites their ranges and values.
            this.HV_SumNI_ValueChanged(this, EventArgs.Empty);
            this.Porog_SumNI.Value = Properties.Settings.Default.PoSumCh;
            this.Porog_SumNI_ValueChanged(this, EventArgs.Empty);
            // Count is restored while start is still 0, so the count handler cannot trim it. Start
            // is set afterwards, and its handler shortens count only if start+count then overruns
            // the bins. A stored value outside the ranges the sum handler just set makes
            // NumericUpDown throw.
            this.HV_CountNI.Value = Properties.Settings.Default.HvCountCh;
            this.HV_StartNI.Value = Properties.Settings.Default.HvStartCh;
            // The ratio scales only the exported voltage values; the graph keeps channel
            // positions.
            this.HV_RatioNI.Value = Properties.Settings.Default.HvRatioV;
            this.Porog_CountNI.Value = Properties.Settings.Default.PoCountCh;
            this.Porog_StartNI.Value = Properties.Settings.Default.PoStartCh;
            this.VoltageOutCB.Checked = Properties.Settings.Default.Vsel;
            // Row/column orientation is restored by calling the click handlers, which check one
            // box of the pair and uncheck its partner.
            if (Properties.Settings.Default.Vrow)
            {
                VoltageByRowCB_Click(this, EventArgs.Empty);
            }
            else
            {
                VoltageByColCB_Click(this, EventArgs.Empty);
            }
            CountsOutCB.Checked = Properties.Settings.Default.Csel;
            if (Properties.Settings.Default.Crow)
            {
                CountsByRowCB_Click(this, EventArgs.Empty);
            }
            else
            {
                CountsByColCB_Click(this, EventArgs.Empty);
            }
            PorogCB.Checked = Properties.Settings.Default.Psel;
            if (Properties.Settings.Default.Prow)
            {
                PorogByRowCB_Click(this, EventArgs.Empty);
            }
            else
            {
                PorogByColCB_Click(this, EventArgs.Empty);
            }
            PorogIntCB.Checked = Properties.Settings.Default.PIsel;
            if (Properties.Settings.Default.PIrow)
            {
                PorogIntByRowCB_Click(this, EventArgs.Empty);
            }
            else
            {
                PorogIntByColCB_Click(this, EventArgs.Empty);
            }

            PorogDiffCB.Checked = Properties.Settings.Default.PDsel;
            if (Properties.Settings.Default.PDrow)
            {
                PorogDiffByRowCB_Click(this, EventArgs.Empty);
            }
            else
            {
                PorogDiffByColCB_Click(this, EventArgs.Empty);
            }
            // Settings named *RowIdx hold column combo indexes and *ColIdx hold row combo indexes.
            // SaveSettings uses the same crossing, so the values round-trip unchanged.
            VoltageColCOMB.SelectedIndex = Properties.Settings.Default.VRowIdx;
            CountsColCOMB.SelectedIndex = Properties.Settings.Default.CRowIdx;
            PorogColCOMB.SelectedIndex = Properties.Settings.Default.PRowIdx;
            PorogIntColCOMB.SelectedIndex = Properties.Settings.Default.PIRowIdx;
            PorogDiffColCOMB.SelectedIndex = Properties.Settings.Default.PDRowIdx;

            // Setting SelectedIndex to a different value raises SelectedValueChanged, which
            // refreshes the matching address label.
            VoltageRowCOMB.SelectedIndex = Properties.Settings.Default.VColIdx;
            CountsRowCOMB.SelectedIndex = Properties.Settings.Default.CColIdx;
            PorogRowCOMB.SelectedIndex = Properties.Settings.Default.PColIdx;
            PorogIntRowCOMB.SelectedIndex = Properties.Settings.Default.PIColIdx;
            PorogDiffRowCOMB.SelectedIndex = Properties.Settings.Default.PDColIdx;
            OperatorRow.SelectedIndex = Properties.Settings.Default.OperatorRowIdx;
            OperatorCol.SelectedIndex = Properties.Settings.Default.OperatorColIdx;
            DateRow.SelectedIndex = Properties.Settings.Default.DateRowIdx;
            DateCol.SelectedIndex = Properties.Settings.Default.DateColIdx;
            SourceRow.SelectedIndex = Properties.Settings.Default.SourceRowIdx;
            SourceCol.SelectedIndex = Properties.Settings.Default.SourceColIdx;
            ToolRow.SelectedIndex = Properties.Settings.Default.ToolRowIdx;
            ToolCol.SelectedIndex = Properties.Settings.Default.ToolColIdx;
            OperatorOutCB.Checked = Properties.Settings.Default.OperatorOut;
            ToolOutCB.Checked = Properties.Settings.Default.ToolOut;
            DateOutCB.Checked = Properties.Settings.Default.DateOut;
            SourceOutCB.Checked = Properties.Settings.Default.SourceOut;
        }

        /// <summary>
        /// Copies the state of every control back into Properties.Settings. The int casts apply to
        /// controls without decimal places, while the ratio is stored as decimal.
        /// </summary>
        private void SaveSettings()
        {
            Properties.Settings.Default.XlsxPattern = this.PatternTB.Text;
            Properties.Settings.Default.HvCountCh = (int)this.HV_CountNI.Value;
            Properties.Settings.Default.HvStartCh = (int)this.HV_StartNI.Value;
            Properties.Settings.Default.HvSumCh = (int)this.HV_SumNI.Value;
            Properties.Settings.Default.HvRatioV = this.HV_RatioNI.Value;
            Properties.Settings.Default.PoCountCh = (int)this.Porog_CountNI.Value;
            Properties.Settings.Default.PoStartCh = (int)this.Porog_StartNI.Value;
            Properties.Settings.Default.PoSumCh = (int)this.Porog_SumNI.Value;

            Properties.Settings.Default.UsePattern = CheckPatternCB.Checked;
            Properties.Settings.Default.PDsel = PorogDiffCB.Checked;
            Properties.Settings.Default.PIsel = PorogIntCB.Checked;
            Properties.Settings.Default.Psel = PorogCB.Checked;
            Properties.Settings.Default.Csel = CountsOutCB.Checked;
            Properties.Settings.Default.Vsel = VoltageOutCB.Checked;
            Properties.Settings.Default.Vrow = VoltageByRowCB.Checked;
            Properties.Settings.Default.Crow = CountsByRowCB.Checked;
            Properties.Settings.Default.Prow = PorogByRowCB.Checked;
            Properties.Settings.Default.PIrow = PorogIntByRowCB.Checked;
            Properties.Settings.Default.PDrow = PorogDiffByRowCB.Checked;
            Properties.Settings.Default.VRowIdx = VoltageColCOMB.SelectedIndex;
            Properties.Settings.Default.CRowIdx = CountsColCOMB.SelectedIndex;
            Properties.Settings.Default.PRowIdx = PorogColCOMB.SelectedIndex;
            Properties.Settings.Default.PIRowIdx = PorogIntColCOMB.SelectedIndex;
            Properties.Settings.Default.PDRowIdx = PorogDiffColCOMB.SelectedIndex;
            Properties.Settings.Default.VColIdx = VoltageRowCOMB.SelectedIndex;
            Properties.Settings.Default.CColIdx = CountsRowCOMB.SelectedIndex;
            Properties.Settings.Default.PColIdx = PorogRowCOMB.SelectedIndex;
            Properties.Settings.Default.PIColIdx = PorogIntRowCOMB.SelectedIndex;
            Properties.Settings.Default.PDColIdx = PorogDiffRowCOMB.SelectedIndex;
            Properties.Settings.Default.PageIndex = this.PatternPage.SelectedIndex;
            Properties.Settings.Default.OperatorRowIdx = OperatorRow.SelectedIndex;
            Properties.Settings.Default.OperatorColIdx = OperatorCol.SelectedIndex;
            Properties.Settings.Default.DateRowIdx = DateRow.SelectedIndex;
            Properties.Settings.Default.DateColIdx = DateCol.SelectedIndex;
            Properties.Settings.Default.SourceRowIdx = SourceRow.SelectedIndex;
            Properties.Settings.Default.SourceColIdx = SourceCol.SelectedIndex;
            Properties.Settings.Default.ToolRowIdx = ToolRow.SelectedIndex;
            Properties.Settings.Default.ToolColIdx = ToolCol.SelectedIndex;
            Properties.Settings.Default.OperatorOut = OperatorOutCB.Checked;
            Properties.Settings.Default.ToolOut = ToolOutCB.Checked;
            Properties.Settings.Default.DateOut = DateOutCB.Checked;
            Properties.Settings.Default.SourceOut = SourceOutCB.Checked;
            // Save persists the settings; without it the assignments above last only for the
            // running process.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Fires on both show and hide, so the controls are reset from the stored settings each
        /// time.
        /// </summary>
        private void UploadForm_VisibleChanged(object sender, EventArgs e)
        {
            LoadSettings();
        }

        /// <summary>
        /// Copies tmp_avg_hv[start .. start+count-1] and the matching x positions into new arrays.
        /// For example, start 2 and count 5 copies bins 2 to 6 into indexes 0 to 4. This relies on
        /// the start and count handlers keeping start+count within CurChannelCount, the length of
        /// the buffers.
        /// </summary>
        private void HV_RecalcInterval()
        {
            int hv_interval_start = (int)this.HV_StartNI.Value;
            int hv_interval_count = (int)this.HV_CountNI.Value;

            avg_hv_interval = new double[hv_interval_count];
            avg_hv_interval_x = new double[hv_interval_count];
            for (int i = hv_interval_start; i < hv_interval_start + hv_interval_count; i++)
            {
                avg_hv_interval[i - hv_interval_start] = tmp_avg_hv[i];
                avg_hv_interval_x[i - hv_interval_start] = tmp_avg_hv_x[i];
            }
        }
        /// <summary>
        /// Slices the threshold buffers the same way. The integral, differential and x slices share
        /// one start and count, so their indexes stay aligned.
        /// </summary>
        private void Porog_RecalcInterval()
        {
            int porog_interval_start = (int)this.Porog_StartNI.Value;
            int porog_interval_count = (int)this.Porog_CountNI.Value;

            avg_porog_int_interval = new double[porog_interval_count];
            avg_porog_diff_interval = new double[porog_interval_count];
            avg_porog_interval_x = new double[porog_interval_count];
            for (int i = porog_interval_start; i < porog_interval_start + porog_interval_count; i++)
            {
                avg_porog_int_interval[i - porog_interval_start] = tmp_avg_porog_int[i];
                avg_porog_diff_interval[i - porog_interval_start] = tmp_avg_porog_diff[i];
                avg_porog_interval_x[i - porog_interval_start] = tmp_avg_porog_x[i];
            }
        }

        /// <summary>
        /// Points the count curve at the new slice and sets its axis origin to the x position of
        /// the first bin, with a step of 1 per point. The graph then recomputes its axes and is
        /// invalidated so it repaints.
        /// </summary>
        private void HV_redrawGraphs()
        {
            this.hv_counts.Data = avg_hv_interval;
            this.hv_counts.Scale0 = avg_hv_interval_x[0];
            this.hv_counts.ScaleStep = 1;
            HiVoltageGraph.AxisChange();
            HiVoltageGraph.Invalidate();
        }

        /// <summary>
        /// Both threshold curves get the same origin and step, so they line up on the shared axis.
        /// </summary>
        private void Porog_redrawGraphs()
        {
            this.porog_int.Data = avg_porog_int_interval;
            this.porog_diff.Data = avg_porog_diff_interval;
            this.porog_int.Scale0 = avg_porog_interval_x[0];
            this.porog_int.ScaleStep = 1;
            this.porog_diff.Scale0 = avg_porog_interval_x[0];
            this.porog_diff.ScaleStep = 1;
            PorogGraph.AxisChange();
            PorogGraph.Invalidate();
        }

        /// <summary>
        /// Keeps start+count within CurChannelCount. Count shrinks to the bins left after start,
        /// but not below the count control's minimum, and start is pulled back to make room. With
        /// 128 bins and count 20, start 120 gives count max(8,5)=8 and start stays 120, while start
        /// 125 gives count 5 and start 123. Setting the values here raises the start and count
        /// handlers again before this one finishes.
        /// </summary>
        private void HV_StartNI_ValueChanged(object sender, EventArgs e)
        {
            int hv_interval_start = (int)this.HV_StartNI.Value;
            int hv_interval_count = (int)this.HV_CountNI.Value;

            if (hv_interval_start + hv_interval_count > this.HV_CurChannelCount)
            {
                hv_interval_count = Math.Max(this.HV_CurChannelCount - hv_interval_start, (int)this.HV_CountNI.Minimum);
                this.HV_StartNI.Value = this.HV_CurChannelCount - hv_interval_count;
                this.HV_CountNI.Value = hv_interval_count;
            }

            HV_RecalcInterval();
            HV_redrawGraphs();
        }

        /// <summary>
        /// Same rule for the threshold interval, using Porog_CurChannelCount and the threshold
        /// count control's minimum.
        /// </summary>
        private void Porog_StartNI_ValueChanged(object sender, EventArgs e)
        {
            int porog_interval_start = (int)this.Porog_StartNI.Value;
            int porog_interval_count = (int)this.Porog_CountNI.Value;

            if (porog_interval_start + porog_interval_count > this.Porog_CurChannelCount)
            {
                porog_interval_count = Math.Max(this.Porog_CurChannelCount - porog_interval_start, (int)this.Porog_CountNI.Minimum);
                this.Porog_StartNI.Value = this.Porog_CurChannelCount - porog_interval_count;
                this.Porog_CountNI.Value = porog_interval_count;
            }

            Porog_RecalcInterval();
            Porog_redrawGraphs();
        }

        /// <summary>
        /// Only count is adjusted, cut to the bins left after start, while start is never moved
        /// here. For example, with 42 bins, start 30 and count 20, count becomes 12.
        /// </summary>
        private void HV_CountNI_ValueChanged(object sender, EventArgs e)
        {
            int hv_interval_start = (int)this.HV_StartNI.Value;
            int hv_interval_count = (int)this.HV_CountNI.Value;

            if (hv_interval_start + hv_interval_count > this.HV_CurChannelCount)
            {
                hv_interval_count = this.HV_CurChannelCount - hv_interval_start;
                this.HV_CountNI.Value = hv_interval_count;
            }

            HV_RecalcInterval();
            HV_redrawGraphs();
        }

        /// <summary>
        /// Same trimming for the threshold count.
        /// </summary>
        private void Porog_CountNI_ValueChanged(object sender, EventArgs e)
        {
            int porog_interval_start = (int)this.Porog_StartNI.Value;
            int porog_interval_count = (int)this.Porog_CountNI.Value;

            if (porog_interval_start + porog_interval_count > this.Porog_CurChannelCount)
            {
                porog_interval_count = this.Porog_CurChannelCount - porog_interval_start;
                this.Porog_CountNI.Value = porog_interval_count;
            }

            Porog_RecalcInterval();
            Porog_redrawGraphs();
        }

        /// <summary>
        /// The order matters. The bin count and buffers are rebuilt first, because lowering the
        /// maximums or setting the values raises the start and count handlers, which slice with the
        /// new CurChannelCount. Start ends at 0 and count at the full bin count, so after a sum
        /// change the whole binned range is shown.
        /// </summary>
        private void HV_SumNI_ValueChanged(object sender, EventArgs e)
        {
            HV_SumCount = (int)HV_SumNI.Value;
            // Integer division: a sum of 5 gives 25 bins, which cover raw channels 0 to 124.
            HV_CurChannelCount = 128 / HV_SumCount;

            HV_RecalcTemporalBuf();  //пересчет буфера с усредненным спектром для текущего суммирования (Sum)

            HV_StartNI.Minimum = 0;
            // Start's maximum keeps at least three bins after the first shown bin.
            HV_StartNI.Maximum = HV_CurChannelCount - 3;
            HV_StartNI.Value = 0;

            HV_CountNI.Minimum = 5;
            HV_CountNI.Maximum = HV_CurChannelCount;
            HV_CountNI.Value = HV_CurChannelCount;

        }

        /// <summary>
        /// Averages each run of HV_SumCount consecutive raw channels into one bin. Bin i covers raw
        /// indexes i*SumCount through i*SumCount+SumCount-1, and its x is the mean of those
        /// indexes. At sum 2, raw counts 10 and 14 at channels 4 and 5 give bin 2 with count 12 and
        /// x 4.5.
        /// </summary>
        private void HV_RecalcTemporalBuf()
        {
            this.tmp_avg_hv_x = new double[HV_CurChannelCount];
            this.tmp_avg_hv = new double[HV_CurChannelCount];

            for (int i = 0; i < HV_CurChannelCount; i++)
            {
                double tmp_avg_hv_x_sum = 0;
                double tmp_avg_hv_sum = 0;

                for (int j = 0; j < HV_SumCount; j++)
                {
                    int k = i * HV_SumCount + j;
                    tmp_avg_hv_sum += avg_hv[k];
                    tmp_avg_hv_x_sum += k;
                }
                tmp_avg_hv[i] = tmp_avg_hv_sum / HV_SumCount;
                tmp_avg_hv_x[i] = tmp_avg_hv_x_sum / HV_SumCount;
            }
        }

        /// <summary>
        /// Mirrors the high-voltage sum handler for the threshold controls and has the same
        /// ordering requirement: buffers first, then ranges and values.
        /// </summary>
        private void Porog_SumNI_ValueChanged(object sender, EventArgs e)
        {
            Porog_SumCount = (int)Porog_SumNI.Value;
            Porog_CurChannelCount = 128 / Porog_SumCount;

            Porog_RecalcTemporalBuf();

            Porog_StartNI.Minimum = 0;
            Porog_StartNI.Maximum = Porog_CurChannelCount - 3;
            Porog_StartNI.Value = 0;

            Porog_CountNI.Minimum = 5;
            Porog_CountNI.Minimum = 5;
            Porog_CountNI.Maximum = Porog_CurChannelCount;
            Porog_CountNI.Value = Porog_CurChannelCount;
        }

        /// <summary>
        /// Bins the threshold arrays the same way as the high-voltage ones, except that
        /// differential values are summed, not divided. Integral values and x positions are
        /// averaged. At sum 2, integral 10 and 20 with differential 3 and 5 at channels 0 and 1
        /// give integral 15, differential 8 and x 0.5.
        /// </summary>
        private void Porog_RecalcTemporalBuf()
        {
            this.tmp_avg_porog_x = new double[Porog_CurChannelCount];
            this.tmp_avg_porog_int = new double[Porog_CurChannelCount];
            this.tmp_avg_porog_diff = new double[Porog_CurChannelCount];

            for (int i = 0; i < Porog_CurChannelCount; i++)
            {
                double tmp_avg_porog_x_sum = 0;
                double tmp_avg_porog_int_sum = 0;
                double tmp_avg_porog_diff_sum = 0;

                for (int j = 0; j < Porog_SumCount; j++)
                {
                    int k = i * Porog_SumCount + j;
                    tmp_avg_porog_int_sum += avg_porog_int[k];
                    tmp_avg_porog_diff_sum += avg_porog_diff[k];
                    tmp_avg_porog_x_sum += k;
                }
                tmp_avg_porog_int[i] = tmp_avg_porog_int_sum / Porog_SumCount;
                tmp_avg_porog_diff[i] = tmp_avg_porog_diff_sum;
                tmp_avg_porog_x[i] = tmp_avg_porog_x_sum / Porog_SumCount;
            }
        }

        /// <summary>
        /// Обработчик события  - нажатия на кнопку выбора файла шаблона
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenPatternBtn_Click(object sender, EventArgs e)
        {
            // Persists the settings object as it currently stands; control values are copied into
            // it only by SaveSettings.
            Properties.Settings.Default.Save();
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = System.Windows.Forms.Application.LocalUserAppDataPath;
            ofd.DefaultExt = "xlsx";
            ofd.Filter = "Файлы Excel (*.xlsx)|*.xlsx|Все файлы (*.*)|*.*";
            ofd.FilterIndex = 0;
            // The chained assignment sets all three flags to true.
            ofd.CheckFileExists = ofd.AddExtension = ofd.CheckPathExists = true;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                this.PatternTB.Text = ofd.FileName;
                // Replaces the page list with the template's sheet names and selects the first
                // one.
                FillPages();
                this.PatternPage.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Opens the workbook named in PatternTB only to read its sheet names; the package is
        /// disposed when the using block ends. Clearing first removes the designer's placeholder
        /// letters or a previous template's names.
        /// </summary>
        private void FillPages()
        {

            FileInfo upFile = new FileInfo(this.PatternTB.Text);
            using (ExcelPackage xls = new ExcelPackage(upFile))
            {
                this.PatternPage.Items.Clear();
                ExcelWorkbook wb = xls.Workbook;
                foreach (var ws in wb.Worksheets)
                    this.PatternPage.Items.Add(ws.Name);
            }
        }
        /// <summary>
        /// Обработчик события  - нажатия на кнопку обработки и сохранения таблицы данных об аппаратуре
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button2_Click(object sender, EventArgs e)
        {
            // Asks for a target path, checks the template when one is enabled and deletes any
            // existing target. It then writes the data either to a new sheet or to the chosen
            // template sheet, saves under the target name and starts the file. Settings are saved
            // at the end whether or not a file was written, except when the failed-delete branch
            // returns early.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.InitialDirectory = System.Windows.Forms.Application.LocalUserAppDataPath;
            sfd.DefaultExt = "xlsx";
            sfd.Filter = "Файлы Excel (*.xlsx)|*.xlsx|Все файлы (*.*)|*.*";
            sfd.FilterIndex = 0;
            sfd.CheckPathExists = sfd.AddExtension = true;
            // CreatePrompt asks the user before a file name that does not exist yet is accepted.
            sfd.CreatePrompt = true;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // The template is checked only after the target is chosen. A missing template
                // shows a message and nothing is written.
                if (CheckPatternCB.Checked && !File.Exists(PatternTB.Text))
                {
                    MessageBox.Show("Не найден файл шаблона " + PatternTB.Text);
                }
                else
                {
                    FileInfo newFile = new FileInfo(sfd.FileName);
                    try
                    {
                        // A fresh FileInfo is taken after the delete because a FileInfo keeps the
                        // state it read earlier, such as Exists.
                        if (newFile.Exists)
                        {
                            newFile.Delete();
                            // ensures we create a new workbook
                            newFile = new FileInfo(sfd.FileName);
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception from the delete ends the export here, so SaveSettings
                        // below is not reached.
                        MessageBox.Show("Невозможно открыть файл " + sfd.FileName);
                        return;
                    }
                    if (!CheckPatternCB.Checked)
                    {
                        // Without a template, a blank package gets a single sheet, and the
                        // combo-selected addresses are absolute positions on it.
                        using (ExcelPackage xls = new ExcelPackage())
                        {
                            ExcelWorksheet ws = xls.Workbook.Worksheets.Add("ПРОТОКОЛ_ГРАДУИРОВКИ");
                            this.OutputDatasXls(ws);

                            xls.SaveAs(newFile);
                        }
                    }
                    else
                    {
                        FileInfo patternFile = new FileInfo(PatternTB.Text);
                        // The template is opened, filled in memory and saved under the target
                        // name, so the template file itself is not rewritten.
                        using (ExcelPackage xls = new ExcelPackage(patternFile))
                        {
                            // The sheet is looked up by the name currently shown in PatternPage.
                            ExcelWorksheet ws = xls.Workbook.Worksheets[PatternPage.Text];
                            this.OutputDatasXls(ws);
                            xls.SaveAs(newFile);
                        }
                    }
                    // Starts the saved file by its path, which hands it to the program registered
                    // for its type.
                    var process = System.Diagnostics.Process.Start(sfd.FileName);
                }
            }
            this.SaveSettings();
        }

        /// <summary>
        /// Writes each checked item at the cell chosen in its combos, using column index+1 and row
        /// index+1. Column "C" (index 2) with row "5" (index 4) becomes Cells[5, 3], the C5 shown
        /// in the address label. Each series runs along a row or down a column, according to its
        /// ByRow/ByCol pair.
        /// </summary>
        private void OutputDatasXls(ExcelWorksheet ws)
        {
            if (VoltageOutCB.Checked) //выводим высокое напряжение
            {
                int Vcol = VoltageColCOMB.SelectedIndex + 1;
                int Vrow = VoltageRowCOMB.SelectedIndex + 1;
                // Exported voltage is each bin's averaged channel position times the ratio; with x
                // 4.5 and ratio 2, the cell gets 9.
                double HVr = (double)this.HV_RatioNI.Value;
                if (VoltageByRowCB.Checked)
                    OutputByRow(ws, avg_hv_interval_x, HVr, Vcol, Vrow);
                else
                    OutputByCol(ws, avg_hv_interval_x, HVr, Vcol, Vrow);

            }
            if (CountsOutCB.Checked) //выводим счет
            {
                int Ccol = CountsColCOMB.SelectedIndex + 1;
                int Crow = CountsRowCOMB.SelectedIndex + 1;
                if (CountsByRowCB.Checked)
                    OutputByRow(ws, avg_hv_interval, 1.0, Ccol, Crow);
                else
                    OutputByCol(ws, avg_hv_interval, 1.0, Ccol, Crow);
            }

            // This block writes only the threshold x positions; the integral and differential
            // blocks below write the matching counts.
            if (PorogCB.Checked) //выводим делитель Прибор1
            {
                int Pcol = PorogColCOMB.SelectedIndex + 1;
                int Prow = PorogRowCOMB.SelectedIndex + 1;
                if (PorogByRowCB.Checked)
                    OutputByRow(ws, avg_porog_interval_x, 1.0, Pcol, Prow);
                else
                    OutputByCol(ws, avg_porog_interval_x, 1.0, Pcol, Prow);
            }
            if (PorogIntCB.Checked) //выводим целевой  Прибор3- интегральный
            {
                int PIcol = PorogIntColCOMB.SelectedIndex + 1;
                int PIrow = PorogIntRowCOMB.SelectedIndex + 1;
                if (PorogIntByRowCB.Checked)
                    OutputByRow(ws, avg_porog_int_interval, 1.0, PIcol, PIrow + 0);
                else
                    OutputByCol(ws, avg_porog_int_interval, 1.0, PIcol, PIrow + 0);
            }
            if (PorogDiffCB.Checked) //выводим целевой  Прибор4 - дифференциальный
            {
                int PDcol = PorogDiffColCOMB.SelectedIndex + 1;
                int PDrow = PorogDiffRowCOMB.SelectedIndex + 1;
                if (PorogDiffByRowCB.Checked)
                    OutputByRow(ws, avg_porog_diff_interval, 1.0, PDcol, PDrow + 0);
                else
                    OutputByCol(ws, avg_porog_diff_interval, 1.0, PDcol, PDrow + 0);
            }
            // Each metadata item goes into a single cell as the value Plugin holds.
            if (OperatorOutCB.Checked) //выводим Оператора
            {
                int OPcol = OperatorCol.SelectedIndex + 1;
                int OProw = OperatorRow.SelectedIndex + 1;
                ws.Cells[OProw, OPcol].Value = Plugin.Operator;
            }
            if (DateOutCB.Checked) //выводим дату
            {
                int DATEcol = DateCol.SelectedIndex + 1;
                int DATErow = DateRow.SelectedIndex + 1;
                ws.Cells[DATErow, DATEcol].Value = Plugin.Date;
            }
            if (SourceOutCB.Checked) //выводим энергию источника
            {
                int SRCcol = SourceCol.SelectedIndex + 1;
                int SRCrow = SourceRow.SelectedIndex + 1;
                ws.Cells[SRCrow, SRCcol].Value = Plugin.SourceEnergy;
            }
            if (ToolOutCB.Checked) //выводим номер прибора
            {
                int TOOLcol = ToolCol.SelectedIndex + 1;
                int TOOLrow = ToolRow.SelectedIndex + 1;
                ws.Cells[TOOLrow, TOOLcol].Value = Plugin.ToolNumber;
            }

        }

        /// <summary>
        /// Keeps the row fixed and moves one column right per value, multiplying each value by v.
        /// Three values starting at B2 fill B2, C2 and D2.
        /// </summary>
        private void OutputByRow(ExcelWorksheet ws, double[] interval, double v, int v_col_num, int v_row_num)
        {
            for (int i = 0; i < interval.Length; i++)
            {
                ws.Cells[v_row_num, v_col_num].Value = interval[i] * v;
                v_col_num++;
            }
        }
        /// <summary>
        /// Keeps the column fixed and moves one row down per value, so three values starting at B2
        /// fill B2, B3 and B4.
        /// </summary>
        private void OutputByCol(ExcelWorksheet ws, double[] interval, double v, int v_col_num, int v_row_num)
        {
            for (int i = 0; i < interval.Length; i++)
            {
                ws.Cells[v_row_num, v_col_num].Value = interval[i] * v;
                v_row_num++;

            }
        }

        private void ToExcellKaz(string fileName, string text)
        {


            FileInfo newFile = new FileInfo(fileName);
            if (newFile.Exists)
            {
                newFile.Delete();  // ensures we create a new workbook
                newFile = new FileInfo(fileName);
            }
            FileInfo patternFile = new FileInfo(this.PatternTB.Text);
            using (ExcelPackage xls = new ExcelPackage(patternFile))
            {
                ExcelWorksheet ws = xls.Workbook.Worksheets["ПРОТОКОЛ_ГРАДУИРОВКИ"];
                int varna_col_num = 2;
                int counts_col_num = 3;
                int start_var_row_num = 41;
                double HVr = (double)this.HV_RatioNI.Value;
                for (int i = 0; i < avg_hv_interval_x.Length; i++)
                {
                    ws.Cells[start_var_row_num, varna_col_num].Value = avg_hv_interval_x[i] * HVr;
                    ws.Cells[start_var_row_num, counts_col_num].Value = avg_hv_interval[i];
                    start_var_row_num++;
                }

                int Porog_col_num = 16;
                int Counts_porog_Int_col_num = 18;

                int start_var_porog_num = 16;
                for (int i = 0; i < avg_porog_interval_x.Length; i++)
                {
                    ws.Cells[start_var_porog_num, Porog_col_num].Value = avg_porog_interval_x[i];
                    ws.Cells[start_var_porog_num, Counts_porog_Int_col_num].Value = avg_porog_int_interval[i];
                    start_var_porog_num++;
                }

                xls.SaveAs(newFile);
            }
        }

        private void ToExcell(string fileName)
        {
            FileInfo newFile = new FileInfo(fileName);
            if (newFile.Exists)
            {
                newFile.Delete();  // ensures we create a new workbook
                newFile = new FileInfo(fileName);
            }


            using (ExcelPackage xls = new ExcelPackage())
            {
                ExcelWorksheet ws = xls.Workbook.Worksheets.Add("Установка порога");
                int start_row = 1;
                int counts_col_num = 0;

                int ColNum = Math.Max(avg_hv_interval_x.Length, avg_porog_interval_x.Length) + 3;
                ws.Cells[start_row, 1].Value = "Определение порога";
                using (var r = ws.Cells[start_row, 1, start_row, ColNum])
                {
                    r.Merge = true;
                    r.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                }
                start_row += 2;
                ws.Cells[start_row, 1].Value = "1. Прогон высоким напряжением";
                using (var r = ws.Cells[start_row, 1, start_row, ColNum])
                {
                    r.Merge = true;
                }
                start_row += 2;
                ws.Cells[start_row, 1].Value = "Высокое";
                ws.Cells[start_row + 1, 1].Value = "Счета";

                using (var r = ws.Cells[start_row, 1, start_row, 3])
                {
                    r.Merge = true;
                    r.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                }
                using (var r = ws.Cells[start_row + 1, 1, start_row + 1, 3])
                {
                    r.Merge = true;
                    r.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                }
                counts_col_num = avg_hv_interval_x.Length;
                double HVr = (double)this.HV_RatioNI.Value;

                for (int i = 0; i < counts_col_num; i++)
                {
                    ws.Cells[start_row, 4 + i].Value = (int)avg_hv_interval_x[i] * HVr;
                    ws.Cells[start_row + 1, 4 + i].Value = (int)avg_hv_interval[i];
                    if (i % 2 != 0)
                    {
                        ws.Cells[start_row, 4 + i].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        ws.Cells[start_row, 4 + i].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                        ws.Cells[start_row + 1, 4 + i].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        ws.Cells[start_row + 1, 4 + i].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                    }
                }

                using (var r = ws.Cells[start_row, 1, start_row + 1, 3])
                {
                    r.Style.Border.BorderAround(ExcelBorderStyle.Thick);
                }
                using (var r = ws.Cells[start_row, 4, start_row + 1, counts_col_num + 3])
                {
                    r.Style.Border.BorderAround(ExcelBorderStyle.Thick);
                }

                var chart = ws.Drawings.AddChart("Высокое Vs Счет", OfficeOpenXml.Drawing.Chart.eChartType.XYScatter) as ExcelScatterChart;
                chart.Legend.Remove();
                chart.Title.Text = "Зависимость скорости счета от высокого";
                chart.Title.Anchor = OfficeOpenXml.Drawing.eTextAnchoringType.Top;
                chart.Fill.Color = Color.White;

                chart.Border.LineStyle = OfficeOpenXml.Drawing.eLineStyle.Solid;
                chart.Border.Width = 2;
                chart.Border.Fill.Color = Color.Black;

                chart.XAxis.Title.Text = "Значения высокого, ед.ЦАП";
                chart.XAxis.Border.Fill.Color = Color.Black;
                chart.XAxis.Border.LineStyle = OfficeOpenXml.Drawing.eLineStyle.Solid;
                chart.XAxis.Border.Width = 1;

                chart.YAxis.Title.Text = "Счет, имп.";
                chart.YAxis.Border.Fill.Color = Color.Black;
                chart.YAxis.Border.LineStyle = OfficeOpenXml.Drawing.eLineStyle.Solid;
                chart.YAxis.Border.Width = 1;

                OfficeOpenXml.ExcelAddress address_y = new OfficeOpenXml.ExcelAddress(start_row, 4, start_row, 3 + counts_col_num);
                OfficeOpenXml.ExcelAddress address_x = new OfficeOpenXml.ExcelAddress(start_row + 1, 4, start_row + 1, 3 + counts_col_num);

                var serie = chart.Series.Add(address_x.Address, address_y.Address);
                serie.Border.Fill.Color = Color.Red;
                serie.Border.Width = 1;

                chart.SetPosition(start_row + 1, 5, 0, 5);
                chart.SetSize(820, 300);


                start_row = start_row + 18;
                ws.Cells[start_row, 1].Value = "2. Прогон порогом";
                using (var r = ws.Cells[start_row, 1, start_row, ColNum])
                {
                    r.Merge = true;
                }
                start_row += 2;
                ws.Cells[start_row, 1].Value = "Порог";

                using (var r = ws.Cells[start_row, 1, start_row, 3])
                {
                    r.Merge = true;
                    r.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                }
                ws.Cells[start_row + 1, 1].Value = "Счета интеграл.";
                using (var r = ws.Cells[start_row + 1, 1, start_row + 1, 3])
                {
                    r.Merge = true;
                    r.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                }
                ws.Cells[start_row + 2, 1].Value = "Счета дифференциал."; ;
                using (var r = ws.Cells[start_row + 2, 1, start_row + 2, 3])
                {
                    r.Merge = true;
                    r.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                }
                counts_col_num = avg_porog_interval_x.Length - 1;
                for (int i = 0; i < counts_col_num; i++)
                {
                    ws.Cells[start_row, 4 + i].Value = (int)avg_porog_interval_x[i];
                    ws.Cells[start_row + 1, 4 + i].Value = (int)avg_porog_int_interval[i];
                    ws.Cells[start_row + 2, 4 + i].Value = (int)avg_porog_diff_interval[i];
                    if (i % 2 != 0)
                    {
                        ws.Cells[start_row, 4 + i].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        ws.Cells[start_row, 4 + i].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                        ws.Cells[start_row + 1, 4 + i].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        ws.Cells[start_row + 1, 4 + i].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                        ws.Cells[start_row + 2, 4 + i].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        ws.Cells[start_row + 2, 4 + i].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                    }

                }
                ws.Cells[start_row, 4 + counts_col_num].Value = (int)avg_porog_interval_x[counts_col_num];
                ws.Cells[start_row + 1, 4 + counts_col_num].Value = (int)avg_porog_int_interval[counts_col_num];
                ws.Cells[start_row + 2, 4 + counts_col_num].Value = (int)avg_porog_diff_interval[counts_col_num];
                if (counts_col_num % 2 != 0)
                {
                    ws.Cells[start_row, 4 + counts_col_num].Style.Fill.PatternType = ExcelFillStyle.Solid;
                    ws.Cells[start_row, 4 + counts_col_num].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                    ws.Cells[start_row + 1, 4 + counts_col_num].Style.Fill.PatternType = ExcelFillStyle.Solid;
                    ws.Cells[start_row + 1, 4 + counts_col_num].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                    ws.Cells[start_row + 2, 4 + counts_col_num].Style.Fill.PatternType = ExcelFillStyle.Solid;
                    ws.Cells[start_row + 2, 4 + counts_col_num].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
                }

                using (var r = ws.Cells[start_row, 1, start_row + 2, 3])
                {
                    r.Style.Border.BorderAround(ExcelBorderStyle.Thick);
                }
                using (var r = ws.Cells[start_row, 4, start_row + 2, counts_col_num + 4])
                {
                    r.Style.Border.BorderAround(ExcelBorderStyle.Thick);
                }
                chart = ws.Drawings.AddChart("Порог Vs Счет", OfficeOpenXml.Drawing.Chart.eChartType.XYScatter) as ExcelScatterChart;
                chart.Legend.Remove();
                chart.Title.Text = "Зависимость скорости счета от порога";
                chart.Fill.Color = Color.White;

                chart.Border.LineStyle = OfficeOpenXml.Drawing.eLineStyle.Solid;
                chart.Border.Width = 2;
                chart.Border.Fill.Color = Color.Black;

                chart.XAxis.Title.Text = "Значения порога, ед.ЦАП";
                chart.XAxis.Border.Fill.Color = Color.Black;
                chart.XAxis.Border.LineStyle = OfficeOpenXml.Drawing.eLineStyle.Solid;
                chart.XAxis.Border.Width = 1;

                chart.YAxis.Title.Text = "Счет, имп.";
                chart.YAxis.Border.Fill.Color = Color.Black;
                chart.YAxis.Border.LineStyle = OfficeOpenXml.Drawing.eLineStyle.Solid;
                chart.YAxis.Border.Width = 1;

                address_y = new OfficeOpenXml.ExcelAddress(start_row, 4, start_row, 3 + counts_col_num);
                ExcelAddress address_y1 = new OfficeOpenXml.ExcelAddress(start_row + 1, 4, start_row + 1, 3 + counts_col_num);
                ExcelAddress address_y2 = new OfficeOpenXml.ExcelAddress(start_row + 2, 4, start_row + 2, 3 + counts_col_num);

                ExcelScatterChartSerie serie1 = (ExcelScatterChartSerie)chart.Series.Add(address_y1.Address, address_y.Address);
                ExcelScatterChartSerie serie2 = (ExcelScatterChartSerie)chart.Series.Add(address_y2.Address, address_y.Address);

                serie1.Border.Fill.Color = Color.Red;
                serie1.Border.Width = 1;
                serie2.Border.Fill.Color = Color.Blue;
                serie2.Border.Width = 1;

                chart.SetPosition(start_row + 2, 5, 0, 5);
                chart.SetSize(820, 300);


                xls.Workbook.Properties.Title = "Пороги и высокое";
                xls.Workbook.Properties.Author = "ООО Пример";
                xls.Workbook.Properties.Comments = "Автоматически генерированный файл";
                xls.Workbook.Properties.Company = "ООО Пример";
                xls.SaveAs(newFile);
            }
        }

        /// <summary>
        /// Only saves settings. The button's DialogResult of OK closes the form when it is shown
        /// modally.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.SaveSettings();
        }

        /// <summary>
        /// Each ByRow/ByCol pair acts as a radio pair. The clicked box's handler forces itself on
        /// and its partner off after CheckBox has already toggled, so clicking a checked box leaves
        /// it checked. LoadSettings calls these handlers to restore the orientation.
        /// </summary>
        private void VoltageByRowCB_Click(object sender, EventArgs e)
        {
            VoltageByRowCB.Checked = true;
            VoltageByColCB.Checked = false;
        }

        private void VoltageByColCB_Click(object sender, EventArgs e)
        {
            VoltageByRowCB.Checked = false;
            VoltageByColCB.Checked = true;
        }

        /// <summary>
        /// Same pairing for the counts orientation boxes.
        /// </summary>
        private void CountsByRowCB_Click(object sender, EventArgs e)
        {
            CountsByRowCB.Checked = true;
            CountsByColCB.Checked = false;
        }

        private void CountsByColCB_Click(object sender, EventArgs e)
        {
            CountsByRowCB.Checked = false;
            CountsByColCB.Checked = true;
        }

        /// <summary>
        /// Same pairing for the threshold position boxes.
        /// </summary>
        private void PorogByRowCB_Click(object sender, EventArgs e)
        {
            PorogByRowCB.Checked = true;
            PorogByColCB.Checked = false;
        }

        private void PorogByColCB_Click(object sender, EventArgs e)
        {
            PorogByRowCB.Checked = false;
            PorogByColCB.Checked = true;
        }

        /// <summary>
        /// Same pairing for the integral and differential boxes below.
        /// </summary>
        private void PorogIntByRowCB_Click(object sender, EventArgs e)
        {
            PorogIntByRowCB.Checked = true;
            PorogIntByColCB.Checked = false;
        }

        private void PorogIntByColCB_Click(object sender, EventArgs e)
        {
            PorogIntByRowCB.Checked = false;
            PorogIntByColCB.Checked = true;
        }

        private void PorogDiffByRowCB_Click(object sender, EventArgs e)
        {
            PorogDiffByRowCB.Checked = true;
            PorogDiffByColCB.Checked = false;
        }

        private void PorogDiffByColCB_Click(object sender, EventArgs e)
        {
            PorogDiffByRowCB.Checked = false;
            PorogDiffByColCB.Checked = true;
        }

        /// <summary>
        /// Both voltage combos, column and row, raise this handler. It joins the column letter and
        /// the row number into the address label, so "C" and "5" give "C5"; an unselected combo
        /// adds an empty string.
        /// </summary>
        private void VoltageRowCOMB_SelectedValueChanged(object sender, EventArgs e)
        {
            VoltageCell.Text = VoltageColCOMB.Text + VoltageRowCOMB.Text;
        }

        /// <summary>
        /// Both counts combos raise this handler and update the same label.
        /// </summary>
        private void CountsRowCOMB_SelectedValueChanged(object sender, EventArgs e)
        {
            CountsCell.Text = CountsColCOMB.Text + CountsRowCOMB.Text;
        }

        /// <summary>
        /// Both threshold combos, row and column alike, are wired to this handler.
        /// </summary>
        private void PorogColCOMB_SelectedValueChanged(object sender, EventArgs e)
        {
            PorogCell.Text = PorogColCOMB.Text + PorogRowCOMB.Text;
        }

        /// <summary>
        /// Both integral combos raise this handler and build the address the same way.
        /// </summary>
        private void PorogIntRowCOMB_SelectedValueChanged(object sender, EventArgs e)
        {
            PorogIntCell.Text = PorogIntColCOMB.Text + PorogIntRowCOMB.Text;
        }

        /// <summary>
        /// Both differential combos raise this handler and build the address the same way.
        /// </summary>
        private void PorogDiffRowCOMB_SelectedValueChanged(object sender, EventArgs e)
        {
            PorogDiffCell.Text = PorogDiffColCOMB.Text + PorogDiffRowCOMB.Text;
        }
    }
}
