/*
 * Holds utility routines used by the application: a thread-start timing test, renaming a spectrum
 * channel inside chosen registration files, regenerating the instrument's channel list and
 * planshet curves, solving polynomial least-squares normal equations, and patching 16-bit samples
 * in a binary file. The channel rename loads each file as a RecordInterval, edits the planshet
 * curve and every matching record, saves to a temporary file and copies it over the source. The
 * generator methods write straight into the shared Registration.PriborCfg and
 * Registration.Planshet objects, which ResetChannelData clears first and saves last.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;
using Brideno.WinForms;

namespace Registration3
{
    public abstract partial class TestActions
    {
        #region Методы, используемые приложением

        public static void Empty(object o)
        {
        }

        public static void TestTH()
        {
            // The measured span covers only creating and starting 1000 threads; Start does not
            // wait for Empty to finish and no thread is joined.
            StartPerfCounter(Orrk6TGvpd);
            for (int i = 0; i < 1000; i++)
            {
                new System.Threading.Thread(Empty).Start(i);
            }
            FinishPerfCounter(Orrk6TGvpd);
        }



        #region Переименовать каналы

        /// <summary>
        /// A cancelled dialog returns before any file is touched; each selected file is renamed
        /// with the same fixed source and target channel names.
        /// </summary>
        public static void ChangeSpName()
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Multiselect = true;
            dlg.Filter = (string)GetRegFiltersInterval();
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            string[] names = dlg.FileNames;
            for (int i = 0; i < names.Length; i++)
            {
                ChangeSpName(names[i], "NO2189(UFL)_Sp", "YKL195xx_Sp");
            }
        }

        /// <summary>
        /// A spectrum curve named from is renamed and made visible if the planshet has one; the
        /// record rename below runs whether or not it was found.
        /// </summary>
        public static void ChangeSpName(string fileName, string from, string to)
        {
            RecordInterval interval = new RecordInterval(fileName, false);
            Spectr newSp = GetCurveByName(((Planshet)((IntervalInfo)GetRecordIntervalInfo(interval)).Planshet).Curves, from) as Spectr;
            if (newSp != null)
            {
                newSp.Name = to;
                SetSpectrVisible(newSp, true);
            }
            RecSession newRecSession = (RecSession)GetIntervalSession(interval);
            long index = GetMinIndex(newRecSession);
            OneStepRecord record;
            // Indices run from minimum to maximum inclusive; a null record at an index is skipped
            // rather than stopping the walk.
            while (index <= GetMaxIndex(newRecSession))
            {
                record = newRecSession.GetData(index);
                if (record != null)
                {
                    if (record.FloatArray.ContainsKey(from))
                    {
                        // The key change is made on a clone, which keeps the same float array
                        // under the new name and is then passed to AddRecord.
                        record = (OneStepRecord)record.GetClone();
                        float[] curr = record.FloatArray[from];
                        record.FloatArray.Remove(from);
                        record.FloatArray.Add(to, curr);
                        newRecSession.AddRecord(record);
                    }
                }
                index++;
            }

            // The interval is saved to a temporary file and closed before that file is copied over
            // the source with overwrite enabled.
            string tempFile = (string)GetTempFileName();
            SaveRecordInterval(interval, tempFile);
            CloseRecordInterval(interval);
            CopyFile(tempFile, fileName, true);
            System.IO.File.Delete(tempFile);
        }

        #endregion



        #endregion // Методы, используемые приложением


        #region Методы для генерации физического прибора

        /// <summary>
        /// Always adds exactly 33 channel/curve pairs; address is recomputed from index, which
        /// grows by one each pass, so addresses are consecutive odd numbers. For index 83 the first
        /// channel is "UUF111_1" at "l1165" with curve "0U1", and the last is at "l1229".
        /// </summary>
        private static void CreateDefaultChannels(int index, object prefix, object yValue, int count)
        {
            ChanelInfoCollection channels = ((PriborConfig)Registration.PriborCfg).Chanels;
            CurvesCollection curves = ((Planshet)Registration.Planshet).Curves;
            for (int number = 1; number <= 33; number++)
            {
                int address = index * 2 - 1;
                string channelName = string.Concat("U", prefix, "_", number.ToString());
                Brideno.ChanelInfo info = new Brideno.ChanelInfo(channelName, "l1" + address.ToString());
                info.Mask = "0";
                channels.Add(info);
                Brideno.Registration.LineCurve curve = new Brideno.Registration.LineCurve();
                curve.Name = string.Concat(yValue, "U", number.ToString());
                // The curve is bound to its channel by the channel name stored in YValue.
                curve.YValue = channelName;
                curve.XValue = 0;
                curves.Add(curve);
                index++;
            }
        }

        /// <summary>
        /// The first loop makes LTr_8 channels at odd addresses 11 to 61 (number 1 gives 1*2+9 =
        /// 11); the second makes LOT_4 channels at odd addresses 65 to 109.
        /// </summary>
        private static void PopulateChannelInfos()
        {
            ChanelInfoCollection channels = ((PriborConfig)Registration.PriborCfg).Chanels;
            int number;
            int address;
            for (number = 1; number <= 26; number++)
            {
                address = number * 2 + 9;
                Brideno.ChanelInfo info = new Brideno.ChanelInfo("LTr_8" + number.ToString(), "l1" + address.ToString());
                info.Mask = "0";
                channels.Add(info);
            }
            for (number = 1; number <= 23; number++)
            {
                address = number * 2 + 63;
                Brideno.ChanelInfo info = new Brideno.ChanelInfo("LOT_4" + number.ToString(), "l1" + address.ToString());
                info.Mask = "0";
                channels.Add(info);
            }
        }

        private static void ResetChannelData()
        {
            object channels = GetPriborChannels(Registration.PriborCfg);
            // Curves and channels are cleared before regeneration so repeated runs do not
            // duplicate entries; both objects are saved only after all groups are added.
            ClearCurves(((Planshet)Registration.Planshet).Curves);
            ((List<ChanelInfo>)channels).Clear();
            ForwardToHelper(8, "CNT_41", "f34368", 33);
            CreateDefaultChannels(83, "UF111", "0", 34);
            ForwardToHelper(215, "f111", "0", 34);
            ((XmlSerrializedObject)Registration.Planshet).Save();
            ((XmlSerrializedObject)Registration.PriborCfg).Save();
        }

        #endregion // Методы для генерации физического прибора

        #region Вспомогательные методы

        /// <summary>
        /// points is read as a 2×N array, row 0 holding x and row 1 holding y. Entry [r,c] becomes
        /// the sum of x^(r+c) and the last column the sum of y·x^r. For size 2 and points
        /// (0,1),(1,3) the matrix is [[2,1,4],[1,1,3]].
        /// </summary>
        private static double[,] BuildNormalEquations(object points, int size)
        {
            double[,] points2 = (double[,])points;
            double[,] matrix = new double[size, size + 1];
            for (int row = 0; row < size; row++)
            {
                for (int column = 0; column < size; column++)
                {
                    matrix[row, column] = 0d;
                }
            }
            // Length counts both rows, so halving it gives the number of points.
            int pointCount = ((Array)points).Length / 2;
            for (int row = 0; row < size; row++)
            {
                for (int column = 0; column < size; column++)
                {
                    double sum = 0d;
                    double freeSum = 0d;
                    for (int n = 0; n < pointCount; n++)
                    {
                        sum += Math.Pow(points2[0, n], row) * Math.Pow(points2[0, n], column);
                        freeSum += points2[1, n] * Math.Pow(points2[0, n], row);
                    }
                    matrix[row, column] = sum;
                    matrix[row, size] = freeSum;
                }
            }
            return matrix;
        }

        /// <summary>
        /// Back-substitution only: factor is taken unscaled, so each diagonal entry must already be
        /// 1 and everything below the diagonal zero. Rows are cleared upward from the bottom, e.g.
        /// [1,2|5],[0,1|2] turns row 0 into [1,0|1]. The matrix is changed in place.
        /// </summary>
        private static double[] SolveSystem(ref double[,] matrix, object order, int columns, int size)
        {
            for (int row = size - 1; row >= 0; row--)
            {
                for (int upper = row - 1; upper >= 0; upper--)
                {
                    double factor = matrix[upper, row];
                    for (int column = 0; column < columns; column++)
                    {
                        matrix[upper, column] = matrix[upper, column] - matrix[row, column] * factor;
                    }
                }
            }
            double[] result = new double[size];
            for (int row = 0; row < size; row++)
            {
                // order maps each row to the variable it solves, placing the right-hand column
                // value at that index of the result.
                result[((int[])order)[row]] = matrix[row, columns - 1];
            }
            return result;
        }

        /// <summary>
        /// Treats the chosen file as a sequence of 16-bit values and rewrites each -32768 as -32767
        /// in place; an odd trailing byte makes ReadInt16 throw, and the finally block still closes
        /// the file.
        /// </summary>
        private static void ReplaceMinSampleValues()
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            System.IO.FileStream fs = System.IO.File.Open(dlg.FileName, System.IO.FileMode.Open);
            try
            {
                System.IO.BinaryReader reader = new System.IO.BinaryReader(fs);
                System.IO.BinaryWriter writer = new System.IO.BinaryWriter(fs);
                while (fs.Position < fs.Length)
                {
                    if (reader.ReadInt16() != Int16.MinValue) continue;
                    // Reader and writer share the stream position, so stepping back two bytes
                    // makes the write overwrite the value just read and leaves the position after
                    // it.
                    fs.Seek(-2L, System.IO.SeekOrigin.Current);
                    writer.Write((short)-32767);
                }
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }
        #endregion // Вспомогательные методы
    }
}
