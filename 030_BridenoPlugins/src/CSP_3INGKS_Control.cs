/*
 * Keeps a CSP_3INGKS_Config in step with a panel of WinForms inputs. The config constructor fills
 * the inputs from the config and only then enables write-back. After that, each edit copies all
 * inputs into the config, sends the command and saves it. SetData shows status and counter bytes
 * from a RegData buffer, and OnCounter moves the progress bar from the registrator's counter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class CSP_3INGKS_Control : UserControl
    {
        /// <summary>
        /// Starts true so the ValueChanged events raised while InitializeComponent and UpdateGUI
        /// set values do not write back into Config. Only the config constructor clears it, so
        /// edits on a control built without a config are ignored.
        /// </summary>
        bool lockUpdate = true;
        CSP_3INGKS_Config Config;
        public CSP_3INGKS_Control()
        {
            lockUpdate = true;
            InitializeComponent();
        }

        public CSP_3INGKS_Control(CSP_3INGKS_Config config) : this()
        {
            Config = config;
            UpdateGUI();
            lockUpdate = false;
        }

        public string GetErrStr(int code)
        {
            switch (code)
            {
                case 0:
                    return "Норма";
                case 1:
                    return "Ошибка АЦП";
                case 2:
                    return "Ошибка ИОН";
                default:
                    return "";
            }
        }

        public Color GetErrColor(int code)
        {
            switch (code)
            {
                case 0:
                    return Color.Green;
                case 1:
                    return Color.Red;
                case 2:
                    return Color.Yellow;
                default:
                    return Color.Black;
            }
        }

        private void UpdateData()
        {
            Config.GKSTest = GKS_Test.Checked;
            Config.GksGain = (int)GKS_Gain.Value;
            Config.ISNGKS_Porog = (int)ISNGKS_Porog.Value;
            Config.ISNGKS_Koef = (int)ISNGKS_Koef.Value;
            Config.ISNGKS_Generator = check_generator.Checked;
            // testTime has two decimal places, but the cast truncates, so 5.75 is stored as 5.
            Config.Time = (int)testTime.Value;
            Config.ISGKS_Test = check_speedControl.Checked;
            Config.ISNGKS_Dalay = (int)ISNGKS_Delay.Value;
        }

        private void UpdateGUI()
        {
            // Config values must lie within the designer ranges (gain 0–255, delay 0–64, time
            // 1–300), or setting NumericUpDown.Value throws.
            GKS_Test.Checked = Config.GKSTest;
            GKS_Gain.Value = Config.GksGain;
            ISNGKS_Delay.Value = Config.ISNGKS_Dalay;
            ISNGKS_Porog.Value = Config.ISNGKS_Porog;
            ISNGKS_Koef.Value = Config.ISNGKS_Koef;
            check_speedControl.Checked = Config.ISGKS_Test;
            check_generator.Checked = Config.ISNGKS_Generator;
            testTime.Value = Config.Time;
            // The bar counts 40 ticks per time unit, so a time of 5 gives a maximum of 200.
            progressBar.Maximum = Config.Time * 40;
        }

        public void SetData(RegData rd)
        {
            int err = 0;
            // A buffer too short for the byte leaves err at 0, which shows as "Норма" in green.
            if (rd.DataB.Length > 29)
                err = rd.DataB[29];
            labErrGKS.Text = GetErrStr(err);
            labErrGKS.BackColor = GetErrColor(err);
            int err2 = 0;
            if (rd.DataB.Length > 30)
                err2 = rd.DataB[30];
            labErrGKS2.Text = GetErrStr(err2);
            labErrGKS2.BackColor = GetErrColor(err2);
            if (rd.DataB.Length > 32)
                labGKS.Text = System.Convert.ToString((int)rd.DataB[32], 16).ToUpper();
            if (rd.DataB.Length > 289)
                labelTestISNCounter.Text = System.Convert.ToString((int)rd.DataB[289], 16).ToUpper();
        }

        public void OnCounter(object sender, EventArgs e)
        {
            // Counts above Maximum are skipped, which leaves the bar at its last value instead of
            // letting ProgressBar throw.
            if (Registrator.Current != null && Registrator.Current.CurrentCouner <= progressBar.Maximum)
                progressBar.Value = Registrator.Current.CurrentCouner;
        }

        private void ValueChanged(object a, EventArgs b)
        {
            if (!lockUpdate)
            {
                // All inputs are copied before sending, so the command carries the current values,
                // not only the edited one.
                UpdateData();
                Config.SendComand();
                Config.Save();
            }            
        }

        private void ButtonClick(object a, EventArgs b)
        {
            // Only the time is re-read here, and nothing is saved.
            Config.Time = (int)testTime.Value;
            progressBar.Maximum = Config.Time * 40;
            Config.SendComand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            
            base.Dispose(disposing);
        }
    }
}
