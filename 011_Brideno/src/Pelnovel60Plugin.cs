/*
 * Converts each incoming record into derived values. SkDataReceived scales fields of the record,
 * passes them to the native Calc_60_Data routine, writes the results and registers 8001 to 8008
 * into the record's Extended map and LastVal, and feeds three rolling averages. CurvesCalcByTime
 * reads the SensorVoltage, OpticScan and Optic entries from Extended into the matching curves'
 * Stat outputs. StartRegistring empties the averages.
 */
using System;
using Brideno.Registration;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Linq;


namespace Brideno
{
    public partial class Pelnovel60Plugin:BasePlugin
    {
        /// <summary>
        /// These are native entry points in PelnovelLoader.dll, called with stdcall; here the path
        /// is marshaled as an ANSI BSTR.
        /// </summary>
        [DllImport("PelnovelLoader.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "LoadClb_60")]
        private static extern bool LoadCalibrate(UInt16 id, [MarshalAs(UnmanagedType.AnsiBStr)]string fileurl);


        /// <summary>
        /// Returns its results through the six ref parameters.
        /// </summary>
        [DllImport("PelnovelLoader.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "Calc_60_Data")]
        private unsafe static extern bool CalcImnData(int id, int imnType, int opp, int opr, int temperature, int eps,
            int ctime, ref double vrefOut, ref double verrOut, ref double pcell1Out, ref double pcell2Out,  ref double psampleOut,  ref double temperatureOut);


        [DllImport("PelnovelLoader.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "Calc_60_Voltage")]
        private unsafe static extern bool CalcVoltage(int imnType, double* outVolt);

        public Pelnovel60Plugin()
        { 
        }


        double OpticalVal = 0;

        double IL = 0;
        double IR = 0;
        double EPSval = 0;



        /// <summary>
        /// Rolling windows of ten values each, emptied by StartRegistring.
        /// </summary>
        AngleAvg angleAvgOpt = new AngleAvg();
        AngleAvg angleAvgSens = new AngleAvg();
        AngleAvg angleAvgIL = new AngleAvg();
        AngleAvg angleAvgIR = new AngleAvg();

        public override void StartRegistring()
        {
            angleAvgIL.Clear();
            angleAvgIR.Clear();
            angleAvgOpt.Clear();
            angleAvgSens.Clear();
        }


        public override void CurvesCalcByTime(OneStepRecord data)
        {
            // Skips all work once the planshet reports its curves as calculated.
            if (Plt.CurvesCalcked) return;


                    // Only the first curve of each type is filled, and its Stat is created on
                    // first use.
                    Curve cSensor = Plt.Curves.Where(c => c.StrType == StrValueType.Sensor).FirstOrDefault();
                    if (cSensor != null)
                    {
                        if (cSensor.OutData == null)
                        {
                            cSensor.OutData = new Stat();
                        }
                        if (data.Extended.ContainsKey(StrValueType.SensorVoltage))
                        {
                            double val = data.Extended[StrValueType.SensorVoltage];
                            double vImn = GetImnValue(Pelnovel60Plugin.ImnType.Pelnovel60, 7);
                            // The sensor value is vImn scaled by one minus the reading's fraction
                            // of DetectMax, e.g. vImn 5 and a reading of a quarter of DetectMax
                            // give 3.75.
                            LastVal[(int)StrValueType.SensorVoltage] = (vImn * (1 - val / (double)Plt.DetectMax));
                            (cSensor.OutData as Stat).Limit(10);
                            (cSensor.OutData as Stat).Add((vImn * (1- val / (double)Plt.DetectMax)));

                        }
                        
                    }

                    Curve cOpticScan = Plt.Curves.Where(c => c.StrType == StrValueType.OpticScan).FirstOrDefault();
                    if (cOpticScan != null)
                    {
                        if (cOpticScan.OutData == null)
                        {
                            cOpticScan.OutData = new Stat();
                        }
                        if (data.Extended.ContainsKey(StrValueType.OpticScan))
                        {
                            // Scan values are stored raw, while the Optic branch below divides by
                            // DetectMax, e.g. 512 of 1024 gives 0.5.
                            double val = data.Extended[StrValueType.OpticScan];
                            double vImn = GetImnValue(Pelnovel60Plugin.ImnType.Pelnovel60, 3);
                            LastVal[(int)StrValueType.OpticScan] = val;
                            (cOpticScan.OutData as Stat).Limit(10);
                            (cOpticScan.OutData as Stat).Add(val);

                        }

                    }

                    Curve cOptic = Plt.Curves.Where(c => c.StrType == StrValueType.Optic).FirstOrDefault();
                    if (cOptic != null)
                    {
                        if (cOptic.OutData == null)
                        {
                            cOptic.OutData = new Stat();
                        }
                        if (data.Extended.ContainsKey(StrValueType.Optic))
                        {
                            double val = data.Extended[StrValueType.Optic];
                            double vImn = GetImnValue(Pelnovel60Plugin.ImnType.Pelnovel60, 3);
                            LastVal[(int)StrValueType.Optic] = val / (double)Plt.DetectMax;
                            (cOptic.OutData as Stat).Limit(10);
                            (cOptic.OutData as Stat).Add(val / (double)Plt.DetectMax);

                        }

                    }
        }

        public unsafe override void SkDataReceived(OneStepRecord data)
        {

            if (data == null) return;

            ReadWorkCurve(data, (Curve)Plt.Curves.Where(c => c.StrType == StrValueType.WorkCurve).FirstOrDefault());

            // Outputs start at zero, so if the native call leaves vrOut or pSampleOut unset, the
            // Extended entries below are skipped.
            double vrOut = 0;
            double verrOut = 0;
            double pCell1Out = 0;
            double pCell2Out = 0;
            double pSampleOut = 0;
            double temperatureOut = 0;

            // Each input has 3.2 subtracted, is scaled and floored to an int, e.g. Macc*Rate of 5
            // gives floor(3276.8*1.8)=5898 and Temperature 4 gives floor(6553.6*0.8)=5242; for
            // opr, StartValue 3.2, Rate 2000 and 10 steps give floor(3276.8*19.4)=63569.
            if (CalcImnData(1,(int)Pelnovel60Plugin.ImnType.Pelnovel60,
                 (int)Math.Floor(3276.8 * (GetDoubleFieldValue("Macc", data) * GetDoubleFieldValue("Rate", data) - 3.2d)),
                 (int)Math.Floor(3276.8 * (GetDoubleFieldValue("StartValue", data) + (1.94 * (GetDoubleFieldValue("Rate", data) / 2000) * (GetDoubleFieldValue("StepNo", data) + GetDoubleFieldValue("StepsPerCycleNo", data))) - 3.2d))
                ,
                 (int)Math.Floor(6553.6 * (GetDoubleFieldValue("Temperature", data) - 3.2d)),
                 (int)Math.Floor(6553.6 * (GetDoubleFieldValue("Eps", data) - 3.2d)),
                 300,
                 ref vrOut,
                 ref verrOut,
                 ref pCell1Out,
                 ref pCell2Out,
                 ref pSampleOut,
                 ref temperatureOut))
            {


            }


            if (vrOut != 0 && pSampleOut != 0)
            {

                // _SensType picks which of the optic and sensor families carries the native
                // result; the other family's keys are still added, with 0.
                data.Extended.Add(StrValueType.OpticScan,_SensType == SensorType.Optic? pSampleOut:0);
                data.Extended.Add(StrValueType.Optic, _SensType == SensorType.Optic ? pSampleOut : 0);
                data.Extended.Add(StrValueType.OpticalRe, pCell2Out);
                data.Extended.Add(StrValueType.Sensor, _SensType == SensorType.Sensor ? vrOut : 0);
                data.Extended.Add(StrValueType.SensorVoltage, _SensType == SensorType.Sensor ? vrOut : 0);
                // Scales vrOut by 3.3/65535, e.g. 32767.5 gives 1.65.
                data.Extended.Add(StrValueType.SensorVckVa, _SensType == SensorType.Sensor ? 3.3 * vrOut / 65535 : 0);

                // IL and IR take the cell outputs only while they hold double.MaxValue.
                if (IL == double.MaxValue)
                    IL = pCell2Out;
                if (IR == double.MaxValue)
                    IR = pCell1Out;

                EPSval = temperatureOut;

                // Angles are in degrees, so equal IL and IR give 45 for both; the third window
                // gets the vector length, e.g. 3, 4 and 0 give 5.
                angleAvgIL.AddValue(180.0 * Math.Atan(IL / IR) / Math.PI);
                angleAvgIR.AddValue(180.0 * Math.Atan(IR / IL) / Math.PI);
                angleAvgOpt.AddValue(Math.Sqrt(IL * IL + IR * IR + OpticalVal * OpticalVal));
            }

            // Registers 8001 to 8008 map to ED1 onward, except 8007, which goes to Mass; absent
            // registers are skipped.
            for (int i = 1; i <= 8; i++)
            {
                double val = 0;
                if (data.Registers.TryGetValue(8000 +i, out val))
                {
                    data.Extended.Add(i==7?StrValueType.Mass: StrValueType.ED1+i-1, val);
                    LastVal[(int)(i == 7 ? StrValueType.Mass : StrValueType.ED1 + i - 1)] = val;

                }
            }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        /// <summary>
        /// Shifts by 180, takes the C# remainder, which keeps the dividend's sign, and shifts back;
        /// a result of zero or below gets 360 added, e.g. 90 stays 90, -90 becomes 270 and 0
        /// becomes 360.
        /// </summary>
        public static double AngleTo360(double angle)
        {
            double retVal = angle;
            double angleVal =(((angle + 180) % 360) - 180);

            if (angleVal > 0) retVal = angleVal; else retVal = 360 + angleVal;


            return retVal;
        }

        /// <summary>
        /// Passed to the native calls as its int value, Pelnovel36 being 0 and Pelnovel60 being 1.
        /// </summary>
        public enum ImnType { Pelnovel36, Pelnovel60 }




    }
}
