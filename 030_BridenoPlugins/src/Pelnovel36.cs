/*
 * Turns raw readings into four averaged angle channels by way of a native calibration library.
 * StartRegistring must run first: it finds a calibration file, loads it through LoadClb36, and
 * sets the static ok flag that every later calculation checks. Each ChannelsCalculated call passes
 * six raw values to Calc36Data and, when the amplitude filter allows, adds the four returned
 * angles to running averages. CurvesCalcByTime and SkDataReceived both flush those averages into
 * the channels and then reset them. Angles are always written wrapped into the range 0 up to 360.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public class Pelnovel36 : BasePlugin
    {
        [DllImport("Pelnovel60ForR3.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool LoadClb36(UInt16 len, [MarshalAs(UnmanagedType.AnsiBStr)]string clbFile);

        [DllImport("Pelnovel60ForR3.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe private static extern bool Calc36Data(Int32 AE, Int32 AP, Int32 AC, Int32 BE, Int32 BP, Int32 BC, [Out] double* Г, [Out] double* µ, [Out] double* Q1, [Out] double* Q2, [Out] double* Тамп, [Out] double* ЧКасательный);

        [DllImport("Pelnovel60ForR3.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe private static extern bool Calc_60_Voltage(Int32 BP_, [Out] double* PE);

        private double gammaValue;
        private double muValue;
        private double q1Value;
        private double q2Value;
        private AngleAvg gammaAvg = new AngleAvg();
        private AngleAvg muAvg = new AngleAvg();
        private AngleAvg q1Avg = new AngleAvg();
        private AngleAvg q2Avg = new AngleAvg();
        private bool amplitudeFilter;
        private double amplitudeTolerance = 0.02;
        /// <summary>
        /// Static, so it is shared by every instance and is false until a load in this process
        /// succeeds.
        /// </summary>
        private static bool ok;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            base.StartRegistring();
            var constPath = Brideno.RegPaths.ConstPath;
            var initFile = "";
            var number = Planshet.PriborNumber.GetNumber("Pelnovel36.ini");
            if (!string.IsNullOrEmpty(number) && number.Trim() != "0")
                initFile = constPath + "\\" + number + ".ini";
            // Lookup order: <number>.ini, then <number>.clb, each first in the constants folder
            // and then in its Pelnovel36 subfolder; the first existing file wins.
            if (!System.IO.File.Exists(initFile))
                initFile = constPath + "\\" + number + ".clb";
            if (!System.IO.File.Exists(initFile))
                initFile = constPath + "\\Pelnovel36\\" + number + ".clb";
            if (!System.IO.File.Exists(initFile))
                initFile = constPath + "\\Pelnovel36\\" + number + ".ini";
            if (!System.IO.File.Exists(initFile))
            {
                var openFileDialog1 = new OpenFileDialog();

                openFileDialog1.Filter = "Спецификация кан(*.ini)|*.ini";
                openFileDialog1.InitialDirectory = Brideno.RegPaths.ConstPath;
                // Cancelling the dialog returns without loading, so ok keeps its previous value.
                if (openFileDialog1.ShowDialog() != DialogResult.OK) return;
                initFile = openFileDialog1.FileName;
            }

            var fileName = System.IO.Path.GetFileNameWithoutExtension(initFile);
            var port = 0;
            // The digits after the fifth character become the port, so "abcde7" gives 7. A name of
            // exactly five characters, or any non-numeric tail, leaves port at 0 because TryParse
            // writes 0 when it fails.
            if (fileName.Length >= 5)
                int.TryParse(fileName.Substring(5, fileName.Length - 5), out port);
            // LoadClb36 receives the directory with a trailing backslash, not the file path.
            var s = System.IO.Path.GetDirectoryName(initFile) + @"\";

            // Argument holds key=value pairs separated by ';'. Only the "portcom" key is read, and
            // its number turns on the amplitude filter with that tolerance. An unparsable value is
            // skipped, leaving the filter off and the tolerance at 0.02.
            var strs = Argument.Split(';');
            for (int i = 0; i < strs.Length; i++)
            {
                var pars = strs[i].Split('=');
                if (pars.Length != 2) continue;
                switch (pars[0].ToLower().Trim())
                {
                    case "portcom":
                        if (!double.TryParse(pars[1].NormDecimal(), out var v)) continue;
                        amplitudeFilter = true;
                        amplitudeTolerance = v;
                        break;
                }
            }

            // The cast to UInt16 keeps only the low 16 bits of port.
            ok = LoadClb36((UInt16) port, s);

            if (ok == false)
                MessageBox.Show("Невозможно подключиться к порту COM", "Pelnovel36.ini");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CurvesCalcByTime(OneStepRecord data)
        {
            UpdateAverages(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override unsafe void ChannelsCalculated(RegistredData data, RegData raw)
        {
            double Г = 0;
            double µ = 0;
            double Q1 = 0;
            double Q2 = 0;
            double Тамп = 0;
            double ЧКасательный = 0;
            double РЭксперимент = 0;
            base.ChannelsCalculated(data, raw);
            if (!ok)
                return;

            var c = raw.DataB;
            _ = c[8];
            // Raw elements at even indices 2, 4 and 6 fill the A arguments, and odd indices 3, 5
            // and 7 fill the B arguments.
            Calc36Data((int) c[2], (int) c[4], (int) c[6], (int) c[3], (int) c[5], (int) c[7], &Г, &µ, &Q1, &Q2,
                &Тамп, &ЧКасательный);
            // With the filter off every reading is averaged; with it on, only readings whose
            // amplitude lies within amplitudeTolerance of 1.
            if (Math.Abs(Тамп - 1) < amplitudeTolerance || !amplitudeFilter)
            {
                gammaAvg.AddValue(Г);
                muAvg.AddValue(µ);
                q1Avg.AddValue(Q1);
                q2Avg.AddValue(Q2);
            }

            // These four channels get the averages from the last flush, not this reading's angles.
            // Тамп and ЧКасательный come from this reading.
            Utils.Set(data.Chanels, "ГИсточник", AngleTo360(gammaValue));
            Utils.Set(data.Chanels, "µПоглощение", AngleTo360(muValue));
            Utils.Set(data.Chanels, "Q1Поток", AngleTo360(q1Value));
            Utils.Set(data.Chanels, "Q2Поток", AngleTo360(q2Value));
            Utils.Set(data.Chanels, "Тамп", Тамп);
            Utils.Set(data.Chanels, "ЧКасательный", ЧКасательный);
            Utils.Set(data.Chanels, "РЭксперимент", РЭксперимент);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SkDataReceived(OneStepRecord data)
        {
            UpdateAverages(data);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateAverages(OneStepRecord data)
        {
            // Each flush covers only the readings added since the previous flush, because the
            // accumulators are cleared below.
            gammaValue = gammaAvg.Averange;
            muValue = muAvg.Averange;
            q1Value = q1Avg.Averange;
            q2Value = q2Avg.Averange;

            Utils.Set(data.Chanels, "ГИсточник", AngleTo360(gammaValue));
            Utils.Set(data.Chanels, "µПоглощение", AngleTo360(muValue));
            Utils.Set(data.Chanels, "Q1Поток", AngleTo360(q1Value));
            Utils.Set(data.Chanels, "Q2Поток", AngleTo360(q2Value));

            gammaAvg.Clear();
            muAvg.Clear();
            q1Avg.Clear();
            q2Avg.Clear();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double AngleTo360(double angle)
        {
            // C# % keeps the dividend's sign, so -30 gives -30 and the loop adds 360 to reach 330,
            // while 725 gives 5. For finite input the loop runs at most once, and NaN passes
            // through unchanged.
            var res = angle % 360.0;
            while (res < 0)
                res = res + 360;

            return res;
        }
    };
};
