/*
 * Turns raw sensor frames into azimuth, zenith and roll angles using calibration values loaded
 * from a text file. StartRegistring finds that file, first as USBL{number}.txt in the config
 * folder and otherwise through an open-file dialog, and ParceTxtConfigFileToConfig fills the
 * calibration arrays and sets _stConfig. Each RegDataReceived shifts the frame by numberIndex and
 * passes it to CalculateAngles, which corrects the accelerometer and magnetometer readings for
 * temperature, offset and axis rotation before Steklo derives the angles. ChannelsCalculated
 * writes the stored results to channels 1041, 1042 and 1043.
 */
using Brideno;
using Brideno.Plugins;
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class CaltevexInkl75 : BasePlugin
    {
        #region Переменные
        /// <summary>
        /// True only after a config file has been fully parsed; while false, RegDataReceived zeroes
        /// the published angles.
        /// </summary>
        private bool _stConfig;
        /// <summary>
        /// _Azimuth, _Zenit and _Roll hold the values ChannelsCalculated publishes, set by the last
        /// RegDataReceived.
        /// </summary>
        private double _Azimuth;
        private double _Zenit;
        private double _Roll;
        /// <summary>
        /// Offset into raw.DataB where this device's words begin, taken from the channel's source
        /// text minus one.
        /// </summary>
        private int numberIndex;
        private double _NGS;
        /// <summary>
        /// Row 0 holds per-axis accelerometer offsets and rows 1–3 the accelerometer rotation
        /// matrix; Rot is laid out the other way round, with rows 0–2 as the magnetometer matrix
        /// and row 3 as its offsets.
        /// </summary>
        private double[,] A = new double[4, 3];
        private double[,] Rot = new double[4, 3];
        private double[,] COI = new double[2, 3];
        /// <summary>
        /// Per axis i, KG[i*4..i*4+2] are temperature breakpoints and WE[i*4..i*4+3] the slopes of
        /// the segments between them.
        /// </summary>
        private double[] KG = new double[12];
        private double[] WE = new double[12];
        private double _azimuthShift;
        private double _minGravity;

        private double _roll;
        private double _zenit;
        private double _azim;
        private double _temperature;
        /// <summary>
        /// Angles latched from the last frame whose corrected acceleration exceeded _minGravity.
        /// </summary>
        private double _lastRoll;
        private double _lastZenit;
        private double _lastAzim;
        private double[] _magnet = new double[3];
        private double[] _accel = new double[3];
        #endregion

        private double[] ParceStrConfigToDoubleArray(string str)
        {

            // Splits one line on commas, dropping empty entries, so "1,,2," yields two numbers.
            return  str.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(Str => double.Parse(Str.NormDecimal())).ToArray();
        }

        private void ParceTxtConfigFileToConfig(string path)
        {
            _stConfig = false;

            try
            {
                // Values are read as one flat sequence across all lines, so line breaks in the
                // file carry no meaning.
                var t = File.ReadAllLines(path);
                List<double> numbers = new List<double>();

                foreach (var s in t)
                {
                    numbers.AddRange(ParceStrConfigToDoubleArray(s));
                }

                // The file must supply at least 57 numbers in this order: A, _NGS, KG, WE, Rot,
                // COI pairs, _azimuthShift, _minGravity. With fewer, an exception is caught below
                // and _stConfig stays false, and any numbers beyond these are ignored.
                var number = 0;

                for (var row = 0; row < 4; row++)
                {
                    for (var col = 0; col < 3; col++)
                    {
                        A[row, col] = numbers[number++];
                    }
                }

                _NGS = numbers[number++];

                for (var i = 0; i < 12; i++)
                {
                    KG[i] = numbers[number++];
                }

                for (var i = 0; i < 12; i++)
                {
                    // Slopes are stored divided by 1000.
                    WE[i] = numbers[number++] / 1000;
                }

                for (var row = 0; row < 4; row++)
                {
                    for (var col = 0; col < 3; col++)
                    {
                        Rot[row, col] = numbers[number++];
                    }
                }

                for (var i = 0; i < 3; i++)
                {
                    // COI values come in pairs per axis, with the first of each pair going to row
                    // 0 and the second to row 1.
                    COI[0, i] = numbers[number++];
                    COI[1, i] = numbers[number++];
                }

                _azimuthShift = numbers[number++];
                _minGravity = numbers[number++];
                _stConfig = true;
                SentTextMessage("Config", "USBL " + Path.GetFileName(path).ToUpper() + " был загружен", NotifyIconType.Info);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка чтения конфигурации " + path + "\n" + ex.Message, "Config", MessageBoxButtons.OK
                    , MessageBoxIcon.Error);
            }

        }


        // Входная точка
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Publishes whatever RegDataReceived last stored; before any frame these are 0.
            Brideno.Utils.Set(data.Chanels, "1041", _Azimuth);
            Brideno.Utils.Set(data.Chanels, "1042", _Zenit);

            Brideno.Utils.Set(data.Chanels, "1043", _Roll);
        }

        //Входная точка
        public override void RegDataReceived(RegData raw)
        {
            if (!_stConfig)
            {
                _Azimuth = 0.0;
                _Zenit = 0.0;
                _Roll = 0.0;
                return;
            }

            double azimuth = 0.0, zenit = 0.0, roll = 0.0;
            // Entry i takes raw word i + numberIndex, so with numberIndex 2, dataB[0] is
            // raw.DataB[2]; the last numberIndex entries stay 0.
            int[] dataB = new int[raw.DataB.Length];
            for (var i = 0; i < dataB.Length - numberIndex; i++)
            {
                dataB[i] = (short)raw.DataB[i + numberIndex];
            }

            CalculateAngles(dataB, out azimuth, out zenit, out roll);

            _Azimuth = azimuth;
            _Zenit = zenit;
            _Roll = roll;
        }

        //Входная точка
        public override void StartRegistring()
        {
            _stConfig = false;
            string path = "";

            // If the channel is missing or its source does not parse, numberIndex keeps its
            // previous value.
            var chanel = PriborConfig.Chanels.FirstOrDefault(str => str.ChanelName == "Номер прибора");

            if (chanel != null && int.TryParse(chanel.ChanelSource.Substring(2), out int I))
            {
                numberIndex = I - 1;
            }

            string configPath = RegPaths.ConstPath + "Config";

            // If no number parses, path stays empty, File.Exists fails and the dialog is shown.
            if (int.TryParse(Planshet.PriborNumber.GetNumber("Зав №"), out int value))
            {
                path = Path.Combine(configPath, $"USBL{value}.txt");
            }

            if (!File.Exists(path))
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();

                openFileDialog.Filter = "Text Files |*.TXT";
                openFileDialog.InitialDirectory = configPath;
                openFileDialog.Title = "Выберите конфигурационный файл для USBL";

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    path = openFileDialog.FileName;
                }
            }

            if (File.Exists(path))
            {
                ParceTxtConfigFileToConfig(path);
            }
            else
            {
                MessageBox.Show("Конфигурационный файл не выбран", "Config", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private int ExtendSign(int d)
        {
            if ((d & 0x8000) == 0)
            {
                return d;
            }
            else
            {
                return d | 0x7800;
            }
        }

        private void CalculateAngles(int[] d, out double azimuth, out double zenit, out double roll)
        {
            // Words 0–2 are magnetometer axes, word 3 is temperature and words 4–6 are
            // accelerometer axes read as unsigned.
            for (int i = 0; i <= 2; i++)
            {
                _magnet[i] = ExtendSign(d[i]);
                _accel[i] = (ushort)d[4 + i];
            }

            _temperature = (-0.9779559 * ExtendSign(d[3])) - 273.0;

            _magnet[2] = -_magnet[2];

            for (int i = 0; i <= 2; i++)
            {
                var j = i * 4;
                var correction = A[0, i];

                // Builds a piecewise-linear correction from _NGS up to the temperature. For
                // example, with _NGS 0, KG 10 and 20, WE 0.001 and 0.002 and a temperature of 15,
                // it adds 10*0.001 + 5*0.002 = 0.02 to A[0,i].
                if (_temperature <= KG[j])
                {
                    correction += (_temperature - _NGS) * WE[j];
                }
                if (KG[j] < _temperature && _temperature <= KG[j + 1])
                {
                    correction += ((KG[j] - _NGS) * WE[j]) + ((_temperature - KG[j]) * WE[j + 1]);
                }
                if (KG[j + 1] < _temperature && _temperature <= KG[j + 2])
                {
                    correction += ((KG[j] - _NGS) * WE[j]) + ((KG[j + 1] - KG[j]) * WE[j + 1]) + ((_temperature - KG[j + 1]) * WE[j + 2]);
                }
                if (KG[j + 2] <= _temperature)
                {
                    correction += ((KG[j] - _NGS) * WE[j]) + ((KG[j + 1] - KG[j]) * WE[j + 1]) + ((KG[j + 2] - KG[j + 1]) * WE[j + 2]) + ((_temperature - KG[j + 2]) * WE[j + 3]);
                }

                _accel[i] -= correction;
                // The right side uses the magnetometer value before this line updates it.
                _magnet[i] = _magnet[i] - Rot[3, i] + (_temperature * COI[1, i] / COI[0, i] * _magnet[i]);
            }

            // The copies are needed because each rotated component reads all three inputs;
            // rotating in place would feed an already-updated axis into the next one.
            var accel = (double[])_accel.Clone();
            var magnet = (double[])_magnet.Clone();
            for (int i = 0; i <= 2; i++)
            {
                _accel[i] = accel[0] * A[i + 1, 0] + accel[1] * A[i + 1, 1] + accel[2] * A[i + 1, 2];
                _magnet[i] = magnet[0] * Rot[i, 0] + magnet[1] * Rot[i, 1] + magnet[2] * Rot[i, 2];
            }

            Steklo();

            // Frames with too little total acceleration keep the previous angles rather than
            // taking the new ones.
            if (Math.Sqrt(Math.Pow(_accel[0], 2.0) + Math.Pow(_accel[1], 2.0) + Math.Pow(_accel[2], 2.0)) > _minGravity)
            {
                _lastZenit = _zenit;
                _lastRoll = _roll;
                _lastAzim = _azim;
            }

            zenit = _lastZenit;
            roll = _lastRoll;
            azimuth = _lastAzim + _azimuthShift;
        }

        private void Steklo()
        {
            double rollRad;
            double zenitRad;
            double[] P = _accel;
            double[] G = _magnet;

            // Roll and zenith come from the rotated accelerometer vector, and azimuth comes from
            // the magnetometer vector projected using those two angles.
            _roll = Angle(P[1], P[2]);

            // The first argument is a non-negative magnitude, so the zenith falls between 0 and
            // 180 degrees.
            _zenit = Angle(Math.Sqrt(Math.Pow(P[2], 2.0) + Math.Pow(P[1], 2.0)), P[0]);

            rollRad = (_roll * Math.PI) / 180.0;
            zenitRad = (_zenit * Math.PI) / 180.0;

            _azim = Angle(G[1] * Math.Cos(rollRad) - G[2] * Math.Sin(rollRad),
                G[0] * Math.Sin(zenitRad) - (G[1] * Math.Sin(rollRad) + G[2] * Math.Cos(rollRad)) * Math.Cos(zenitRad));
        }

        /// <summary>
        /// Returns, in degrees, the angle whose sine side is a and cosine side is b, found from
        /// atan(|a|/|b|) and then placed in its quadrant. For example, (1, -1) gives 135, (-1, -1)
        /// gives 225 and (-1, 1) gives 315.
        /// </summary>
        private double Angle(double a, double b)
        {
            double radians = 0.0;
            if (b != 0.0)
            {
                radians = Math.Atan(Math.Abs(a) / Math.Abs(b));
            }
            if ((a > 0.0) && (b < 0.0))
            {
                radians = 3.1415926535897931 - radians;
            }
            if ((a < 0.0) && (b < 0.0))
            {
                radians += 3.1415926535897931;
            }
            if ((a < 0.0) && (b > 0.0))
            {
                radians = 6.2831853071795862 - radians;
            }
            return ((180.0 * radians) / 3.1415926535897931);
        }
    }
}
