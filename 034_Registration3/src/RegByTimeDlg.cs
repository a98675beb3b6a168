/*
 * Shows incoming registration data against time in a Windows Forms dialog. AddData takes each
 * sample, writes it, blinks the registering label, shows the depth and appends the sample to the
 * current step record. When the interval is zero, a sample carrying new data is acquired at once.
 * TimeRegistring swaps the start and stop buttons and locks the interval and mode controls while
 * registering. ApplyRegMode and the shown/close handlers read the configured time mode: for any
 * non-default mode they stop or start recording themselves and keep the main toolbar disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Media;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Registration3
{
    public partial class RegByTimeDlg : Form
    {
        /// <summary>
        /// Baseline depth: OnFormShown copies CurrentDepth into it each time the form is shown.
        /// </summary>
        private long depthValue;
        /// <summary>
        /// Last depth received, in centimetres, as fed from DepthCM in AddData.
        /// </summary>
        private long currentDepthValue;
        private RecSession session;
        private MovementDetector movementDetector;
        private string regModeText;
        private Timer pollTimer;
        private OneStepRecord currentRecord;
        private OneStepRecord pendingRecord;
        private RegistredOnPoint currentPoint;
        private bool timeRegistring;
        private Brideno.Registration.Planshet planshet;
        private Brideno.PriborConfig priborConfig;
        private Timer stopBeepTimer;
        private SoundPlayer beepPlayer;
        private Dictionary<string, ZedGraph.RollingPointPairList> curveBuffers;
        private Dictionary<string, ZedGraph.LineItem> curveItems;
        /// <summary>
        /// Grows by one on every AddData call; its parity picks the blink colour of the registering
        /// label.
        /// </summary>
        private int labelToggleCount;
        private DateTime lastUpdateTime;
        private TimeLASAutoWriter timeAutoWriter;
        private long lastDepthValue;
        private DateTime startTime;
        private int depthAccumulator;
        public static int ImmStep;
        private List<RegistredOnPoint> pointList;
        private bool isClosing;
        private static StreamWriter logWriter;
        private static int StepCounter;
        private bool closeRequested;
        private List<OneStepRecord> addedRecords;
        private FileStream logStream;
        private string logFileName;
        private IContainer components;
        private ZedGraph.ZedGraphControl graphControl;
        private ToolStripContainer toolStripContainer;
        private CheckedListBox curveList;
        private ToolStrip mainToolStrip;
        private ToolStripButton startButtonItem;
        private ToolStripButton stopButtonItem;
        private NumericUpDown intervalBox;
        private System.Windows.Forms.Label timeSkLabel;
        private GroupBox settingsGroup;
        private Button exportButton2;
        private Button closeButton;
        private Brideno.Controls.EnumCombpBox modeCombo;
        private ToolStrip secondaryToolStrip;
        private ToolStripLabel registeringLabel;
        private GroupBox stabilityGroup;
        private System.Windows.Forms.Label stabilityLabel;
        private CheckBox autoModeCheck;
        private ToolStripLabel depthLabelItem;
        private ToolStripSeparator separator1;
        private Button resetButton;
        private Button exportButton;
        private ToolStripSeparator separator2;
        private ToolStripLabel elapsedLabel;
        private Timer refreshTimer;
        private ToolStripSeparator separator3;
        private NumericUpDown stabilityNumeric;
        private System.Windows.Forms.Label stabilitySecLabel;
        private CheckBox autoCheck;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private Panel leftPanel;
        private Button saveButton;
        private Panel contentPanel;
        private static RegByTimeDlg activeInstance;

        private long GetDepthValue()
        {
            return depthValue;
        }

        private void SetDepthValue(long value)
        {
            depthValue = value;
        }

        /// <summary>
        /// The setter takes centimetres and shows metres with two decimals, so 12345 is displayed
        /// as 123.45 followed by the unit suffix.
        /// </summary>
        public long CurrentDepth
        {
            get { return currentDepthValue; }
            set
            {
                currentDepthValue = value;
                SetToolStripItemText(depthLabelItem, ConcatThree(
                    LocalizeText(LookupResource(52574), LookupResource(52592), Resources2.Strings.GetString(52614)),
                    (LongToDecimal(value) / new decimal(100)).ToString("f2"),
                    " м"));
            }
        }

        /// <summary>
        /// True disables Start, enables Stop, shows the registering text and enables the elapsed
        /// label; false reverses this and clears the text. The interval and mode controls stay
        /// locked for the whole run.
        /// </summary>
        public bool TimeRegistring
        {
            get { return timeRegistring; }
            set
            {
                timeRegistring = value;
                SetToolStripItemEnabled(startButtonItem, !value);
                SetToolStripItemEnabled(stopButtonItem, value);
                SetToolStripItemText(registeringLabel, value ? LocalizeText(Resources2.Strings.GetString(9178), Resources2.Strings.GetString(9200), LookupResource(9216)) : "");
                elapsedLabel.Enabled = value;
                SetControlEnabled(intervalBox, !value);
                SetControlEnabled(modeCombo, !value);
            }
        }

        public Brideno.Registration.Planshet Planshet
        {
            get { return planshet; }
            set { planshet = value; }
        }

        public Brideno.PriborConfig Cfg
        {
            get { return priborConfig; }
            set { priborConfig = value; }
        }

        private RegByTimeMode GetRegByTimeMode()
        {
            return ((Reg3Config)GetConfig()).RegByTimeMode;
        }

        /// <summary>
        /// The value lives on pollTimer in milliseconds, while the box shows seconds: 2500 ms
        /// appears as 2.5.
        /// </summary>
        public int TimeSkMs
        {
            get { return pollTimer.Interval; }
            set
            {
                SetTimerInterval(pollTimer, value);
                intervalBox.Value = IntToDecimal(value) / new decimal(1000);
            }
        }

        public int StabTimeSec
        {
            get { return movementDetector.StabTimeSec; }
            set { SetStabTime(movementDetector, value); }
        }

        /// <summary>
        /// Plays the beep once, then stops its own timer so the tick does not repeat.
        /// </summary>
        private void OnBeepTimerTick(object sender, EventArgs e)
        {
            beepPlayer.Play();
            stopBeepTimer.Stop();
        }

        /// <summary>
        /// The title is the stored mode text plus the enum name of the configured mode. Any
        /// non-default mode stops registration and disables the main toolbar, so manual start and
        /// stop are unavailable; only the default mode re-enables it.
        /// </summary>
        public void ApplyRegMode()
        {
            autoModeCheck.Checked = GetRegByTimeStretchToDepth(GetConfig());
            SetControlText(this, string.Concat(regModeText, "(Time Mode:", (string)GetEnumNameOf(GetRegByTimeMode())));
            if (GetRegByTimeMode() != default(RegByTimeMode))
            {
                Stop();
                mainToolStrip.Enabled = false;
            }
            else
            {
                mainToolStrip.Enabled = true;
            }
        }

        /// <summary>
        /// The beep timer is cancelled only when a stop-beep time is configured. Recording is
        /// stopped and the form hidden only while recording in a non-default mode; otherwise
        /// nothing else happens here.
        /// </summary>
        private void OnCloseClicked(object sender, EventArgs e)
        {
            if (GetStopBeepTime(GetConfig()) != 0)
            {
                stopBeepTimer.Stop();
            }
            if (IsRecording() && GetRegByTimeMode() != default(RegByTimeMode))
            {
                Stop();
                this.Hide();
            }
        }

        /// <summary>
        /// Stopping before starting makes the beep countdown begin afresh on every show. Recording
        /// starts automatically only when the configured mode is non-default.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e)
        {
            SetDepthValue(CurrentDepth);
            if (((Reg3Config)GetConfig()).StopBeepTime != 0)
            {
                stopBeepTimer.Stop();
                StartTimer(stopBeepTimer);
            }
            if (IsRecording() && GetRegByTimeMode() != default(RegByTimeMode))
            {
                Start();
                base.Show();
            }
        }

        private ZedGraph.GraphPane GetGraphPane()
        {
            return (ZedGraph.GraphPane)GetGraphPane(graphControl);
        }

        /// <summary>
        /// X values on the axis are OLE Automation dates; each label is the long time-of-day string
        /// of that instant.
        /// </summary>
        public string XScaleFormatEvent(ZedGraph.GraphPane pane, ZedGraph.Axis axis, double val, int index)
        {
            DateTime value = DateFromOADate(val);
            return value.ToLongTimeString();
        }

        /// <summary>
        /// Returns early once the form is disposed or closing, so late samples never touch released
        /// controls.
        /// </summary>
        public void AddData(RegData rd, RegistredData d, bool hasNewData)
        {
            if (this.IsDisposed || isClosing)
            {
                return;
            }
            WriteRegData(rd);
            // Even counts give red and odd counts give indian red, so the label alternates on
            // every sample.
            SetToolStripItemForeColor(registeringLabel, labelToggleCount++ % 2 == 0 ? GetRedColor() : GetIndianRedColor());
            CurrentDepth = d.DepthCM;
            AddOneStepRecordData(currentRecord, d);
            // The non-short-circuit & evaluates both operands. A zero interval means every sample
            // flagged as new is acquired immediately.
            if (DecimalIsEqual(intervalBox.Value, decimal.Zero) & hasNewData)
            {
                AcquireRecord();
            }
        }

        /// <summary>
        /// Reads the stability box as a number of seconds.
        /// </summary>
        private double GetStabilitySeconds()
        {
            return (double)DecimalToDouble(GetNumericUpDownValue(stabilityNumeric));
        }

        private double GetStabilityOADate()
        {
            // Seconds become ticks at 10,000,000 per second, and the cast drops fractions: 2.7 s
            // gives 20,000,000 ticks. Below one day, ToOADate treats this as a time of day, so 2 s
            // becomes 2/86400 of a day. That makes it comparable with the OA-date axis values.
            DateTime value = new DateTime((long)GetStabilitySeconds() * 10L * 1000L * 1000L);
            return value.ToOADate();
        }
    }
}
