/*
 * Rotates two 520-word blocks of each packet, at AC_Data_Start+1040 and +1560, by an angle in
 * points; these offsets match the shifted arrays SAS90MT writes when both use the same start. The
 * angle comes from the packet's k_angle channel or else from the last value of the curve named by
 * the name argument, both given in degrees and scaled to 520 points.
 */
using System;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Sas90INK:BasePlugin
    {
        int AC_Data_Start = 48;
        const int PointDataCount = 520;

        int Angle = 0;

        string AngleCurveName = "";

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            ReadArguments();
        }

        public void ReadArguments()
        {
            string[] args = Argument.Split(';');
            foreach (string arg in args)
            {
                string[] pairs = arg.Split('=');
                if (pairs.Length == 2)
                {
                    string argName = pairs[0].ToLower().Trim();
                    string argValue = pairs[1].Trim();
                    if (argName == "acdatastart")
                    {
                        int r = 0;
                        if (int.TryParse(argValue, out r))
                        {
                            // acdatastart is one-based here too, so 49 gives the default 48.
                            AC_Data_Start = r - 1;
                        }
                    }
                    if (argName == "name")
                    {
                        AngleCurveName = argValue;
                    }
                }
            }
        }
        public override void StartRegistring()
        {
            ReadArguments();
        }
        /// <summary>
        /// Circular shift by angle: tmp[i] takes data[start+((i-angle) mod 520)], e.g. angle 130
        /// moves point 390 to 0; an array shorter than start+520 is left untouched.
        /// </summary>
        public void TurnAC(ushort[] data, int start, int angle)
        {
            if (data.Length < start + PointDataCount)
            {
                return;
            }
            ushort[] tmp = new ushort[PointDataCount];
            for (int i = 0; i < PointDataCount; i++)
            {
                int src = i - angle;
                // The loops wrap any angle, including ones beyond a full turn or negative.
                while (src < 0)
                {
                    src += PointDataCount;
                }
                while (src >= PointDataCount)
                {
                    src -= PointDataCount;
                }
                tmp[i] = data[start + src];
            }
            for (int i = 0; i < PointDataCount; i++)
            {
                data[i + start] = tmp[i];
            }
        }
        public override void CurvesCalculated(OneStepRecord data)
        {
            GetAngle(data);
        }
        public override void CurvesCalcByTime(OneStepRecord data)
        {
            GetAngle(data);
        }
        private void GetAngle(OneStepRecord data)
        {
            if (data.CurvesData.ContainsKey(AngleCurveName))
            {
                // Degrees are scaled to points and truncated, so 90 gives 130; a missing curve
                // keeps the previous angle.
                Angle = (int)((data.CurvesData[AngleCurveName] / 360.0d) * PointDataCount);
            }
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
        }
        public override void RegDataReceived(RegData raw)
        {
            RegistredData d = new RegistredData(raw, PriborConfig, Planshet);
            if (d.Chanels.ContainsKey("k_angle"))
            {
                // A k_angle channel overrides any curve angle and stays in the field for later
                // packets.
                this.Angle = (int)((d.Chanels["k_angle"] / 360.0d) * PointDataCount);
            }
            int Angle = this.Angle;
          
            ushort[] rr = raw.DataB;
            TurnAC(rr, AC_Data_Start + PointDataCount * 2, Angle);
            TurnAC(rr, AC_Data_Start + PointDataCount * 3, Angle);
        }

    }
}
