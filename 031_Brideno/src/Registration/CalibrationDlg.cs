/*
 * Runs an interactive calibration session. Live readings for every calibration entry are plotted,
 * and while a query runs they are collected and reduced to an average and a max–min spread, which
 * are stored on the selected step. Raw packets arrive through OnRawData and are turned into a
 * one-step record. Setdata then pushes each entry's value into its curve, the value readout and,
 * while Quering is set, the Data buffer. The Start/Stop check box drives StartQuering and
 * StopQuering: Query_timer ends each window of Time seconds and restarts it until RepeatCount
 * windows are done, while the one-second timer only updates the elapsed-time label. Results are
 * written into the Calibration object passed in, and only the OK button closes the dialog with
 * DialogResult.OK.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Registration
{
    public class CalibrationDlg : Form
    {
        #region Close

        /// <summary>
        /// Planshet and PriborConfig are kept only so OnRawData can calculate channels and curves
        /// for each incoming packet.
        /// </summary>
        private Planshet Planshet;
        private PriborConfig PriborConfig;
        private Calibration _Calibration;

        #endregion

        /// <summary>
        /// Ties the dialog to an existing calibration; every result is written straight into clb's
        /// entries rather than into a copy.
        /// </summary>
        public CalibrationDlg(Calibration clb, PriborConfig cfg, Planshet plt)
        {
            this.InitializeComponent();
            Chanels_listView.ApplyScaleToColumns();
            // Turns off CalibratonEnabled on every curve of the planshet before any record is
            // calculated from it here.
            foreach (var curve in plt.LineCurves)
                curve.CalibratonEnabled = false;
            RepeatCount_comboBox.SelectedIndex = 0;
            this.Planshet = plt;
            this.PriborConfig = cfg;
            _Calibration = clb;
            // With the designer minimum of 1, the step selector ranges over 1..StepCount, and
            // every CalibrationInfo lookup uses Step - 1.
            this.ClbStep_numericUpDown.Maximum = (decimal)clb.StepCount;
            this.SetListViewItems();
            GraphControl.GraphPane.Title.Text = "";
            GraphControl.GraphPane.XAxis.Title.IsVisible = false;
            GraphControl.GraphPane.YAxis.Title.IsVisible = false;
            GraphControl.GraphPane.XAxis.Color = System.Drawing.Color.Transparent;
            Timer_label.Visible = false;
            Time_numericUpDown.Value = clb.Params.AcumTimeS;
            UpdateGraph(true);
        }
        public Calibration Calibration
        {
            get { return _Calibration; }
        }

        /// <summary>
        /// Rebuilds the table for the current step: each entry renders its own row for index Step -
        /// 1. Entries that return null are left out, so the table can have fewer rows than the
        /// collection.
        /// </summary>
        private void SetListViewItems()
        {
            Chanels_listView.SuspendLayout();
            Chanels_listView.Items.Clear();
            foreach (var clb in this.Calibration.ClbCollection.Collection)
            {
                var item = clb.ToListViewItem(Step - 1);
                if(item != null)
                    Chanels_listView.Items.Add(item);
            }
            Chanels_listView.ResumeLayout();
        }

        /// <summary>
        /// One-based step number taken from the selector; callers subtract 1 to index
        /// CalibrationInfo.
        /// </summary>
        private int Step
        {
            get { return (int)ClbStep_numericUpDown.Value; }
        }

        /// <summary>
        /// X coordinate of the next sample. UpdateGraph resets it to 0, and Setdata raises it by 1
        /// per record, so X counts records rather than seconds.
        /// </summary>
        private double Counter = 0;

        private int FpsFrames = 0;
        private float period;

        private bool FirstFrame = true;
        private bool CalculatingFps = true;
        private int MaxFpsFrame = 5;

        /// <summary>
        /// One curve per calibration entry, in collection order; each curve's Tag holds its entry
        /// so Setdata can find the data source.
        /// </summary>
        List<ZedGraph.LineItem> LineItems = new List<ZedGraph.LineItem>();
        List<ZedGraph.RollingPointPairList> PointLists = new List<ZedGraph.RollingPointPairList>();

        /// <summary>
        /// Unchecking first lets StopQuering store any running query under the step it started on
        /// (QueringStep). Only after that does UpdateGraph clear Data and redraw for the new step.
        /// If no query is running, the assignment raises no CheckedChanged.
        /// </summary>
        private void ClbStep_numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            Query_checkBox.Checked = false;
            UpdateGraph(true);
        }

        class ClbData : Dictionary<string, List<double>>
        {
        }

        /// <summary>
        /// Samples gathered during the current query window, keyed by entry name; only filled while
        /// Quering is true.
        /// </summary>
        ClbData Data = new ClbData();
        /// <summary>
        /// Last valid value per entry name. It is not cleared by UpdateGraph, so a NaN reading can
        /// fall back to a value from an earlier step or window.
        /// </summary>
        Dictionary<string, double> PrevValues = new Dictionary<string, double>();

        /// <summary>
        /// Resets the plot and the sample buffer. X starts at 0 again and spans Time / period
        /// samples. When that quotient is zero or negative, the span falls back to 200 samples.
        /// With first false, the Y scale returns to automatic.
        /// </summary>
        private void UpdateGraph(bool first)
        {
            Counter = 0;
            var ymax = GraphControl.GraphPane.YAxis.Scale.Max;
            Data.Clear();
            if (!first)
            {
                GraphControl.GraphPane.YAxis.Scale.Max = ymax;
                GraphControl.GraphPane.YAxis.Scale.MaxAuto = true;
                GraphControl.GraphPane.YAxis.Scale.MinAuto = true;
            }
            GraphControl.GraphPane.XAxis.Scale.MaxAuto = false;
            GraphControl.GraphPane.XAxis.Scale.Min = 0;
            int max = (int)(((float)Time_numericUpDown.Value) / period);
            if (max <= 0)
                max = 200;
            GraphControl.GraphPane.XAxis.Scale.Max = max;
            SetListViewItems();
            GraphControl.GraphPane.CurveList.Clear();
            int index = 0;
            this.LineItems.Clear();
            // Dictionary.Add throws ArgumentException if two entries share a Name, so entry names
            // must be unique here.
            foreach (var clb in this.Calibration.ClbCollection.Collection)
            {
                // Holds at most 1200 points; older points roll off as new ones are added.
                var list = new ZedGraph.RollingPointPairList(1200);
                var item = GraphControl.GraphPane.AddCurve(clb.Name, list, ColorCollection.GetColor(index), ZedGraph.SymbolType.None);
                item.Tag = clb;
                this.LineItems.Add(item);
                PointLists.Add(list);
                Data.Add(clb.Name, new List<double>());
                ++index;
            }
            // The step caption comes from the first entry only; with an empty collection the label
            // keeps its previous text.
            if (this.Calibration.ClbCollection.Collection.Count > 0)
            {
                var item = this.Calibration.ClbCollection.Collection[0];
                var clbEntry = item.CalibrationInfo[this.Step - 1];

                this.StepName_label.Text = clbEntry.PhisValueName;
            }
            GraphControl.AxisChange();
            GraphControl.Invalidate();
        }

        /// <summary>
        /// Reads each curve's value from the record according to the entry's source type. Curve
        /// looks up CurvesData by name, AdditionalExpression uses the composed var_ key, and
        /// DataChannel looks up Chanels by the lower-cased channel name. Values that stay NaN are
        /// not plotted and are not counted in the query.
        /// </summary>
        public void Setdata(OneStepRecord r)
        {
            if (this.IsDisposed) 
                return;

            Counter += 1;
            var text = new System.Text.StringBuilder("");
            foreach (var item in LineItems)
            {
                if (item.Tag is CurveClb && item.Points is ZedGraph.RollingPointPairList)
                {
                    var clb = item.Tag as CurveClb;
                    double value = double.NaN;
                    switch (clb.DataSourceType)
                    {
                        case ClbDataSourceType.Curve:
                            if (r.CurvesData.ContainsKey(clb.Name))
                                value = r.CurvesData[clb.Name];
                            break;
                        case ClbDataSourceType.AdditionalExpression:
                            // Helper-formula results are looked up as OneStepRecord stores them:
                            // curve "GR" with parameter "Ch1" reads "var_gr_ch1".
                            var key = "var_" + clb.Name.ToLower() + "_" + clb.DataChannel.ToLower();
                            if (r.CurvesData.ContainsKey(key))
                                value = r.CurvesData[key];
                            break;
                        case ClbDataSourceType.DataChannel:
                            if (r.Chanels.ContainsKey(clb.DataChannel.ToLower()))
                                value = r.Chanels[clb.DataChannel.ToLower()];
                            break;
                    }
                    // учитываем редкие случаи когда параметр не расчитался по какой то причине
                    if (double.IsNaN(value) && PrevValues.ContainsKey(clb.Name))
                        value = PrevValues[clb.Name];
                    if (!double.IsNaN(value))
                    {
                        PrevValues[clb.Name] = value;
                        text.AppendLine(clb.Name + " = " + value.ToString("0.000"));
                        (item.Points as ZedGraph.RollingPointPairList).Add(this.Counter, value);
                        if (Quering)
                        {
                            if (Data.ContainsKey(clb.Name))
                                Data[clb.Name].Add(value);
                        }
                    }
                }
            }

            // Pages the X window once the counter passes its right edge. With Min 0 and Max 200,
            // record 201 moves the window to 200..400, so the plot jumps by a full width instead
            // of scrolling.
            var range = GraphControl.GraphPane.XAxis.Scale;
            if (this.Counter > range.Max)
            {
                var o = range.Max - range.Min;
                range.Max += o;
                range.Min += o;
            }
            Vaules_label.Text = text.ToString();
            GraphControl.AxisChange();
            GraphControl.Invalidate();
        }

        /// <summary>
        /// Wraps one raw packet in a fresh record, fills its channels and then its curves, so both
        /// lookups used by Setdata are available before it runs.
        /// </summary>
        public void OnRawData(object sender, Brideno.RawDataReceivedEventArgs e)
        {
            var rec = new OneStepRecord(0);
            rec.RawData.Add(e.RegistredData);
            rec.CalculateChanels(this.PriborConfig, this.Planshet);
            rec.CalculateCurves(this.Planshet);
            Setdata(rec);
        }


        /// <summary>
        /// int.Parse throws FormatException if the selected text is not an integer; with the
        /// drop-down list style the text is one of the resource items.
        /// </summary>
        int RepeatCount
        {
            get
            {
                return int.Parse(RepeatCount_comboBox.Text);
            }
        }

        int RepeatNum = 1;

        int QueryTime = 0;
        bool Quering = false;
        int QueringStep = 0;

        /// <summary>
        /// Opens one measurement window. Query_timer fires after Time seconds, for example 10 →
        /// 10000 ms. UpdateGraph(false) empties Data so this window's average starts from scratch.
        /// RepeatNum is reset to 1, so callers continuing a series must restore it afterwards.
        /// </summary>
        private void StartQuering()
        {
            QueryTime = 0;
            Quering = true;

            Query_timer.Interval = ((int)Time_numericUpDown.Value) * 1000;
            Query_timer.Start();
            UpdateGraph(false);
            QueringStep = this.Step;
            timer.Start();
            Timer_label.Text = "0 c";
            Timer_label.Visible = true;
            RepeatNum = 1;
            Repeat_label.Text = RepeatNum.ToString();
        }

        /// <summary>
        /// Closes the window and stores results on step QueringStep for every entry, with Date set
        /// even when no samples arrived. Samples 1.0, 1.2 and 1.1 give SourseValue 1.1 and
        /// AverageDeviation 0.2; both are rounded to 5 places. When more than one repeat is
        /// selected, the unrounded pair is also appended to the per-step lists.
        /// </summary>
        private void StopQuering()
        {
            Quering = false;
            Timer_label.Visible = false;
            foreach (var clb in this.Calibration.ClbCollection.Collection)
            {
                var item = clb.CalibrationInfo[QueringStep - 1];
                clb.Date = DateTime.Now;
                if (Data.ContainsKey(clb.Name) && item != null && Data[clb.Name].Count > 0)
                {
                    double[] source = Data[clb.Name].ToArray();
                    var avg = source.Average();
                    var av = source.Max() - source.Min();
                    item.SourseValue = Math.Round(avg, 5);
                    item.AverageDeviation = Math.Round(av, 5);
                    if (RepeatCount > 1)
                    {
                        item.SourseValues.Add(avg);
                        item.AverageDeviations.Add(av);
                    }
                }
            }
            SetListViewItems();
            Query_timer.Stop();
            timer.Stop();
            Data.Clear();
        }

        private void Query_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Starting a query clears the repeat lists of the chosen step for all entries, so a
            // new series replaces earlier repeats instead of extending them.
            if (Query_checkBox.Checked)
            {
                QueringStep = this.Step;
                foreach (var clb in this.Calibration.ClbCollection.Collection)
                {
                    var item = clb.CalibrationInfo[QueringStep - 1];
                    item.AverageDeviations.Clear();
                    item.SourseValues.Clear();
                }
                Query_checkBox.Text = StringExtentions.Loc("Stop", "Стоп");
                StartQuering();
            }
            else
            {
                StopQuering();
                Query_checkBox.Text = StringExtentions.Loc("Start", "Старт");
                Repeat_label.Text = "--";
            }
        }

        /// <summary>
        /// Runs at the end of each window. With RepeatCount 3, the first tick starts window 2, the
        /// second starts window 3, and the third unchecks the box. StopQuering therefore runs once
        /// per window, and the last run happens through CheckedChanged.
        /// </summary>
        private void Query_timer_Tick(object sender, EventArgs e)
        {
            if (RepeatNum < RepeatCount)
            {
                // Saved because StartQuering resets RepeatNum to 1.
                var savedRepeatNum = RepeatNum;
                StopQuering();
                StartQuering();
                RepeatNum = savedRepeatNum + 1;
                Repeat_label.Text = RepeatNum.ToString();
            }
            else
            {
                Query_timer.Stop();
                Query_checkBox.Checked = false;
            }
        }

        /// <summary>
        /// Elapsed seconds of the current window only; StartQuering resets QueryTime to 0 at each
        /// restart.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            ++QueryTime;
            Timer_label.Text = QueryTime.ToString() + " c";
        }

        private void Cancel_button_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Set only by the OK button, so FormClosing skips the confirmation just for that path.
        /// </summary>
        bool _RealClose = false;

        private void OK_button_Click(object sender, EventArgs e)
        {
            _RealClose = true;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ViewGraphs_button_Click(object sender, EventArgs e)
        {
            ViewClbGrapthsDlg dlg = new ViewClbGrapthsDlg(this.Calibration.ClbCollection, Calibration.SaveResultMode);
            dlg.Show();
        }
        /// <summary>
        /// Any close other than OK, including Cancel and the window's close box, asks for
        /// confirmation. Answering No keeps the dialog open; Yes closes it with
        /// DialogResult.Cancel.
        /// </summary>
        private void CalibrationDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_RealClose)
            {
                if (MessageBox.Show("Отменить калибровку?\r\nРезультаты не будут сохранены.", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    e.Cancel = true;
                else
                    this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Prefills the prompt from the first entry, so the collection must not be empty. Text that
        /// still fails to parse after NormDecimal leaves all values unchanged. A parsed value is
        /// written to the current step of every entry, and the table is refreshed even when the
        /// prompt is cancelled.
        /// </summary>
        private void CorrPhisValue_button_Click(object sender, EventArgs e)
        {
            var dlg = new GetStringDlg() { Text = "Введите физическое значение" };
            dlg.Selected = this.Calibration.ClbCollection.Collection[0].CalibrationInfo[this.Step - 1].PhisValue.ToString();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                var valueText = dlg.Selected.NormDecimal();
                double val = 0;
                if (double.TryParse(valueText, out val))
                {
                    foreach (var item in this.Calibration.ClbCollection.Collection)
                        item.CalibrationInfo[this.Step - 1].PhisValue = val; 
                }
            }
            SetListViewItems();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private ZedGraph.ZedGraphCursorControl GraphControl;
        private System.Windows.Forms.NumericUpDown ClbStep_numericUpDown;
        private System.Windows.Forms.NumericUpDown Time_numericUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox Query_checkBox;
        private System.Windows.Forms.ListView Chanels_listView;
        private System.Windows.Forms.ColumnHeader ChName_columnHeader;
        private System.Windows.Forms.ColumnHeader PhisValue_columnHeader;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button OK_button;
        /// <summary>
        /// Its Interval is set from the time selector in StartQuering; the designer gives it none.
        /// </summary>
        private System.Windows.Forms.Timer Query_timer;
        private System.Windows.Forms.Button Cancel_button;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Label Timer_label;
        private System.Windows.Forms.ColumnHeader SourceValue_columnHeader;
        private System.Windows.Forms.ColumnHeader Dx_columnHeader;
        private System.Windows.Forms.Button ViewGraphs_button;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel Values_panel;
        private System.Windows.Forms.Label Vaules_label;
        private System.Windows.Forms.Button CorrPhisValue_button;
        private System.Windows.Forms.Label StepName_label;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label Repeat_label;
        private System.Windows.Forms.ComboBox RepeatCount_comboBox;

        #endregion

        /// <summary>
        /// The step selector has a minimum and default of 1. Time defaults to 10 seconds with a
        /// maximum of 10000. The elapsed-time timer ticks every 1000 ms. The repeat combo is a
        /// drop-down list filled from resources, so its text always comes from that list.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationDlg));
            this.ClbStep_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Time_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.Query_checkBox = new System.Windows.Forms.CheckBox();
            this.Chanels_listView = new System.Windows.Forms.ListView();
            this.ChName_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.PhisValue_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.SourceValue_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Dx_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Timer_label = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.OK_button = new System.Windows.Forms.Button();
            this.Query_timer = new System.Windows.Forms.Timer(this.components);
            this.Cancel_button = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.ViewGraphs_button = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.Values_panel = new System.Windows.Forms.Panel();
            this.Vaules_label = new System.Windows.Forms.Label();
            this.CorrPhisValue_button = new System.Windows.Forms.Button();
            this.StepName_label = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.Repeat_label = new System.Windows.Forms.Label();
            this.RepeatCount_comboBox = new System.Windows.Forms.ComboBox();
            this.GraphControl = new ZedGraph.ZedGraphCursorControl();
            ((System.ComponentModel.ISupportInitialize)(this.ClbStep_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Time_numericUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.Values_panel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ClbStep_numericUpDown
            // 
            resources.ApplyResources(this.ClbStep_numericUpDown, "ClbStep_numericUpDown");
            this.ClbStep_numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ClbStep_numericUpDown.Name = "ClbStep_numericUpDown";
            this.ClbStep_numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ClbStep_numericUpDown.ValueChanged += new System.EventHandler(this.ClbStep_numericUpDown_ValueChanged);
            // 
            // Time_numericUpDown
            // 
            resources.ApplyResources(this.Time_numericUpDown, "Time_numericUpDown");
            this.Time_numericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.Time_numericUpDown.Name = "Time_numericUpDown";
            this.Time_numericUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Query_checkBox
            // 
            resources.ApplyResources(this.Query_checkBox, "Query_checkBox");
            this.Query_checkBox.Name = "Query_checkBox";
            this.Query_checkBox.UseVisualStyleBackColor = true;
            this.Query_checkBox.CheckedChanged += new System.EventHandler(this.Query_checkBox_CheckedChanged);
            // 
            // Chanels_listView
            // 
            resources.ApplyResources(this.Chanels_listView, "Chanels_listView");
            this.Chanels_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ChName_columnHeader,
            this.PhisValue_columnHeader,
            this.SourceValue_columnHeader,
            this.Dx_columnHeader});
            this.Chanels_listView.FullRowSelect = true;
            this.Chanels_listView.GridLines = true;
            this.Chanels_listView.HideSelection = false;
            this.Chanels_listView.Name = "Chanels_listView";
            this.Chanels_listView.UseCompatibleStateImageBehavior = false;
            this.Chanels_listView.View = System.Windows.Forms.View.Details;
            // 
            // ChName_columnHeader
            // 
            resources.ApplyResources(this.ChName_columnHeader, "ChName_columnHeader");
            // 
            // PhisValue_columnHeader
            // 
            resources.ApplyResources(this.PhisValue_columnHeader, "PhisValue_columnHeader");
            // 
            // SourceValue_columnHeader
            // 
            resources.ApplyResources(this.SourceValue_columnHeader, "SourceValue_columnHeader");
            // 
            // Dx_columnHeader
            // 
            resources.ApplyResources(this.Dx_columnHeader, "Dx_columnHeader");
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.Timer_label);
            this.groupBox1.Controls.Add(this.Time_numericUpDown);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.Query_checkBox);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // Timer_label
            // 
            resources.ApplyResources(this.Timer_label, "Timer_label");
            this.Timer_label.Name = "Timer_label";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // OK_button
            // 
            resources.ApplyResources(this.OK_button, "OK_button");
            this.OK_button.Name = "OK_button";
            this.OK_button.UseVisualStyleBackColor = true;
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // Query_timer
            // 
            this.Query_timer.Tick += new System.EventHandler(this.Query_timer_Tick);
            // 
            // Cancel_button
            // 
            resources.ApplyResources(this.Cancel_button, "Cancel_button");
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.UseVisualStyleBackColor = true;
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // ViewGraphs_button
            // 
            resources.ApplyResources(this.ViewGraphs_button, "ViewGraphs_button");
            this.ViewGraphs_button.Name = "ViewGraphs_button";
            this.ViewGraphs_button.UseVisualStyleBackColor = true;
            this.ViewGraphs_button.Click += new System.EventHandler(this.ViewGraphs_button_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Values_panel
            // 
            resources.ApplyResources(this.Values_panel, "Values_panel");
            this.Values_panel.Controls.Add(this.Vaules_label);
            this.Values_panel.Controls.Add(this.label3);
            this.Values_panel.Name = "Values_panel";
            // 
            // Vaules_label
            // 
            resources.ApplyResources(this.Vaules_label, "Vaules_label");
            this.Vaules_label.Name = "Vaules_label";
            // 
            // CorrPhisValue_button
            // 
            resources.ApplyResources(this.CorrPhisValue_button, "CorrPhisValue_button");
            this.CorrPhisValue_button.Name = "CorrPhisValue_button";
            this.CorrPhisValue_button.UseVisualStyleBackColor = true;
            this.CorrPhisValue_button.Click += new System.EventHandler(this.CorrPhisValue_button_Click);
            // 
            // StepName_label
            // 
            resources.ApplyResources(this.StepName_label, "StepName_label");
            this.StepName_label.Name = "StepName_label";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.Repeat_label);
            this.groupBox2.Controls.Add(this.RepeatCount_comboBox);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // Repeat_label
            // 
            resources.ApplyResources(this.Repeat_label, "Repeat_label");
            this.Repeat_label.Name = "Repeat_label";
            // 
            // RepeatCount_comboBox
            // 
            resources.ApplyResources(this.RepeatCount_comboBox, "RepeatCount_comboBox");
            this.RepeatCount_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RepeatCount_comboBox.FormattingEnabled = true;
            this.RepeatCount_comboBox.Items.AddRange(new object[] {
            resources.GetString("RepeatCount_comboBox.Items"),
            resources.GetString("RepeatCount_comboBox.Items1"),
            resources.GetString("RepeatCount_comboBox.Items2"),
            resources.GetString("RepeatCount_comboBox.Items3"),
            resources.GetString("RepeatCount_comboBox.Items4"),
            resources.GetString("RepeatCount_comboBox.Items5"),
            resources.GetString("RepeatCount_comboBox.Items6"),
            resources.GetString("RepeatCount_comboBox.Items7"),
            resources.GetString("RepeatCount_comboBox.Items8"),
            resources.GetString("RepeatCount_comboBox.Items9")});
            this.RepeatCount_comboBox.Name = "RepeatCount_comboBox";
            // 
            // GraphControl
            // 
            resources.ApplyResources(this.GraphControl, "GraphControl");
            this.GraphControl.CurrentCursor = null;
            this.GraphControl.CursorEnabled = false;
            this.GraphControl.CursorModiferKeys = System.Windows.Forms.Keys.None;
            this.GraphControl.CursorRemoveOnDBClick = true;
            this.GraphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
            this.GraphControl.IsEnableHPan = false;
            this.GraphControl.IsEnableHWhellZoom = true;
            this.GraphControl.IsEnableHZoom = false;
            this.GraphControl.IsEnableVWhellZoom = true;
            this.GraphControl.Name = "GraphControl";
            this.GraphControl.NextSelectionEveryTime = false;
            this.GraphControl.ScrollMaxX = 0;
            this.GraphControl.ScrollMaxY = 0;
            this.GraphControl.ScrollMaxY2 = 0;
            this.GraphControl.ScrollMinX = 0;
            this.GraphControl.ScrollMinY = 0;
            this.GraphControl.ScrollMinY2 = 0;
            this.GraphControl.SelectionIndex = -1;
            this.GraphControl.SelectionsEnabled = true;
            // 
            // CalibrationDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.CorrPhisValue_button);
            this.Controls.Add(this.Values_panel);
            this.Controls.Add(this.ViewGraphs_button);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.StepName_label);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Chanels_listView);
            this.Controls.Add(this.ClbStep_numericUpDown);
            this.Controls.Add(this.GraphControl);
            this.Name = "CalibrationDlg";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CalibrationDlg_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.ClbStep_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Time_numericUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.Values_panel.ResumeLayout(false);
            this.Values_panel.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
