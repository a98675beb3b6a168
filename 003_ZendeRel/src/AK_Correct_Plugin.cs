/*
 * A plugin that loads per-tablet reference amplitudes in Activate and builds its control in
 * GetAcControl. Activate must run first, because the parameters are null until then. Control
 * events toggle correction, save new reference values and push a threshold to the active acoustic
 * window. On each calculation that brings new data, Calc smooths the two windows' amplitudes and
 * times through a shared Filter. It derives attenuations and a class from them and writes the
 * results into named channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Brideno;
using Brideno.Registration;

namespace ZendeRel
{
    public class AK_Correct: Brideno.BasePlugin
    {
        /// <summary>
        /// Held per instance, so each instance keeps the control it created last.
        /// </summary>
        AK_Correct_Control AK_Correct_Control;
        /// <summary>
        /// Stays null until Activate. GetAcControl and every handler dereference it.
        /// </summary>
        private AKCorrectParams EtalonParams = null;
        /// <summary>
        /// Keeps a separate sliding history per name for the plugin's lifetime, so each call to
        /// Calc extends earlier history.
        /// </summary>
        private Filter F = new Filter();
        private string ParamsFile => Path.Combine(Brideno.RegPaths.UserDeviceSettingsPath, Planshet.Name + "_AKCorrectParams.xml");
        /// <summary>
        /// A new control is built on each call. The check box can only be used once reference
        /// values exist, and the window's own threshold control is disabled while correction is on.
        /// </summary>
        public override object GetAcControl(object param)
        {
            AK_Correct_Control = new AK_Correct_Control();
            AK_Correct_Control.Correction_checkBox.Checked = EtalonParams.Enabled;
            AK_Correct_Control.CorrectPressed += AK_Correct_Control_CorrectPressed;
            AK_Correct_Control.CorrectionOnOffChanged += AK_Correct_Control_CorrectionOnOffChanged;
            AK_Correct_Control.DoubleClicked += AK_Correct_Control_DoubleClicked;
            AK_Correct_Control.Correction_checkBox.Enabled = EtalonParams.Inited;

            var awnd = GlobalUI.ActiveAcousticWindow;

            if (awnd != null)
            {
                awnd.EnablePorogControl(!EtalonParams.Enabled);

                if (EtalonParams.Inited)
                {
                    awnd.SetPorog((int)Porog);
                }
            }
            return AK_Correct_Control;
        }

        private void AK_Correct_Control_DoubleClicked(object sender, EventArgs e)
        {
            MessageBox.Show("Текущие значения коррекции:\r\n\n" + EtalonParams.ToString(), "Акустика");
        }

        /// <summary>
        /// Persists the new state at once. Correction on pushes Porog. Correction off uses the
        /// fixed 3.5 model without the L1 squared divisor: U0=8191 and L1=1 give 8191/1.496/16,
        /// about 342.
        /// </summary>
        private void AK_Correct_Control_CorrectionOnOffChanged(object sender, EventArgs e)
        {
            EtalonParams.Enabled = AK_Correct_Control.Correction_checkBox.Checked;
            EtalonParams.Save(ParamsFile);

            var awnd = Brideno.GlobalUI.ActiveAcousticWindow;

            if (awnd != null)
            {
                awnd.EnablePorogControl(!EtalonParams.Enabled);

                if (EtalonParams.Enabled)
                    awnd.SetPorog((int)Porog);
                else
                {
                    var res = U0 / Math.Pow(10, 3.5 * L1 / 20);
                    awnd.SetPorog((int)(res / 16));
                }
            }
        }

        /// <summary>
        /// Does nothing when no acoustic window data exist, and warns unless exactly two windows
        /// are present.
        /// </summary>
        private void AK_Correct_Control_CorrectPressed(object sender, EventArgs e)
        {
            var cacp = Brideno.GlobalUI.ActiveAcousticWindow?.CurrentCalcAcParamsData;
            
            if (cacp != null)
            {
                var test = cacp.CloneXml() as List<CalcAcParamsData>;

                if (test != null && test.Count == 2)
                {
                    if (MessageBox.Show("Вы действительно ходите сохранить текущие показания как опорные?", "Акустика", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Enabled is set before Checked. If Checked actually changes, the check
                        // box handler runs first, saving and pushing a threshold from the old
                        // amplitudes; SaveEtalonValues then replaces them.
                        AK_Correct_Control.Correction_checkBox.Checked = EtalonParams.Enabled = true;
                        SaveEtalonValues(test);
                    }
                }
                else
                    MessageBox.Show("Невозможно сохранить значения. Не указаны окна либо нет сигнала", "Акустика", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public override void Activate(string argument, Brideno.Registration.Planshet plt, Brideno.PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // A missing or unreadable file yields a default instance: not enabled, not
            // initialised, and both amplitudes zero.
            EtalonParams = AKCorrectParams.Load(ParamsFile);
            if (EtalonParams == null)
            {
                EtalonParams = new AKCorrectParams();
            }
        }

        public override void RegDataReceived(Brideno.RegData raw)
        {
            if (AK_Correct_Control != null)
            {
            }
        }

        public override bool WorkInInterval => true;

        public override void ChannelsCalculated(Brideno.RegistredData data, Brideno.RegData raw)
        {
            // Frames without new data are skipped, so the filters are not fed repeated values.
            if (!raw.HasNewData) return;
            var cacp = Brideno.GlobalUI.ActiveAcousticWindow?.CurrentCalcAcParamsData;
            if (cacp != null && cacp.Count == 2)
                Calc(cacp, data.Chanels);
        }

        private double MaxAcp
        {
            get
            {
                // Fallback maximum used while no registrator is connected.
                double res = 8191;
                if (Brideno.Registrator.CurrentConnected)
                    res = Brideno.Registrator.Current.MaxAcValue;
                return res;
            }
        }

        private double U0
        {
            get
            {
                return MaxAcp;
            }
        }

        private double L1
        {
            get
            {
                return Planshet.AcWinsParams.L1;
            }
        }

        private double L2
        {
            get
            {
                return Planshet.AcWinsParams.L2;
            }
        }

        private double S
        {
            get
            {
                return Planshet.AcousticBase;
            }
        }

        private double Porog
        {
            get
            {
                // Recomputed on every access from the current U0, L1 and S, so it follows
                // configuration changes.
                return EtalonParams.CalcPorog(U0, L1, S);
            }
        }

        /// <summary>
        /// The first window supplies A1 and the second supplies A2. SetA1A2 may replace both with
        /// model values before they are saved.
        /// </summary>
        private void SaveEtalonValues(List<CalcAcParamsData> p)
        {
            var a1 = p[0].AK_Simple;
            var a2 = p[1].AK_Simple;

            
            EtalonParams.SetA1A2(a1, a2, U0, L1, S);
            if (AK_Correct_Control != null)
                AK_Correct_Control.Correction_checkBox.Enabled = true;

            GlobalUI.ActiveAcousticWindow?.SetPorog((int)Porog);
            EtalonParams.Save(ParamsFile);

        }

        /// <summary>
        /// Takes two window entries, smooths their amplitudes and times, computes attenuations
        /// relative to un and classifies ak1 against uo. It writes thirteen values into ch.
        /// </summary>
        private void Calc(List<CalcAcParamsData> acData, Dictionary<string,double> ch)
        {
            //Инициализация
            double A1o = EtalonParams.A1o;
            double A2o = EtalonParams.A2o;
            double alfa = EtalonParams.CalcAplfa(S);
            bool EtalonEnabled = EtalonParams.Enabled;

            int avgCount = 7, dropCount = 3;

            double ak1 = acData[0].AK_Simple;
            // Clamping to 1 keeps the logarithms below finite and makes the later ak1 > 0 and ak2
            // > 0 checks always pass.
            if (ak1 < 1) ak1 = 1;
            double ak2 = acData[1].AK_Simple;
            if (ak2 < 1) ak2 = 1;

            double ap1 = acData[0].AP_Simple;
            double ap2 = acData[1].AP_Simple;

            double t1 = acData[0].TLMS;
            double t2 = acData[1].TLMS;
            double dt = (t2 - t1) / S;

            // Trimmed mean over the last 7 values, with up to 3 dropped from each end. With 7
            // values this leaves only the median; with 4 values only one pair is dropped.
            ak1 = F.Filt(ak1, "ak1", avgCount, dropCount);
            ak2 = F.Filt(ak2, "ak2", avgCount, dropCount);
            ap1 = F.Filt(ap1, "ap1", avgCount, dropCount);
            ap2 = F.Filt(ap2, "ap2", avgCount, dropCount);

            // Times use a plain average of the last 8 values, with nothing dropped.
            var tt1 = F.Filt(t1, "t1", 8, 0);
            var tt2 = F.Filt(t2, "t2", 8, 0);
            var ddt = F.Filt(dt, "dt", 8, 0);

            //Вычислялка

            double dk1 = double.NaN;
            double dk2 = double.NaN;
            double alfak = double.NaN;
            double dp1 = double.NaN;
            double dp2 = double.NaN;
            double alfap = double.NaN;

            //Расчет порогов

            if (!EtalonEnabled)
            {
                // With correction off, the stored amplitudes and the derived coefficient are
                // ignored in favour of the fixed 3.5 model.
                alfa = 3.5;
                A1o = U0 / Math.Pow(10, alfa * L1 / 20);
                A2o = A1o / Math.Pow(10, alfa * S / 20);
            }
            
            //     Uн=  U0 /10^(ДB1/20)
            //     ДB1=20*LOG(U0/A1o)

            var db1 = 20 * Math.Log10(U0 / A1o);
            // Algebraically this equals A1o*10^(alfa*L1/20).
            var un = U0 / Math.Pow(10, (db1 - alfa * L1) / 20);
            var uo = un / Math.Pow(10, 3.5 *L1 / 20);

            //Расчет Кз
            if (ak1 > 0)
                dk1 = 20 * Math.Log10(un / ak1);

            if (ak2 > 0)
                dk2 = 20 * Math.Log10(un / ak2);

            // Example: un=10000, ak1=1000 and ak2=100 give dk1=20 and dk2=40. With S=0.5, alfak is
            // 40, which the cap below lowers to 30.
            alfak = (dk2 - dk1) / S;

            // Caps alfak at 30 when it exceeds 30 or when dk2 passes 43*L2/1.5.
            if (dk2 > 43 * L2 / 1.5 || alfak > 30)
                alfak = 30;

            var d1 = F.Filt(dk1, "dk1", 8, 0);
            var d2 = F.Filt(dk2, "dk2", 8, 0);
            var d = F.Filt(alfak, "alfak", 8, 0);


            //Расчет Кп
            if (ap1 > 0)
                dp1 = 20 * Math.Log10(un / ap1);

            // A non-positive phase amplitude leaves its value NaN. The filter skips NaN entries
            // and returns NaN only if its whole window is NaN.
            if (ap2 > 0)
                dp2 = 20 * Math.Log10(un / ap2);

            alfap = (dp2 - dp1) / S;
            var p1 = F.Filt(dp1, "dp1", 8, 0);
            var p2 = F.Filt(dp2, "dp2", 8, 0);
            var p = F.Filt(alfap, "alfap", 8, 0);

            double ck = 0;
            double cp = 0;
            // Classes by ak1 as a share of uo. For example, uo=1000 and ak1=400 (40%) give ck=2.
            // Only below 5% is cp set, to 4. If uo is NaN, every comparison fails and both stay 0.
            if (ak1 >= uo * 75 / 100)
            {
                ck = 1;
                cp = 0;
            }
            if (ak1 < uo * 75 / 100 && ak1 >= uo * 32 / 100)
            {
                ck = 2;
                cp = 0;
            }
            if (ak1 < uo * 32 / 100 && ak1 >= uo * 5 / 100)
            {
                ck = 3;
                cp = 0;
            }
            if (ak1 < uo * 5 / 100)
            {
                ck = 4;
                cp = 4;
            }

            // ak1 and ak2 are written after clamping and filtering, not as read.
            ch.Set("ac_t1",tt1);
            ch.Set("ac_t2",tt2);
            ch.Set("ac_dt",ddt);
            ch.Set("ac_ak1",ak1);
            ch.Set("ac_ak2",ak2);
            ch.Set("ac_dk1",d1);
            ch.Set("ac_dk2",d2);
            ch.Set("ac_alfak",d);
            ch.Set("ac_dp1",p1);
            ch.Set("ac_dp2",p2);
            ch.Set("ac_alfap",p);
            ch.Set("ac_ck", ck);
            ch.Set("ac_cp", cp);
        }
    }

    public class Filter
    {
        /// <summary>
        /// Appends val, then discards the oldest entries beyond avgCount; an avgCount of 0 empties
        /// the list and yields NaN. NaN entries are excluded before sorting. Pairs are trimmed only
        /// while more than two values remain.
        /// </summary>
        public double Filt(double val, string name, int avgCount, int dropCount)
        {
            if (!Data.ContainsKey(name))
                Data.Add(name, new List<double>());
            var l = Data[name];

            l.Add(val);
            while (l.Count > avgCount)
                l.RemoveAt(0);

            if (l.Count > 0)
            {
                var l2 = new List<double>(l.Where(v => !double.IsNaN(v)));
                if (l2.Count > 0)
                {
                    l2.Sort();
                    for (int i = 0; i < dropCount; i++)
                    {
                        if (l2.Count > 2)
                        {
                            l2.RemoveAt(0);
                            l2.RemoveAt(l2.Count - 1);
                        }
                    }

                    return l2.Average();
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// Lists are created on first use of a name and are never removed.
        /// </summary>
        private Dictionary<string, List<double>> Data = new Dictionary<string, List<double>>();
    }
}
