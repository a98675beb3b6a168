/*
 * Holds ten float values in two groups, A and R, each at five indexed settings, and declares
 * native routines in prmt_ik.dll that take A and R inputs and write A and R outputs.
 * ConductivityParameters supports copying (Init), element-wise summing (Plus) and scaling down
 * (Div), so a caller can add up several sets and divide by the count. It also writes its values to
 * XML attributes and reads them back. IK5Import declares the stdcall entry points and checks
 * whether the DLL file is in the current working directory.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace IK5Wrapper
{
    public class ConductivityParameters
    {
        /// <summary>
        /// Backing fields start at zero, the same state Reset restores; the _A and _R groups use
        /// the same five suffixes.
        /// </summary>
        private float ZI_025_A = 0;
        private float ZI_050_A = 0;
        private float ZI_075_A = 0;
        private float ZI_125_A = 0;
        private float ZI_200_A = 0;

        private float ZI_025_R = 0;
        private float ZI_050_R = 0;
        private float ZI_075_R = 0;
        private float ZI_125_R = 0;
        private float ZI_200_R = 0;

        public float ZI_025_A_MS
        {
            get { return ZI_025_A; }
            set { ZI_025_A = value; }
        }
        public float ZI_050_A_MS
        {
            get { return ZI_050_A; }
            set { ZI_050_A = value; }
        }
        public float ZI_075_A_MS
        {
            get { return ZI_075_A; }
            set { ZI_075_A = value; }
        }
        public float ZI_125_A_MS
        {
            get { return ZI_125_A; }
            set { ZI_125_A = value; }
        }
        public float ZI_200_A_MS
        {
            get { return ZI_200_A; }
            set { ZI_200_A = value; }
        }
        public float ZI_025_R_MS
        {
            get { return ZI_025_R; }
            set { ZI_025_R = value; }
        }
        public float ZI_050_R_MS
        {
            get { return ZI_050_R; }
            set { ZI_050_R = value; }
        }
        public float ZI_075_R_MS
        {
            get { return ZI_075_R; }
            set { ZI_075_R = value; }
        }
        public float ZI_125_R_MS
        {
            get { return ZI_125_R; }
            set { ZI_125_R = value; }
        }
        public float ZI_200_R_MS
        {
            get { return ZI_200_R; }
            set { ZI_200_R = value; }
        }

        public void Reset()
        {
            ZI_025_A_MS = 0;
            ZI_050_A_MS = 0;
            ZI_075_A_MS = 0;
            ZI_125_A_MS = 0;
            ZI_200_A_MS = 0;

            ZI_025_R_MS = 0;
            ZI_050_R_MS = 0;
            ZI_075_R_MS = 0;
            ZI_125_R_MS = 0;
            ZI_200_R_MS = 0;
        }

        /// <summary>
        /// Copies all ten values from p through the properties; p must not be null, or the first
        /// read throws NullReferenceException.
        /// </summary>
        public void Init(ConductivityParameters p)
        {
            ZI_025_A_MS = p.ZI_025_A_MS;
            ZI_050_A_MS = p.ZI_050_A_MS;
            ZI_075_A_MS = p.ZI_075_A_MS;
            ZI_125_A_MS = p.ZI_125_A_MS;
            ZI_200_A_MS = p.ZI_200_A_MS;

            ZI_025_R_MS = p.ZI_025_R_MS;
            ZI_050_R_MS = p.ZI_050_R_MS;
            ZI_075_R_MS = p.ZI_075_R_MS;
            ZI_125_R_MS = p.ZI_125_R_MS;
            ZI_200_R_MS = p.ZI_200_R_MS;
        }

        /// <summary>
        /// Adds p's values element-wise in place, e.g. 1.5 plus 2.5 leaves 4.0; summing three sets
        /// into one instance and then calling Div(3) gives their element-wise mean.
        /// </summary>
        public void Plus(ConductivityParameters p)
        {
            ZI_025_A_MS += p.ZI_025_A_MS;
            ZI_050_A_MS += p.ZI_050_A_MS;
            ZI_075_A_MS += p.ZI_075_A_MS;
            ZI_125_A_MS += p.ZI_125_A_MS;
            ZI_200_A_MS += p.ZI_200_A_MS;

            ZI_025_R_MS += p.ZI_025_R_MS;
            ZI_050_R_MS += p.ZI_050_R_MS;
            ZI_075_R_MS += p.ZI_075_R_MS;
            ZI_125_R_MS += p.ZI_125_R_MS;
            ZI_200_R_MS += p.ZI_200_R_MS;
        }

        /// <summary>
        /// Divides every value in place using float arithmetic, so a number of 0 does not throw: a
        /// nonzero value becomes positive or negative infinity, and a zero value becomes NaN.
        /// </summary>
        public void Div(float number)
        {
            ZI_025_A_MS /= number;
            ZI_050_A_MS /= number;
            ZI_075_A_MS /= number;
            ZI_125_A_MS /= number;
            ZI_200_A_MS /= number;

            ZI_025_R_MS /= number;
            ZI_050_R_MS /= number;
            ZI_075_R_MS /= number;
            ZI_125_R_MS /= number;
            ZI_200_R_MS /= number;
        }

        public void StoreToXml(System.Xml.XmlElement xElmnt)
        {
            if (xElmnt == null) throw new ArgumentNullException("xElmnt");

            // The attribute names do not repeat the property suffixes (ZI_025 is written as
            // ZI_030, ZI_075 as ZI_085, and so on); RestoreFromXml reads these same names, so any
            // rename must change both methods together. Invariant culture keeps the decimal
            // separator as '.' regardless of locale.
            xElmnt.SetAttribute("ZI_030_A_MS", ZI_025_A_MS.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xElmnt.SetAttribute("ZI_050_A_MS", ZI_050_A_MS.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xElmnt.SetAttribute("ZI_085_A_MS", ZI_075_A_MS.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xElmnt.SetAttribute("ZI_126_A_MS", ZI_125_A_MS.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xElmnt.SetAttribute("ZI_205_A_MS", ZI_200_A_MS.ToString(System.Globalization.CultureInfo.InvariantCulture));

            xElmnt.SetAttribute("ZI_030_R_MS", ZI_025_R_MS.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xElmnt.SetAttribute("ZI_050_R_MS", ZI_050_R_MS.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xElmnt.SetAttribute("ZI_085_R_MS", ZI_075_R_MS.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xElmnt.SetAttribute("ZI_126_R_MS", ZI_125_R_MS.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xElmnt.SetAttribute("ZI_205_R_MS", ZI_200_R_MS.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public void RestoreFromXml(System.Xml.XmlElement xElmnt)
        {
            if (xElmnt == null) throw new ArgumentNullException("xElmnt");

            // Each attribute is optional: a missing one leaves the current value untouched. A
            // malformed value throws FormatException, which is caught silently, so values assigned
            // before it stay and all later attributes are skipped, leaving a partial restore.
            try
            {
                System.Xml.XmlAttribute xAttr;
                IFormatProvider fp = System.Globalization.CultureInfo.InvariantCulture;

                xAttr = xElmnt.Attributes["ZI_030_A_MS"];
                if (xAttr != null) ZI_025_A_MS = float.Parse(xAttr.Value, fp);
                xAttr = xElmnt.Attributes["ZI_050_A_MS"];
                if (xAttr != null) ZI_050_A_MS = float.Parse(xAttr.Value, fp);
                xAttr = xElmnt.Attributes["ZI_085_A_MS"];
                if (xAttr != null) ZI_075_A_MS = float.Parse(xAttr.Value, fp);
                xAttr = xElmnt.Attributes["ZI_126_A_MS"];
                if (xAttr != null) ZI_125_A_MS = float.Parse(xAttr.Value, fp);
                xAttr = xElmnt.Attributes["ZI_205_A_MS"];
                if (xAttr != null) ZI_200_A_MS = float.Parse(xAttr.Value, fp);

                xAttr = xElmnt.Attributes["ZI_030_R_MS"];
                if (xAttr != null) ZI_025_R_MS   = float.Parse(xAttr.Value, fp);
                xAttr = xElmnt.Attributes["ZI_050_R_MS"];
                if (xAttr != null) ZI_050_R_MS   = float.Parse(xAttr.Value, fp);
                xAttr = xElmnt.Attributes["ZI_085_R_MS"];
                if (xAttr != null) ZI_075_R_MS   = float.Parse(xAttr.Value, fp);
                xAttr = xElmnt.Attributes["ZI_126_R_MS"];
                if (xAttr != null) ZI_125_R_MS   = float.Parse(xAttr.Value, fp);
                xAttr = xElmnt.Attributes["ZI_205_R_MS"];
                if (xAttr != null) ZI_200_R_MS   = float.Parse(xAttr.Value, fp);
            }
            catch (FormatException)
            {
            }
        }
    }

    class IK5Import
    {
        /// <summary>
        /// Every argument is passed by reference, so the native code receives pointers and the
        /// inputs must be variables. The byte count 20 in the decorated name matches five 4-byte
        /// pointers, as in a 32-bit process.
        /// </summary>
        [DllImport("prmt_ik.dll", EntryPoint = "_SKIN3I03@20", CallingConvention = CallingConvention.StdCall)]
        public static extern void SKIN3I03(
                ref float A_in,
                ref float R_in,
                ref float A_out,
                ref float R_out,
                ref float NullValue);

        [DllImport("prmt_ik.dll", EntryPoint = "_SKIN3IK@28", CallingConvention = CallingConvention.StdCall)]
        public static extern void SKIN3I(
                ref float FrequencyKHz,
                ref float Dimension,
                ref float A_in,
                ref float R_in,
                ref float A_out,
                ref float R_out,
                ref float NullValue);

        /// <summary>
        /// Looks only in Environment.CurrentDirectory, which can differ from the executable's
        /// folder; a true result does not prove the loader will find or load the DLL, and false
        /// does not prove it cannot.
        /// </summary>
        public static bool IsDllExits()
        {
            string sPath = Environment.CurrentDirectory;
            return File.Exists(System.IO.Path.Combine(sPath, "prmt_ik.dll"));
        }
    }

}
