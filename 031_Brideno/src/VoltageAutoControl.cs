/*
 * Keeps a device's supply voltage near a configured target by stepping the registrator output up
 * or down. Start loads a per-device XML config, or asks the user to create one, then shows the
 * status form. Each incoming reading goes through one of the SetData overloads, which extract the
 * device-side voltage, run it through the configured expression and pass it to the core
 * SetData(int, int, int). That core method averages readings in batches. When the average leaves
 * the tolerance band, it publishes NewU, NewI and NeedToSet for the caller to read after each
 * call. Error latches on the first extraction failure and makes the extracting overloads ignore
 * all later data.
 */
using Brideno;
using Brideno.Controls.Registrators;
using Brideno.Parser;
using Brideno.Plugins;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Brideno
{
    [ComVisible(true)]
    public class VoltageAutoControl : IVoltageAutoControl
    {
        #region Var

        /// <summary>
        /// Starts with defaults and is replaced by Start or by an accepted config dialog; every
        /// control decision reads it.
        /// </summary>
        private VoltageControlConfig cfg = new VoltageControlConfig();
        private Brideno.Plugins.AVCForm form;
        /// <summary>
        /// Device voltages collected since the last evaluation; emptied after each evaluation and
        /// whenever correction is suspended.
        /// </summary>
        private List<int> AccumData = new List<int>();
        /// <summary>
        /// Makes the first reading after StartWork send the starting voltage and current limit
        /// instead of a correction.
        /// </summary>
        private bool FirstCall = true;
        private bool _Working = false;
        public bool Working
        {
            get { return _Working; }
            set { _Working = value; }
        }

        private string WorkDir
        {
            get
            {
                return Path.Combine(RegPaths.App, "AvtoVoltageConfig");
            }
        }

        private string ConfigFileName
        {
            get
            {
                // One file per device, so PriborName must be set before this is read.
                return WorkDir + @"\" + PriborName + ".xml";
            }
        }

        string _PriborName = "Unknown";
        public string PriborName
        {
            get
            {
                return _PriborName;
            }
            set
            {
                _PriborName = value;
            }
        }

        /// <summary>
        /// Set true on the first reading and when a correction is due, cleared on each later
        /// unsuspended reading, so it is meaningful right after a SetData call.
        /// </summary>
        public bool NeedToSet
        {
            get { return _NeedToSet; }
        }
        bool _NeedToSet;

        public int NewU
        {
            get { return _NewU; }
        }
        public int NewI
        {
            get { return _NewI; }
        }
        private int _NewU;
        private int _NewI;


        private bool _SuspendAutoCorrection = false;
        public bool SuspendAutoCorrection
        {
            get
            {
                return _SuspendAutoCorrection;
            }
            set
            {
                _SuspendAutoCorrection = value;
                if (form != null && !form.IsDisposed)
                {
                    form.Main_groupBox.Enabled = !value;
                }
                // Drops a partly filled batch so the first average after resuming uses only new
                // readings.
                if (_SuspendAutoCorrection)
                {
                    AccumData.Clear();
                }
            }
        }

        #endregion

        public override string ToString()
        {
            return "Voltage Auto Control";
        }

        public VoltageAutoControl()
        {
            // The config folder must exist before Save writes the per-device file into it.
            if (!Directory.Exists(WorkDir))
            {
                Directory.CreateDirectory(WorkDir);
            }
            this.form = new Brideno.Plugins.AVCForm();
            // The form's SetParams event opens the settings dialog through ChangeParams.
            this.form.SetParams += OnsetParams;
        }

        private void OnsetParams(object sender, EventArgs e)
        {
            ChangeParams();
        }

        public void ChangeParams()
        {
            // Edits a clone so cancelling the dialog leaves the live config untouched; only OK
            // replaces it and writes it to disk.
            VoltageControlConfig config = cfg.GetClone();
            if (GetFormForConfig(config).ShowDialog(this.form) == DialogResult.OK)
            {
                cfg = config;
                cfg.Save(ConfigFileName);
            }
        }

        private ConfigForm GetFormForConfig(VoltageControlConfig config)
        {
            ConfigForm f = new ConfigForm(config, false, PropertySort.Alphabetical);
            f.Text = "Управление питанием для " + this.PriborName;
            return f;
        }

        private bool CreateNewConfig()
        {
            VoltageControlConfig config = new VoltageControlConfig();
            if (GetFormForConfig(config).ShowDialog() == DialogResult.OK)
            {
                cfg = config;
                config.Save(ConfigFileName);
                return true;
            }
            else
            {
                return false;
            }
        }

        private void StartWork()
        {
            this.Working = true;
            // Resetting FirstCall makes the next reading send StartU and MaxI.
            this.FirstCall = true;
            if (form != null)
            {
                form.SetCaption(this.PriborName);
            }
            form.Show();
        }

        public bool Start(string priborName)
        {
            // Assigned before anything else because ConfigFileName is built from it.
            this._PriborName = priborName;

            try
            {
                if (File.Exists(ConfigFileName))
                {
                    cfg = VoltageControlConfig.LoadFromFile(ConfigFileName);
                    StartWork();
                    return true;
                }
                else
                {
                    if (MessageBox.Show("Не найдены настройки для управления питанием для " + this.PriborName + ".\r\nНастроить сейчас?", this.ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        if (CreateNewConfig())
                        {
                            StartWork();
                            return true;
                        }
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any load or dialog failure is shown to the user and reported as false, the same
                // result as a declined setup.
                MessageBox.Show(e.Message);
                return false;
            }
        }

        public void Stop()
        {
            // With Working false the core SetData still forwards readings to the form but stops
            // accumulating them, so no correction is computed.
            this.Working = false;
            if (form != null)
            {
                form.RealClose = true;
                form.Close();
            }
        }

        private int GetAvgVoltage()
        {
            // Needs at least count readings in AccumData. Example: last four readings 10, 14, 12,
            // 30 sort to 10, 12, 14, 30; dropping the ends leaves (12 + 14) / 2 = 13, using
            // integer division.
            int count = 4; // Скользящее среднее с периодом count, после сортировки удаляю
                           // одно максимальное и одно минимальное значения
            List<int> tmp = AccumData.GetRange(AccumData.Count - count, count);
            tmp.Sort();
            tmp.RemoveAt(0);
            tmp.RemoveAt(tmp.Count - 1);
            int res = 0;
            foreach (int t in tmp)
            {
                res += t;
            }
            return res / tmp.Count;
        }

        /// <summary>
        /// Latched by the first failed voltage extraction; nothing in this class resets it.
        /// </summary>
        private bool Error = false;

        public void SetData(int ModAData, int ModBData, int U, int I)
        {
            int res = 0;
            if (Error)
            {
                return;
            }
            try
            {
                unsafe
                {
                    // ModBData is used as the address of an int array; VoltageChanel is 1-based,
                    // so channel 1 reads element 0.
                    int* PModB = (int*)ModBData;
                    res = PModB[cfg.VoltageChanel - 1];

                    Dictionary<string, double> parserParams = new Dictionary<string, double>();
                    parserParams.Add("u", res);
                    // The configured expression sees the raw value as u; its result is truncated
                    // to int.
                    res = (int)parser.Parse(cfg.UGetExpr, parserParams);
                }
            }
            catch (Exception e)
            {
                Error = true;
                MessageBox.Show("Error calculating value\r\n" + e.Message);
                return;
            }
            SetData(res, U, I);
        }
        ExpressionParser parser = new ExpressionParser();
        public void SetData(decimal lastU, RegData rd, PriborConfig config)
        {
            if (Error)
            {
                return;
            }
            int priborU = this.GetPriborU(rd, config);
            // GetPriborU returns 0 on failure and sets Error, so this second check keeps that 0
            // from reaching the controller.
            if (Error)
            {
                return;
            }
            SetData(priborU, (int)lastU, rd.I);
        }
        /// <summary>
        /// Any parse failure is passed on to the caller.
        /// </summary>
        private int GetPriborUFromChannel(double PriborChU)
        {
            try
            {
                Dictionary<string, double> parserParams = new Dictionary<string, double>();
                parserParams.Add("u", PriborChU);
                string Expr = cfg.UGetExpr.NormalizeDecimal();
                return (int)parser.Parse(Expr, parserParams);
            }
            catch
            {
                throw;
            }
        }


        private int GetPriborU(RegData rd, PriborConfig config)
        {
            double priborU = 0;
            try
            {
                // A non-blank channel name takes precedence over the numeric index; the name is
                // matched trimmed and lower-cased.
                if (cfg.VoltageChanelCh != null && cfg.VoltageChanelCh.Trim().Length > 0)
                {
                    string ch = cfg.VoltageChanelCh.Trim().ToLower();
                    RegistredData rData = new RegistredData(rd, config, null);
                    // An unknown name leaves the value at 0, which still goes through the
                    // expression.
                    if (rData.Chanels.ContainsKey(ch))
                    {
                        priborU = rData.Chanels[ch];
                    }
                }
                else
                {
                    // Same 1-based index convention as the pointer overload.
                    priborU = rd.DataB[cfg.VoltageChanel - 1];
                }
                return this.GetPriborUFromChannel(priborU);
            }
            catch (Exception e)
            {
                Error = true;
                MessageBox.Show("Error calculating value\r\n" + e.Message);
                return 0;
            }
        }

        public void SetData(int priborU, int U, int I)
        {
            // The form gets every reading, including the first and those taken while correction is
            // suspended.
            form.SetData(priborU, U);

            // Zero current sets NoCirc on the form; any other current clears it.
            if (I == 0)
            {
                this.form.NoCirc = true;
            }
            else
            {
                this.form.NoCirc = false;
            }

            if (FirstCall)
            {
                _NewU = cfg.StartU;
                _NewI = cfg.MaxI;
                _NeedToSet = true;
                FirstCall = false;
            }
            else
            {
                if (!this.SuspendAutoCorrection)
                {
                    // Cleared on every unsuspended reading so a request is visible only for the
                    // call that produced it; while suspended the previous value stays.
                    _NeedToSet = false;
                    if (!Working)
                    {
                        return;
                    }
                    AccumData.Add(priborU);
                    // Nothing changes until AccumFrameCount readings are in; GetAvgVoltage then
                    // uses only the last four of them.
                    if (AccumData.Count >= cfg.AccumFrameCount)
                    {
                        int avgU = GetAvgVoltage();
                        AccumData.Clear();
                        // With DisaredU 500, average 470, Tolerance 20 and VoltageChangeStep 10: d
                        // = 30 exceeds 20, so the icon is Up, and if the registrator currently
                        // outputs U = 480, NewU becomes 490.
                        int d = cfg.DisaredU - avgU;
                        IconState icon = IconState.None;
                        if (Math.Abs(d) > cfg.Tolerance)
                        {
                            _NeedToSet = true;
                            int dU = 0;
                            if (d > 0) { dU = cfg.VoltageChangeStep; icon = IconState.Up; }
                            else if (d < 0) { dU = -cfg.VoltageChangeStep; icon = IconState.Down; }
                            // The step is applied to the current output U, not to the measured
                            // average, and it is one step per batch whatever the size of the
                            // deviation.
                            _NewU = U + dU;
                            this._NewI = cfg.MaxI;
                            // Clamped to 0..MaxRegistratorU; reaching the upper bound shows the
                            // Max icon instead of Up.
                            if (_NewU <= 0) _NewU = 0;
                            if (_NewU > cfg.MaxRegistratorU)
                            {
                                _NewU = cfg.MaxRegistratorU;
                                icon = IconState.Max;
                            }
                        }
                        // Within tolerance the icon is reset to None.
                        form.SetIcon(icon);
                    }
                }
            }
        }
    }
}
