/*
 * Provides a side-panel control for entering depth values, clears the current well's CPM, TOM and
 * DEPTH custom variables when the plugin is activated, and stores values when an interval is
 * written. Once depth has been entered, it saves the control's values to three decimals, plus a
 * list of curve record points shifted by CPM. WritingInterval reads the static control that
 * GetSidePanelControl creates, so nothing is stored until that control exists.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class CPMDepth : BasePlugin
    {
        /// <summary>
        /// Static, so every instance reads the control most recently created by any instance.
        /// </summary>
        private static CPMDepthControl _control;

        public override object GetSidePanelControl()
        {
            _control = new CPMDepthControl(Planshet.Name);

            return _control;
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            VaribleCollection well = WellInfo.CurrentWellInfo.ReferInfo.CustomVaribles;
            well.Set("CPM", "");
            well.Set("TOM", "");
            well.Set("DEPTH", "");

            base.Activate(argument, plt, cfg);
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            VaribleCollection intervalvaribles;

            base.WritingInterval(fileName, info, session);
            // Created here so the Set calls below have a collection to write into.
            if (info.Well.ReferInfo.CustomVaribles == null)
                info.Well.ReferInfo.CustomVaribles = new VaribleCollection();
            if (_control != null && _control.DepthEntered)
            {
                intervalvaribles = info.Well.ReferInfo.CustomVaribles;
                intervalvaribles.Set("CPM", _control.CPM.ToString("0.###"));
                intervalvaribles.Set("TOM", _control.TOM.ToString("0.###"));
                intervalvaribles.Set("DEPTH", _control.DepthSet.ToString("0.###"));
                if (_control != null)
                {
                    intervalvaribles.Set("COMPLETEPERIOD", CPM(_control.CPM));
                }
            }
        }

        private string CPM(decimal shift)
        {
            StringBuilder sb = new StringBuilder();
            foreach (LineCurve _lineCurve in this.Planshet.LineCurves)
            {
                if (_lineCurve.RecordPoint > 0)
                {
                    // Curve GR with RecordPoint 10 and shift 1.5 gives "GR=11.5 "; curves at zero
                    // or below are skipped.
                    sb.Append(string.Format("{0}={1} ", _lineCurve.Name, _lineCurve.RecordPoint + shift));
                }
            }
            return sb.ToString().Trim();
        }
    }
   
}
