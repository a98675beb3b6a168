/*
 * A form for taking calibration points. Setdata writes incoming step records into a list view, and
 * the first record for a new frequency is also passed on for plotting together with the current
 * Step and channel. SetManualMode switches the planshet between its manual regime and auto run. In
 * manual mode OnRawData keeps the per-channel levels current, and Setdata uses those levels to
 * compute a phase difference. OnStopClick turns the timers off, puts the planshet back into auto
 * run and shows every graph curve. The data-source combo box writes its choice into the config and
 * saves it right away.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ZedGraph;

namespace Brideno.Registration
{
    public partial class CalibrationDlg : Form
    {
        /// <summary>
        /// A string-keyed map to lists of doubles that adds nothing to Dictionary.
        /// </summary>
        class ChannelFrequencies : Dictionary<string, List<double>>
        {

        }


        Planshet _planshet;
        PriborConfig _config;

        Calibration _calibration;
        List<LineItem> _lines;
        List<RollingPointPairList> _pointLists;
        ChannelFrequencies _frequencies;
        double _elapsed;
        PerfCounter _perfCounter = null;
        bool _isRunning;
        bool _isSaving;

        /// <summary>
        /// Index of the list row that Setdata last updated or appended.
        /// </summary>
        int _currentRow = 0;
        int _counter = 0;
        float _axisWidth = 40;
        /// <summary>
        /// Levels keyed "0" and "1", the text form of NrOscChannel. SetManualMode seeds them,
        /// OnRawData refreshes them and Setdata reads them.
        /// </summary>
        Dictionary<string, double> _levels;
        bool _isModified;
        int _stepFrom;
        int _stepTo;
        int _startIndex;
        bool _isPaused;
        bool _isIntervalSet;

        #region objects
        private System.ComponentModel.IContainer components;
		private ZedGraph.ZedGraphControl zgc_Calibration;
		private NumericUpDown nud_ClbTimeFrom;
		private NumericUpDown nud_ClbTimeTo;
		private Label l_ClbTime;
        private CheckBox cb_SplitByMi;
        private ListView lv_CalibrationPoints;
        private ColumnHeader ch_Point_T;
        private ColumnHeader ch_Point_F;
        private GroupBox gb_Adjacent;
        private Label l_AdjStep1;
        private Button b_Calibrate;
        private Timer o_t1SecForCalibrationTimer;
        private Button b_Stop;
        private Timer _timer;
        private Label lAdjStep2;
        private ColumnHeader ch_Coef;
        private ColumnHeader ch_CoefValue;
        private Button b_SaveClbr;
        private Label l_CalibrStateAdj;
        private Panel pnl_Axis;
        private Label l_ClbFlyTime;
        private Button b_MergeClbChanges;
        private Label l_ClbName;
        private GroupBox gp_DataSource;
        private Label l_ClbDataSrcRdbm;
        private ComboBox cbx_DataSource;
        #endregion


        #region ctor

        public CalibrationDlg(
            Calibration clb,
            PriborConfig cfg,
            Planshet plt)
        {

            _startIndex = 12345;
            _elapsed = 0;


            _isModified = false;
            // With these starting values, Step comes to 12555 - 0 = 12555.
            _stepFrom = 12555;
            _stepTo = 0;


            // The controls only exist after InitializeComponent, so InitGraph and the combo box
            // setup must run after it.
            InitializeComponent();

            InitGraph();

            _levels = new Dictionary<string, double>();

            _planshet = plt;
            _config = cfg;

            _isSaving = false;
            _isRunning = false;

            _calibration = clb;

            zgc_Calibration.IsAutoScrollRange = true;

            _lines = new List<LineItem>();
            _pointLists = new List<RollingPointPairList>();

            _frequencies = new ChannelFrequencies();



            // Any ClbDataSource value other than Ie or Rdbm leaves the combo box selection as it
            // is.
            switch (cfg.ClbDataSource)
            {
                case ClbDataSourceType.Ie:
                    cbx_DataSource.SelectedIndex = 0; break;
                case ClbDataSourceType.Rdbm:
                    cbx_DataSource.SelectedIndex = 1; break;
            }



        }
        #endregion

        public Calibration Calibration
        {
            get { return _calibration; }
        }


        void InitGraph()
        {
            bb3QQ2gORc7(Graph.TitleText_Frequency, Graph.AxisText_Frequency);
            bb3QQ2gORc7(Graph.TitleText_Phase, Graph.AxisText_Phase);
        }



        /// <summary>
        /// The difference between the two step fields, which Setdata passes along with each new
        /// point.
        /// </summary>
        int Step
        {
            get { return _stepFrom - _stepTo; }
        }


        /// <summary>
        /// Index 0 maps to Ie and index 1 to Rdbm. Any other index, such as -1, leaves the source
        /// unchanged, but the config is still saved.
        /// </summary>
        void OnClbDataSourceChanged(object sender, EventArgs e)
        {
            switch (cbx_DataSource.SelectedIndex)
            {
                case 0:
                    _config.ClbDataSource = ClbDataSourceType.Ie; break;
                case 1:
                    _config.ClbDataSource = ClbDataSourceType.Rdbm; break;
            }

            _config.Save();
        }


        /// <summary>
        /// True stops any running registration, enters the manual regime, subscribes to raw data,
        /// starts the timer and seeds both levels from UrovF. False unsubscribes, stops and
        /// restarts auto run.
        /// </summary>
        void SetManualMode(bool isHand)
        {
            switch (isHand)
            {
                case true:
                    {
                        if (_planshet.State != ePribrRegState.eprsNone)
                        {
                            _planshet.Stop();
                        }
                        _planshet.RegimeMan();
                        // Each call with true adds one subscription, and only the false branch and
                        // OnStopClick remove one.
                        _planshet.RawDataReceived += OnRawData;

                        _timer.Enabled = true;

                        // The interval is derived only on the first entry, so later entries
                        // into manual mode keep the first computed value.
                        if (!_isIntervalSet)
                        {
                            _isIntervalSet = true;
                            _timer.Interval = (int)MNyIsxykgfU.HsnaE24Hcxf
                                (
                                _planshet.Cfg.Dvsa,
                                _config.PrimaryFilter
                                );
                        }
                        // Both channels start from the same configured level until OnRawData
                        // reports its own values.
                        _levels["0"] = _planshet.Cfg.UrovF;
                        _levels["1"] = _planshet.Cfg.UrovF;

                        return;
                    }
                default:
                    {
                        _timer.Enabled = false;
                        _planshet.RawDataReceived -= OnRawData;

                        _planshet.Stop();


                        _planshet.AutoRun();

                        return;
                    }
            }

        }


        /// <summary>
        /// Drops the record while a run, a save or a pause is active, or while the one-second
        /// timer's interval is zero.
        /// </summary>
        public void Setdata(OneStepRecord r)
        {
            if (_isRunning)
                return;

            if (_isSaving)
                return;

            if (_isPaused)
                return;

            if (o_t1SecForCalibrationTimer.Interval == 0)
                return;

            string phaseDeltaText = null;

            for (int i = 0; i < lv_CalibrationPoints.Items.Count; ++i)
            {
                var item = lv_CalibrationPoints.Items[i];

                // Rows match on frequency text with two decimals, so 3.141 and 3.144 both land on
                // the row "3.14".
                if (item.SubItems[0].Text == r.F.ToString("0.00"))
                {
                    item.SubItems[1].Text = r.T.ToString("0.00");
                    if (phaseDeltaText == null)
                    {
                        // The phase delta is the channel's level minus PhaseGrad. For example,
                        // level 10 and PhaseGrad 2.5 give "7.500". A channel with no key in the
                        // levels map throws here.
                        phaseDeltaText = (_levels[r.NrOscChannel.ToString()] - r.PhaseGrad).ToString("0.000");
                    }

                    // A missing T5035 shows as a single space in both its own column and the delta
                    // column.
                    item.SubItems[2].Text = r.T5035.HasValue ? r.T5035.Value.ToString("0.00") : " ";

                    if (r.T5035.HasValue)
                    {
                        item.SubItems[3].Text = phaseDeltaText;
                    }
                    else
                    {
                        item.SubItems[3].Text = " ";
                    }



                    _currentRow = i;
                    // Updating an existing row ends the call, so only newly appended rows reach
                    // the recording step.
                    return;
                }
            }

            // No matching frequency was found, so a new row is appended with frequency, T and
            // T5035 text.
            lv_CalibrationPoints.Items.Add
                (
                    new ListViewItem(new[] {
                            r.F.ToString("0.00"),
                            r.T.ToString("0.00"),
                            r.T5035.HasValue ? r.T5035.Value.ToString("0.00") : " ",
                            phaseDeltaText
                    })
                );

            _currentRow = lv_CalibrationPoints.Items.Count - 1;

            if (phaseDeltaText == null)
            {
                phaseDeltaText = (_levels[r.NrOscChannel.ToString()] - r.PhaseGrad).ToString("0.000");
            }

            {
                // A missing T5035 is passed as NaN, so the point array always holds two entries.
                var points = new double[] { r.T, r.T5035 == null ? double.NaN : r.T5035.Value };
                var err = new[] { 0.0 };
                // The delta is parsed back from its three-decimal text, so the value passed on
                // carries that rounding.
                var value = new[] { double.Parse(phaseDeltaText) };
                RecordEedSsetVajlnDkjY6Iv1Nd(r.F, points, err, value, Step, r.NrOscChannel);
            }

        }

        /// <summary>
        /// Time-type sources and data arriving during a run are ignored. Otherwise the levels are
        /// taken from the event's urov0 and urov1.
        /// </summary>
        public void OnRawData(object sender, RawDataReceivedEventArgs e)
        {
            if (e.DataSourceType == sb3ebDdiIal.time || e.DataSourceType == sb3ebDdiIal.vremSud)
                return;

            if (_isRunning) return;

            if ((_levels["0"] != e.urov0) || (_levels["1"] != e.urov1))
                _levels["0"] = e.urov0;
            _levels["1"] = e.urov1;
        }


        void EnableControls()
        {
            // The controls may already be disposed when this runs, for example after the form has
            // closed, so the method returns early.
            if (b_Calibrate.IsDisposed)
            {
                return;
            }
            b_Calibrate.Enabled = true;
            b_MergeClbChanges.Enabled = true;
            zgc_Calibration.Enabled = true;
            b_SaveClbr.Enabled = true;
            b_SaveClbr.Text = "Сохранить";
        }
        void DisableControls()
        {
            if (b_Calibrate.IsDisposed)
            {
                return;
            }
            b_Calibrate.Enabled = false;
            b_MergeClbChanges.Enabled = false;
            zgc_Calibration.Enabled = false;

            // Stop stays usable while the other controls are locked.
            b_Stop.Enabled = true;
        }

        void OnStopClick(object sender, EventArgs e)
        {
            // The timer is stopped and the handler removed before the planshet is stopped, so no
            // raw data arrives during the switch back to auto run.
            _timer.Enabled = false;
            _planshet.RawDataReceived -= OnRawData;

            _planshet.Stop();
            _planshet.AutoRun();

            _isRunning = false;
            o_t1SecForCalibrationTimer.Enabled = false;
            _isSaving = false;

            RaBesDm8rgI();


            // All curves are made visible again and share one label, with the legend shown.
            foreach (CurveItem r in zgc_Calibration.GraphPane.CurveList)
            {
                r.IsVisible = true;
                r.Label.Text = "1 - Однохв.";
            }
            zgc_Calibration.GraphPane.Legend.IsVisible = true;

            QW26ofheVzM();

            // The graph is repainted so the visibility and label changes appear.
            zgc_Calibration.Invalidate();


            l_AdjStep1.Text = "";
            lAdjStep2.Text = "";
        }


        /// <summary>
        /// Releases the designer components when disposing, then hands over to the Form base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
