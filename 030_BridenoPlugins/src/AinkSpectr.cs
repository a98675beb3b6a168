/*
 * Keeps a running sum of a spectrum curve's readings and writes its depth-tagged readings to a
 * file. Accumulate adds the current Data into a private buffer and counts the calls, and
 * ClearAccumulated moves that sum into AccumData and starts a new buffer. Recording runs in order:
 * set FileName, call StartRecord, call RecordSpectr any number of times, then call StopRecord.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Brideno.Plugins
{
    public class AinkSpectr : SpecrtCurve
    {
        string fileName;
        string A_To_accumulate_name = "";
        float[] accumData;
        int accumCount;
        string accumCurveName;

        public float[] AccumData
        {
            get { return accumData; }
            set
            {
                accumData = value;
            }
        }
        public int AccumCount
        {
            get
            {
                return accumCount;
            }
            set { accumCount = value; }
        }
        public string AccumCurveName
        {
            get { return accumCurveName; }
            set
            {
                accumCurveName = value;
            }
        }

        /// <summary>
        /// Holds the running sum between clears and is only exposed through AccumData after
        /// ClearAccumulated copies it there.
        /// </summary>
        float[] accumBuffer;

        /// <summary>
        /// Обнуление промежуточных накопленных данных
        /// </summary>
        public void ClearAccumulated()
        {
            // Copies the raw sum, not an average: after three Accumulate calls with Data[0] of 1,
            // 2 and 3, AccumData[0] becomes 6; AccumData must hold at least Size items.
            for (int I = 0; I < Size; I++)
            {
                AccumData[I] = accumBuffer[I];
            }
            // Starts a new zeroed buffer and resets the count with it, so AccumCount matches the
            // spectra summed since the last clear.
            accumBuffer = new float[Size];
            AccumCount = 0;
        }

        /// <summary>
        /// Накопление текущих значений интенсивности 
        /// промежуточных значений
        /// </summary>
        public void Accumulate()
        {
            int a;
            for (int i = 0; i < Size; i++)
            {
                // Data must hold at least Size items or this throws.
                accumBuffer[i] += Data[i];
            }
            a = AccumCount;
            AccumCount = a + 1;
        }

        /// <summary>
        /// Запись глубины и интенсивности в файл  
        /// </summary>
        public void RecordSpectr(int depth)
        {
            // Each record carries the depth, a cutting length fixed at 0 and the current Data.
            var dict = new Dictionary<string, object>();
            dict.Add("depth", depth);
            dict.Add("cuttingLength", 0);
            dict.Add("data", Data);

            // Recorder stays null until StartRecord runs, so calling this first throws.
            Recorder.Add(dict);
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public AinkSpectr(string name, int startChan, int size, Color color, string ext) : base(name, startChan, size, color)

        {
            AccumCurveName = name + A_To_accumulate_name;
            AccumData = new float[size];
            accumBuffer = new float[size];
            FileExtantion = ext;
        }

        public string FileName
        {
            get { return fileName; }
            set
            {
                fileName = value;
            }
        }

        string fileExtantion;

        public string FileExtantion
        {
            get { return fileExtantion; }
            set { fileExtantion = value; }
        }

        UserTypeRecorder recorder;

        public UserTypeRecorder Recorder
        {
            get { return recorder; }
        }

        public void StartRecord()
        {
            // FileName must be set before this call, since the recorder opens it at once.
            recorder = new UserTypeRecorder();
            recorder.Open(FileName);
        }

        public void StopRecord()
        {
            // Throws if StartRecord was never called, because the recorder is still null.
            recorder.Close();
        }
    }
}
