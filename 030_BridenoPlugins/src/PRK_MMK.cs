/*
 * Turns raw device readings into five named output channels, using calibration coefficients loaded
 * from a per-instrument file. StartRegistring must run first: it reads an 11-value parameter line
 * and a six-row table of three numbers each into Params and H, and it sets registersStarted only
 * when both are complete. Each ChannelsCalculated call then takes eight DataB values from index 7
 * and subtracts the first from the rest. It scales six of them through H and cross-corrects them
 * with sines of Params. It derives two angles with Atan2, rotates the other three values by those
 * angles, and stores the results in data.Chanels.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class PRK_MMK : BasePlugin
    {
        /// <summary>
        /// Stays false until the file is fully parsed, so ChannelsCalculated leaves channels unset
        /// after any failed read.
        /// </summary>
        bool registersStarted;
        /// <summary>
        /// Filled from an 11-token line, and a later such line overwrites it; indices 0 to 9 go
        /// through Math.Sin, and index 10 is a radian offset subtracted from the azimuth.
        /// </summary>
        double[] Params = new double[11];
        /// <summary>
        /// Column k holds the k-th three-token line, and channel k is scaled as
        /// H[2,k]*H[0,k]*(value+H[1,k]).
        /// </summary>
        double[,] H = new double[3, 6];
        /// <summary>
        /// The file name is "Params" plus the trimmed instrument number plus ".ini", so " 12 "
        /// gives Params12.ini; a missing folder, number or file, a non-numeric token, or an
        /// incomplete table all throw.
        /// </summary>
        void ReadKoefsFile()
        {
            int tableSize = 0;
            bool paramsFound = false;
            string rootPath = Path.Combine(RegPaths.ConstPath, @"Resources\Registration\PRK_MMK");
            if (!System.IO.Directory.Exists(rootPath))
                throw new Exception("Отсутствует папка " + rootPath);
            string number = Planshet.PriborNumber.GetNumber("ConstPath");
            if (number == null)
                throw new Exception("Не найден номер прибора");
            string path = Path.Combine(rootPath, "Params" + number.Trim()) + ".ini";
            if (!System.IO.File.Exists(path))
            {
                throw new Exception("Не удалось найти коэффициенты регистрации" + path);
            }
            using (System.IO.StreamReader reader = new System.IO.StreamReader(path))
            {
                string line = reader.ReadLine();
                while (line != null)
                {
                    line = line.Trim();
                    // The read is repeated here because continue skips the ReadLine at the end of
                    // the loop.
                    if (line.StartsWith("//") || line.StartsWith(";") || line.StartsWith("#")) { line = reader.ReadLine(); continue; }
                    line = line.NormDecimal();

                    string[] str = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // Only the first six three-token lines fill H; lines with any other token
                    // count are ignored.
                    if (str.Length == 3 && tableSize < 6)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            var a = str[i];
                            double val;
                            if (double.TryParse(a, out val)) H[i, tableSize] = val;
                            else throw new Exception("Параметр должен быть числом: " + a);
                        }
                        tableSize++;
                    }
                    else if (str.Length == 11)
                    {
                        for (int i = 0; i < 11; i++)
                        {
                            var a = str[i];
                            double val;
                            if (double.TryParse(a, out val)) Params[i] = val;
                            else throw new Exception("Параметр должен быть числом: " + a);
                        }
                        paramsFound = true;
                    }
                    line = reader.ReadLine();
                }
            }
            // Fewer than six table rows or no 11-value line counts as a failure.
            if (tableSize < 6 || !paramsFound)
                throw new Exception("Таблица не была найдена!!!");
        }

        public override void StartRegistring()
        {
            try
            {
                // The flag is cleared before reading, so a failed restart stops output from stale
                // coefficients.
                registersStarted = false;
                ReadKoefsFile();
                registersStarted = true;
            }
            catch (Exception ex)
            {
                // The error is only shown and not rethrown, so registration runs on while every
                // frame is skipped.
                System.Windows.Forms.MessageBox.Show("Ошибка чтения файла с значениями таблицы.\n" + ex.Message + "\nПроверьте файл.", "ConstPath");
            }
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!registersStarted) return;
            // DataB[7..14] is copied and DataB[7] is used as the baseline, so DataB[7]=100 and
            // DataB[9]=130 give Array[2]=30.
            int shift = 7;
            double[] Array = new double[8];
            for (int i = 0; i < Array.Length; i++)
            {
                Array[i] = raw.DataB[i + shift];
            }
            for (int i = 1; i < Array.Length; i++)
            {
                Array[i] = Array[i] - Array[0];
            }

            // Example: H[0,0]=2, H[1,0]=-5, H[2,0]=0.5 and Array[2]=30 give 0.5*2*25=25.
            double ch0 = H[2, 0] * H[0, 0] * (Array[2] + H[1, 0]);
            double ch1 = H[2, 1] * H[0, 1] * (Array[3] + H[1, 1]);
            double ch2 = H[2, 2] * H[0, 2] * (Array[4] + H[1, 2]);
            double ch3 = H[2, 3] * H[0, 3] * (Array[5] + H[1, 3]);
            double ch4 = H[2, 4] * H[0, 4] * (Array[6] + H[1, 4]);
            double ch5 = H[2, 5] * H[0, 5] * (Array[7] + H[1, 5]);

            // Order matters: ch1 uses the uncorrected ch5 and ch3, then ch5 and ch3 use the
            // already corrected values.
            ch1 = ch1 - ch5 * Math.Sin(Params[0]) - ch3 * Math.Sin(Params[1]);
            ch5 -= ch1 * Math.Sin(Params[2]);
            ch3 = ch3 - ch1 * Math.Sin(Params[3]) - ch5 * Math.Sin(Params[8]);

            double azimut; //Азимут
            azimut = Math.Atan2(ch5, ch3) - Params[10];

            double Angle; //Тангаж
            // The first Atan2 argument is a square root and never negative, so Angle lies between
            // 0 and π.
            Angle = Math.Atan2(Math.Sqrt(ch5 * ch5 + ch3 * ch3), ch1);

            ch0 = ch0 - ch2 * Math.Sin(Params[4]) - ch4 * Math.Sin(Params[5]);
            ch2 -= ch0 * Math.Sin(Params[6]);
            ch4 = ch4 - ch0 * Math.Sin(Params[7]) - ch2 * Math.Sin(Params[9]);

            // The rotation uses azimut and Angle while they are still in radians, so the degree
            // conversion must come after it.
            double V = ch4 * Math.Cos(azimut) - ch2 * Math.Sin(azimut);
            double U = ch2 * Math.Cos(azimut) * Math.Cos(Angle) + ch4 * Math.Sin(azimut) * Math.Cos(Angle) + ch0 * Math.Sin(Angle);
            double W = -ch2 * Math.Cos(azimut) * Math.Sin(Angle) - ch4 * Math.Sin(azimut) * Math.Sin(Angle) + ch0 * Math.Cos(Angle);

            double Khorda; //Курс
            Khorda = Math.Sqrt(U * U + V * V);

            double psi;	//Крен
            psi = Math.Atan2(V, U) * 180 / Math.PI;

            // Negative degrees wrap by adding 360, so -90 becomes 270.
            Angle = Angle * 180 / Math.PI;
            azimut = azimut * 180 / Math.PI;
            if (azimut < 0)
            {
                azimut += 360d;
            }
            if (Angle < 0)
            {
                Angle += 360d;
            }
            if (psi < 0)
            {
                psi += 360d;
            }
            data.Chanels.Set("Курс", Khorda);
            data.Chanels.Set("АОА", W);
            data.Chanels.Set("Азимут", azimut);
            data.Chanels.Set("Тангаж", Angle);
            data.Chanels.Set("Крен", psi);
        }
    }
}
