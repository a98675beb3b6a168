/*
 * Shows in a side-panel control whether a scaled reading lies within a configurable range.
 * Activate can override the range bounds from its argument string. All three calculation hooks
 * pass their record to OnCalc, which sends the first usable channel value to the control.
 * GetSidePanelControl must run first, since OnCalc does nothing until the control exists.
 */
using Brideno.Registration;
using System.Windows.Forms;
using System;

namespace Brideno.Plugins
{
    public class K1Tok : BasePlugin
    {
        K1TokControl control;
        /// <summary>
        /// Checked in this order, and only the first present, non-NaN channel is displayed.
        /// </summary>
        string[] PusChannel = { "K148", "K149", "K150" };
        /// <summary>
        /// Inclusive bounds, in the same scaled integer units OnCalc compares against.
        /// </summary>
        int tokMin = 390, tokMax = 410;

        public override object GetSidePanelControl()
        {
            // Kept in the field so OnCalc can update it.
            return control = new K1TokControl { Tag = "Состояние секций" };
        }


        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // For example, "TokMin=380; tokmax=420" sets both bounds, because keys are lowercased
            // and trimmed. Entries without exactly one '=', with non-integer values or with other
            // keys are ignored, and a later duplicate key wins.
            var lst = argument.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in lst)
            {
                var s = item.Split(new char[] { '=' });
                if (s.Length == 2)
                {
                    var token = s[0].ToLower().Trim();
                    int val;
                    if (int.TryParse(s[1].Trim(), out val))
                    {
                        if (token == "tokmin")
                        {
                            tokMin = val;
                            continue;
                        }
                        if (token == "tokmax")
                        {
                            tokMax = val;
                            continue;
                        }
                    }
                }
            }
        }

        void OnCalc(OneStepRecord data)
        {
            // Nothing to update before the panel is created, or after it is disposed.
            if (control == null || control.IsDisposed) return;
            foreach (var chanName in this.PusChannel)
            {
                if (!data.CurvesData.ContainsKey(chanName)) continue;
                if (double.IsNaN(data.CurvesData[chanName])) continue;

                // Truncated toward zero, so 0.4057 gives 405, which is within the default range.
                var val = (int)(data.CurvesData[chanName] * 1000);
                control.SetData(val, val >= tokMin && val <= tokMax);
                return;
            }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Channels must be calculated before curves, so that OnCalc reads curve values derived
            // from this raw data.
            var or = new OneStepRecord(0);
            or.RawData.Add(data);
            or.CalculateChanels(this.PriborConfig, this.Planshet);
            or.CalculateCurves(this.Planshet);

            OnCalc(or);
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
            OnCalc(data);
        }

        public override void CurvesCalcByTime(OneStepRecord data)
        {
            OnCalc(data);
        }
    }
}
