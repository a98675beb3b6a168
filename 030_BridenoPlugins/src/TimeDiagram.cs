/*
 * Feeds newly calculated records to a side-panel time-diagram control. GetSidePanelControl creates
 * and starts the control. ChannelsCalculated forwards a record for each new raw sample, and
 * RegistratorDisconnected stops the control. Active and the control are static, so they hold the
 * most recently activated instance and the most recently created control.
 */
using System;
using System.Linq;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class TimeDiagram: BasePlugin
    {
        public static TimeDiagram Active;

        static TimeDiagram_Control control;

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Active = this;
        }

        public void OnOff(bool on)
        {
            if (control != null)
                control.OnOff(on);
        }

        public override object GetSidePanelControl()
        {
            // Splits Argument on commas, then trims and lowercases each part, so " T1, Pressure"
            // becomes ["t1", "pressure"].
            var rn = Argument.Split(new char[] { ',' }).Select(a => a.Trim().ToLower()).ToList();
            control = new TimeDiagram_Control();
            control.Start(Planshet, rn);
            return control;
        }

        public override void RegistratorDisconnected()
        {
            if (control != null)
            {
                control.Stop();
            }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // A record is built only when the raw data is new and the side panel has been created.
            if (raw.HasNewData && control != null)
            {
                // Each call builds a fresh record from the calculated data, fills in its channels
                // and then its curves before passing it to the control.
                var previousResult = new OneStepRecord(0);
                previousResult.AddData(data);
                previousResult.CalculateChanels(PriborConfig, Planshet);
                previousResult.CalculateCurves(Planshet);
                control.AddData(previousResult);

            }
        }
    }
}
