/*
 * A side panel that shows the "Угол" curve as a dial hand and has a zero button. Curve
 * calculations, by depth or by time, store the value in the static CurrentAngle and redraw the
 * hand. The zero button adjusts that curve's constant "A" and sends the changed planshet.
 */
using Brideno.Registration;
using SkiaSharp;
using System;
using System.Linq;

namespace Brideno.Plugins
{
    public class OSEM79 : BasePlugin
    {
        private static IOSEM79Control Control;

        double CircleSize = 350;
        string AngleCurveName = "Угол";
        OSEM79ClockRenderer ClockRenderer = new OSEM79ClockRenderer();
        static double CurrentAngle; 

        public override object GetSidePanelControl()
        {
            Control = Brideno.PluginUIService.Instance.CreateSidePanel<IOSEM79Control>();
            Control.SetZeroClicked += Control_SetZeroClicked;
            DrawImage(0);
            return Control;
        }

        /// <summary>
        /// Sets A to A - CurrentAngle. For example, an angle of 30 with A at 5 makes A -25. Nothing
        /// happens if the curve or constant is absent.
        /// </summary>
        private void Control_SetZeroClicked(object sender, EventArgs e)
        {
            var lineCurve = Planshet.LineCurves.FirstOrDefault(c => c.Name == AngleCurveName);
            if (lineCurve != null)
            {
                var constant = lineCurve.Constants.Collection.FirstOrDefault(c => c.Name == "A");
                if (constant != null)
                {
                    var dif = CurrentAngle - constant.Value;
                    constant.Value = -dif;
                    SendNewPlanshet(Planshet);
                }
            }
        }

        private void DrawImage(double angle)
        {
            // The dial is 350 units scaled by the display factor, in pixels.
            var bmp = ClockRenderer.DrawClock((int)(CircleSize * UnitConvert.ScaleFactor), (float)angle);
            Control?.DrawImage(bmp);
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
        }

        public override void CurvesCalcByTime(OneStepRecord data)
        {
            OnCurvesCalc(data);
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
            OnCurvesCalc(data);
        }

        /// <summary>
        /// Frames without the angle curve leave the hand where it is.
        /// </summary>
        private void OnCurvesCalc(OneStepRecord data)
        {
            if (data.CurvesData.ContainsKey(AngleCurveName))
            {
                CurrentAngle = data.CurvesData[AngleCurveName];
                // Converts degrees to radians; for example, 90 becomes π/2.
                var angle = CurrentAngle / 180 * Math.PI;
                DrawImage(angle);
            }
        }
    }
}
