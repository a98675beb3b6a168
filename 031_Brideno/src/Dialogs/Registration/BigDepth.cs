/*
 * Shows live registration readings as large labelled values in a tool window. OnData fills the
 * fixed controls from each raw data event. CurvesByDepthCalculated updates the static Tense and
 * the per-curve controls from depth records, and OnRegistratorDisconnected resets some values to
 * "--". OrderControls applies visibility from Reg3Config.Instance.BigDepthSettings and recreates
 * one control per line curve flagged ShowInWindow; it runs on Load, in ShowWindow, in
 * UpDateControls and after each context-menu change. Tense and RecInterval are static, so all
 * instances share them and other code can set them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    public partial class BigDepth : Form
    {

        public BigDepth(Registration3.IRegistration registration)
        {
            InitializeComponent();

            // Places the window 3 pixels from the right edge of the primary screen and 25 pixels
            // from the top. It reads Width, so it must run after InitializeComponent has applied
            // the resource sizes.
            this.Left = Screen.PrimaryScreen.Bounds.Width - this.Width - 3;
            this.Top = 25;

            // The configured depth unit's name in lower case is added only to the depth, speed and
            // last-mark labels; the other labels keep the units written in their fixed texts.
            // These assignments replace the ValueName texts set by the designer.
            string units = Reg3Config.Instance.DepthUnits.ToString().ToLower();

            Depth_bigValueControl.ValueName =
                 "Depth, ".Loc("Глубина, ", "Dərinlik, ") + units;

            Speed_bigValueControl.ValueName =
                ("Speed, " + units + "/h").Loc("Скорость, " + units + "/ч", "Sürət, " + units + "/h");

            MM_bigValueControl.ValueName =
                 "Last MM depth, ".Loc("Последняя метка, ", "Son nişan, ") + units;

            Nabeg_bigValueControl.ValueName =
                "Nabeg".Loc("Набег, см", "İşləmə");

            Tense_bigValueControl.ValueName =
                "Tense".Loc("Натяжение, кг", "Gərilmə");

            LowDepth_bigValueControl.ValueName =
                 "Low depth".Loc("Глубина нижней точки, м", "Aşağı nöqtənin dərinliyi");

            Time_bigValueControl.ValueName =
                "Time".Loc("Время", "Zaman");

            RecInterval_bigValueControl.ValueName =
                "Record interval".Loc("Интервал записи, м", "Cari qeydiyyat intervalı");

            powerBigValueControl1.ValueName = "Tool Power".Loc("Питание прибора");

            // Registration must be set before Load runs OrderControls, because Plt reads
            // Registration.Planshet.
            Registration = registration;
        }

        /// <summary>
        /// Read on every access, so it always reflects the Planshet the registration holds at that
        /// moment.
        /// </summary>
        Brideno.Registration.Planshet Plt { get { return (Registration.Planshet); } }

        /// <summary>
        /// Can be called repeatedly: it clears the curve panel's controls and row styles before
        /// adding new ones, and rows restart at 0.
        /// </summary>
        void OrderControls()
        {
            var window_settings = Reg3Config.Instance.BigDepthSettings;

            Depth_bigValueControl.Visible = window_settings.ShowDepth;
            Speed_bigValueControl.Visible = window_settings.ShowSpeed;
            MM_bigValueControl.Visible = window_settings.ShowLastMM;
            Nabeg_bigValueControl.Visible = window_settings.ShowNabeg;
            Tense_bigValueControl.Visible = window_settings.ShowTense;
            LowDepth_bigValueControl.Visible = window_settings.LowDepth;
            Time_bigValueControl.Visible = window_settings.Time;
            RecInterval_bigValueControl.Visible = window_settings.RecInterval;

            powerBigValueControl1.Visible = window_settings.ShowPower;



            // The recreated curve controls start without values and show nothing until the next
            // CurvesByDepthCalculated.
            Curves_tableLayoutPanel.Controls.Clear();
            Curves_tableLayoutPanel.RowStyles.Clear();

            int row = 0;

            foreach (var curve in Plt.LineCurves.Where(c => c.ShowInWindow))
            {
                string curve_name = curve.Name;

                // The unit is appended only when it is not blank; a curve named A with unit B is
                // labelled "A, B".
                if (curve.Unit.Trim().Length > 0)
                {
                    curve_name += ", " + curve.Unit;
                }

                // Tag keeps the LineCurve so CurvesByDepthCalculated can find the curve behind
                // each control.
                var bv = new Brideno.Controls.Registration.BigValueControl()
                {
                    ValueName = curve_name,
                    Color = curve.LineColor,
                    Tag = curve
                };


                Curves_tableLayoutPanel.Controls.Add(bv, 0, row);

                row++;
            }

        }

        /// <summary>
        /// Only speed, nabeg, low depth and depth go back to "--", and the direction glyph and
        /// power display are cleared; last mark, tension, time and record interval keep their last
        /// text.
        /// </summary>
        public void OnRegistratorDisconnected()
        {
            Depth_bigValueControl.WingValue = "";
            powerBigValueControl1.SetPowerState(null);

            Speed_bigValueControl.Value
                =  Nabeg_bigValueControl.Value
                =  LowDepth_bigValueControl.Value
                =  Depth_bigValueControl.Value = "--";
        }

        /// <summary>
        /// Keeps its last value when a record carries no tension, and is displayed only by OnData.
        /// </summary>
        public static double Tense { get; set; }

        /// <summary>
        /// Tension lookup order, first hit wins: curve data "Tense", then "Натяжение", then the raw
        /// channel named by TenseResultChannel (trimmed, lower case), or "k_tense" when that
        /// setting is blank.
        /// </summary>
        public void CurvesByDepthCalculated(object sender, Brideno.NewDataAtDepthEventArgs e)
        {
            double tense = 0;
            string tense_curve = "k_tense";

            if (Reg3Config.Instance.TenseResultChannel.Trim().Length > 0)
            {
                tense_curve = Reg3Config.Instance.TenseResultChannel.Trim().ToLower();
            }

            if (e.Record.CurvesData.TryGetValue("Tense", out tense))
            {
                Tense = tense;
            }
            else if (e.Record.CurvesData.TryGetValue("Натяжение", out tense))
            {
                Tense = tense;
            }
            else if (e.Record.Chanels.TryGetValue(tense_curve, out tense))
            {
                Tense = tense;
            }

            foreach (var v in Curves_tableLayoutPanel.Controls)
            {
                if (v is Brideno.Controls.Registration.BigValueControl)
                {
                    var bv = v as Brideno.Controls.Registration.BigValueControl;

                    var curve = bv.Tag as Brideno.Registration.LineCurve;

                    if (curve != null && e.Record.CurvesData.ContainsKey(curve.Name))
                    {
                        string val = curve.GetTableValueText(e.Record);

                        if (val.ToLower() != "nan" && val.ToLower() != "не\u00A0число")
                        {
                            bv.Value = val;
                        }
                    }
                }
            }

        }

        public void UpDateControls()
        {
            OrderControls();
        }

        /// <summary>
        /// Shown by OnData with two decimals.
        /// </summary>
        public static decimal RecInterval { get; set; }

        public Registration3.IRegistration Registration { get; }

        UIState GetPowerState(RawDataReceivedEventArgs e)
        {
            var cfg = Registration.PriborCfg;

            var inputs = e.RegistredData.Chanels;

            // True only when external power is V3_50Hz and UseTalrezoFor50Hz is off; in that case
            // Secondary mode falls through to the k_aktor branch.
            bool av3_not50Hz = Reg3Config.Instance.V3ExtPowerMode == V3ExtPowerMode.V3_50Hz && Reg3Config.Instance.UseTalrezoFor50Hz == false;

            if (cfg.PowerMode == ToolPowerMode.Primary)
            {
                return new UIState()
                {
                    U = (decimal)e.RegData.U,
                    I = (decimal)e.RegData.I
                };
            }
            else if (cfg.PowerMode == ToolPowerMode.Secondary && !av3_not50Hz)
            {
                // In secondary mode, missing talrezo channels give null; there is no fallback to
                // k_aktor.
                if (inputs.ContainsKey("talrezo_u") && inputs.ContainsKey("talrezo_i"))
                {
                    return new UIState()
                    {
                        U = (int)inputs["talrezo_u"],
                        I = (int)inputs["talrezo_i"]
                    };
                }
            }
            else
            {
                if (inputs.ContainsKey("k_aktor_u") && inputs.ContainsKey("k_aktor_i"))
                {
                    return new UIState()
                    {
                        U = (int)inputs["k_aktor_u"],
                        I = (int)inputs["k_aktor_i"]
                    };
                }
            }

            return null;
        }

        public void OnData(object sender, RawDataReceivedEventArgs e)
        {
            // Events that arrive after disposal are ignored, so they never touch disposed
            // controls.
            if (IsDisposed)
            {
                return;
            }

            // One of two glyphs marks the direction of travel: positive speed gives the first, and
            // zero or negative speed gives the second. No glyph is shown when the rounded speed is
            // 0.
            string sp_sym = e.RegData.Speed > 0 ? "\uF0EA" : "\uF0E9";

            if (e.RegData.RoundedSpeed == 0)
            {
                sp_sym = "";
            }

            Depth_bigValueControl.Value = e.RegData.Depth_M.ToString("0.00");
            // Depth is drawn green while Speed is negative, and dark slate gray otherwise.
            Depth_bigValueControl.Color = e.RegData.Speed < 0 ? Color.Green : Color.DarkSlateGray; ;
            // Low depth is depth plus the device length; for example, 1000.00 with a length of
            // 12.5 gives 1012.50.
            LowDepth_bigValueControl.Value = ((decimal)e.RegData.Depth_M + Registration.Planshet.CurrentDeviceLength).ToString("0.00");
            Depth_bigValueControl.WingValue = sp_sym;

            // Shown as an absolute value; the wing glyph carries the direction.
            Speed_bigValueControl.Value = Math.Abs(e.RegData.RoundedSpeed).ToString();
            // Divided by 100, so a LastMMDepth of 123456 is shown as 1234.56.
            MM_bigValueControl.Value = ((decimal)e.RegData.LastMMDepth / 100m).ToString();
            Nabeg_bigValueControl.Value = e.RegData.Nabeg.ToString();
            Tense_bigValueControl.Value = Tense.ToString("0.0");
            // Shows the local clock at each data event, not a time taken from the data.
            Time_bigValueControl.Value = System.DateTime.Now.ToLongTimeString();
            RecInterval_bigValueControl.Value = RecInterval.ToString("0.00");

            var ps = GetPowerState(e);

            powerBigValueControl1.SetPowerState(ps);
        }

        /// <summary>
        /// CheckOnClick toggles Checked before Click is raised, so item.Checked is already the new
        /// state when it is written to the settings property, saved, and applied.
        /// </summary>
        private void OnMenuItemClick(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                var item = sender as ToolStripMenuItem;

                if (item.Tag is PropertyDescriptor)
                {
                    (item.Tag as PropertyDescriptor).SetValue(Reg3Config.Instance.BigDepthSettings, item.Checked);
                    Reg3Config.Save();
                    OrderControls();
                }

            }
        }

        /// <summary>
        /// Rebuilt on each opening so the checks match the current settings. Every settings
        /// property becomes an item, but only bool values set the check. The Curves submenu is
        /// filled when it opens.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            var ws = Reg3Config.Instance.BigDepthSettings;

            contextMenuStrip.Items.Clear();

            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(ws))
            {
                var item = new ToolStripMenuItem(prop.DisplayName);

                item.CheckOnClick = true;

                item.Tag = prop;

                item.Click += new EventHandler(OnMenuItemClick);

                var prop_val = prop.GetValue(ws);

                if (prop_val is bool)
                {
                    item.Checked = (bool)prop_val;
                }

                contextMenuStrip.Items.Add(item);
            }

            var curves_menu = new ToolStripMenuItem("Curves".Loc("Кривые", "Əyrilər"));
            
            curves_menu.DropDownOpening += new EventHandler(CurvesMenuMenuStrip_Opening);

            contextMenuStrip.Items.Add(curves_menu);
        }

        /// <summary>
        /// Lists every line curve, not only the visible ones, with each check taken from
        /// ShowInWindow.
        /// </summary>
        private void CurvesMenuMenuStrip_Opening(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                var item = sender as ToolStripMenuItem;

                item.DropDownItems.Clear();

                foreach (var curve in Plt.LineCurves)
                {
                    var new_item = new ToolStripMenuItem(curve.Name)
                    {
                        CheckOnClick = true,
                        Checked = curve.ShowInWindow,
                        Tag = curve
                    };

                    // Subscribed after Checked is set in the initializer, so the initial state
                    // does not raise the handler.
                    new_item.CheckedChanged += new EventHandler(OnCurveItemCheckChanged);

                    item.DropDownItems.Add(new_item);
                }

            }
        }

        /// <summary>
        /// Changes ShowInWindow on the curve object itself without saving Reg3Config, then rebuilds
        /// the curve panel.
        /// </summary>
        private void OnCurveItemCheckChanged(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                var item = sender as ToolStripMenuItem;

                if (item.Tag is Brideno.Registration.LineCurve)
                {
                    (item.Tag as Brideno.Registration.LineCurve).ShowInWindow = item.Checked;
                    OrderControls();
                }
            }

        }

        /// <summary>
        /// Applies the current layout before handing the form to UIUtils.ShowNotFocused.
        /// </summary>
        public void ShowWindow()
        {
            OrderControls();
            Brideno.UIUtils.ShowNotFocused(this);
        }

        private void BigDepth_Load(object sender, EventArgs e)
        {
            OrderControls();
        }

    }
}
