/*
 * Plugin that wraps a ZeroClbControl, passes it optionally parsed parameters on activation, and
 * restarts it when registration starts. Recorded steps and time-based curve updates advance the
 * control, and once it reports completion the record is passed on to Back.CurvesCalcByTime.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Controls.Common;
using Brideno.Controls.Registration;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class ZeroClb : BasePlugin
    {
        private ZeroClbControl zeroClbControl=new ZeroClbControl();

        private bool paramFlag;
        private string paramName;
        private double paramValue;

        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            // plt is stored before base.Activate runs. parseArgument runs only when the base
            // leaves a non-null argument; otherwise SetParam receives false, null and 0.
            this.plt=plt;
            base.Activate(argument,plt,cfg);
            if(this.argument != null)
                parseArgument();
            zeroClbControl.Init();
            zeroClbControl.SetControlPosition(0,0);
            zeroClbControl.Start();
            zeroClbControl.SetParam(paramFlag,paramName,paramValue);
            IsActive=true;
            Back.txtScenario.Text = argument;
        }

        public override object GetSidePanelControl()
        {
            return zeroClbControl.SidePanel;
        }

        public override void StartRegistring()
        {
            // Calling Stop and then Start restarts the control at the origin.
            zeroClbControl.SetControlPosition(0,0);
            zeroClbControl.Stop();
            zeroClbControl.Start();
        }

        public override void StopRegistring()
        {
        }

        private void OnControlEvent(object sender, EventArgs e)
        {
        }

        private void OnStepRecorded(OneStepRecord record)
        {
            // The control advances one step per recorded record, and Back is called only once it
            // reports completion.
            zeroClbControl.Step();
            if(zeroClbControl.IsComplete())
            {
                Back.CurvesCalcByTime(record);
            }
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
        }

        public override void CurvesCalcByTime(OneStepRecord data)
        {
            // Uses the first constant of the step, or one built from a null string when the step
            // has none.
            Brideno.Registration.Constant constant = data.Constants.FirstOrDefault(cnt => true) ?? new Brideno.Registration.Constant((String) null);
            double? mSeconds = Convert.ToDouble(constant.Time);
            if (mSeconds.HasValue)
            {
                // The time is divided by 60 before being passed as minutes, so 90 becomes 1.5.
                zeroClbControl.SetElapsedMinutes(mSeconds.Value / 60);
                if (zeroClbControl.IsComplete())
                    this.Back.CurvesCalcByTime(data);
            }
        }
    }
}
