/*
 * Shows the latest value of one curve in a side panel and, on request, shifts a constant of the
 * same name so that curve reads a target value. Activate takes the curve name from the "key"
 * argument. GetSidePanelControl builds the control only when that name is set. Starting and
 * stopping registration enables or disables the control. Each calculated step stores the curve's
 * latest value for the zeroing step.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class ZeroClb : BasePlugin
    {
        ZeroClbControl control;
        bool WasRegistrationActivated;
        string KeyToPick;
        /// <summary>
        /// Last non-NaN value of the picked curve. It stays 0 until a matching step arrives.
        /// </summary>
        double ZeroParam;

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);


            // Without "key", KeyToPick stays null, so the base panel is used and steps are
            // ignored.
            if (ArgParams.ContainsKey("key")) KeyToPick = ArgParams["key"].Trim();
        }

        public override object GetSidePanelControl()
        {
            if (KeyToPick == null) return base.GetSidePanelControl();

            control = new ZeroClbControl(KeyToPick);
            control.Enabled = false;
            control.Tag = KeyToPick;

            control.SetZeroPressed += Control_SetZeroPressed;

            return control;
        }

        public override void StartRegistring()
        {
            if (control != null) control.Enabled = true;

            this.WasRegistrationActivated = true;
        }

        public override void StopRegistring()
        {
            if (control != null)
            {
                control.Enabled = false;
                control.SetValue("---");
            }
            WasRegistrationActivated = false;
        }

        private void Control_SetZeroPressed(object sender, EventArgs e)
        {
            double delta = 0;
            if (sender is ZeroClbControl)
            {
                // Target value the user entered. It stays 0 if the sender is another type.
                delta = ((sender as ZeroClbControl).ValueToSet);
            }

            LineCurve lc = null;
            foreach (LineCurve item in Planshet.LineCurves)
            {
                // Names match case-insensitively, and the last matching curve wins.
                if (item.Name.ToLower() == KeyToPick.ToLower()) lc = item;
            }

            if (lc == null) return;

            Constant cnt = (lc.Constants).Collection.FirstOrDefault(c => c.Name.ToUpper() == KeyToPick.ToUpper() );

            // For example, constant 5, reading 2.0 and target 0.5 give 5 - (2.0 - 0.5) = 3.5.
            if (cnt != null) cnt.Value = cnt.Value - (ZeroParam - delta);
        }

        private void CalcMainParam(OneStepRecord data)
        {
            if (KeyToPick == null) return;

            foreach (string s in data.CurvesData.Keys)
            {
                if (s.ToLower() != KeyToPick.ToLower()) continue;
                double value = data.CurvesData[s];
                if (double.IsNaN(value)) continue;

                ZeroParam = value;

                if (control == null) continue;
                // ZeroParam updates regardless, but the display shows three decimals only during
                // registration.
                if (WasRegistrationActivated) control.SetValue(value.ToString("F3"));
            }

        }


        public override void CurvesCalculated(OneStepRecord data)
        {
            CalcMainParam(data); 
        }


        public override void CurvesCalcByTime(OneStepRecord data)
        {
            CalcMainParam(data); 
        }

    }
}
