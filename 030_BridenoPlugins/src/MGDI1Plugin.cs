/*
 * Tracks the MGDI1 device's receive state and sends it raw commands. RegDataReceived sets
 * ReceiveOK, and both curve callbacks keep the latest NEUTRAL curve value. ChannelsCalculated
 * pushes channels, ReceiveOK and that value to the state panel once GetSidePanelControl has
 * created it. Activate publishes the instance as Current, which the open/close plugin reads.
 */
using Brideno;
using Brideno.Plugins.MGDI1;
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MGDI1Plugin : BasePlugin
    {
        public bool ReceiveOK;
        private int OK_THRESHOLD = 0;
        private static MGDI1State_Control ctl = null;
        private double fonCurve = 0;
        public static MGDI1Plugin Current;

        public override object GetSidePanelControl()
        {
            ctl = new MGDI1State_Control();
            return ctl;
        }

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            if (!raw.HasNewData) return;
            // Reads the second-to-last byte, so DataB needs at least two bytes.
            int V = raw.DataB[raw.DataB.Length - 2];
            // True only when the byte equals the one from the previous new packet: 5 then 5 gives
            // true, while 5 then 6 gives false and 6 becomes the reference. The reference starts
            // at 0.
            ReceiveOK = (V == OK_THRESHOLD);
            OK_THRESHOLD = V;
        }

        void calcCurveByTime(OneStepRecord a)
        {
            string curveName = "NEUTRAL";
            if (!a.CurvesData.ContainsKey(curveName)) 
                return;
            // If NEUTRAL is absent, the previous value is kept.
            fonCurve = a.CurvesData[curveName];
        }

        public override void CurvesCalcByTime(OneStepRecord data)
        {
            calcCurveByTime(data);
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
            calcCurveByTime(data);
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (ctl == null)
                return;
            ctl.SetStatus(data.Chanels, ReceiveOK, fonCurve);
        }

        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Current = this;
        }

        public void SendCmd(params int[] words)
        {
            string str = "";
            foreach(var x in words)
            {
                // Each word becomes a space plus at least two uppercase hex digits, so SendCmd(1,
                // 255) builds " 01 FF".
                str = str + " " + x.ToString("X2") + "";
            }
            sendStr(str);
        }
        void sendStr(String str)
        {
            if (!Registrator.CurrentConnected)
                return;
            var r = Registrator.Current as VulcanRegistrator;
            if(r!=null)
            r.PerformComand(new RegCommand("SENDPC" + str), null);
        }
    }
}
