/*
 * Defines a plugin that counts channel-calculation events, and a subclass that sends each raw
 * packet to a calibration control once that control exists. It also defines a frame holding a
 * 512-float spectrum whose ranges are summed into count values.
 */
using Brideno.Plugins;
using Brideno.Registration;
using Brideno.Text;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class GGK_LP_76 : Brideno.Plugins.BasePlugin

    {
        private int StatCounter = 0;

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Incremented once per call, before the base processing.
            StatCounter++;
            base.ChannelsCalculated(data, raw);
        }

    }

    public class GGK_LP_76_CLB : GGK_LP_76
    {
        GGK_LP_76_CalibrationControl OutputCalibration;

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
            // Packets arriving before GetControl has created the control are not shown anywhere.
            if (OutputCalibration != null) OutputCalibration.SetData(raw);
        }

        public override object GetControl(object param)
        {
             // Created lazily on the first call, and the same instance is returned on every later
             // call.
             if (OutputCalibration == null)
            {
                OutputCalibration = new GGK_LP_76_CalibrationControl();
            }
            return OutputCalibration;
        }

    }
    public class GGK_LP_Frames : List<GGK_LP_Frame>
    {

    }

    public class GGK_LP_Frame
    {
        public const int SpecSize = 512;
        private float[] m_Spec = new float[SpecSize];

        public float[] Spec { get { return m_Spec; } set { m_Spec = value; } }
        public double BZ { get; set; }
        public double MZ { get; set; }
        public double D { get; set; }

        /// <summary>
        /// Np sums Spec[3] through Spec[99], and Nc sums Spec[270] through Spec[379].
        /// </summary>
        public double Np { get { return GetIntSum(3, 100); } }
        public double Nc { get { return GetIntSum(270, 380); } }

        /// <summary>
        /// Sums the half-open range [p1, p2), so GetIntSum(3, 6) = Spec[3] + Spec[4] + Spec[5].
        /// When p1 &gt;= p2 it returns 0. An index past the end of Spec, which the setter can
        /// replace, throws IndexOutOfRangeException.
        /// </summary>
        public double GetIntSum(int p1, int p2)

        {
            double sum = 0;
            for (int i = p1; i < p2; i++)
            {
                sum += Spec[i];
            }
            return sum;
        }
    }
}
