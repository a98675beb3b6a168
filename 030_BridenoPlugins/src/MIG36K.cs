/*
 * Splits each incoming packet into 20 depth steps and builds a 100-word vector for every step.
 * Channels are computed for each step, and while recording, curves are added to a session.
 * StartRecord resets depth and opens the session; StopRecordPressed saves the curves to a LAS file
 * that WritingInterval attaches.
 */
using Brideno;
using Brideno.Registration;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace Brideno.Plugins
{
    public class MIG36K : BasePlugin
    {
        ushort waveLocZone;
        ushort temperatureZone;

        /// <summary>
        /// Grows by 10 per step, so by 200 per packet, and is reset only by StartRecord.
        /// </summary>
        int depthCM;

        RecSession session;

        bool isRecord;
        string lasFileName;

        public override void RegDataReceived(RegData raw)
        {
            // Исходный пакет данных
            ushort[] rawData = (ushort[])raw.DataB;

            // Индекс
            int index = 1;

            // Заглушка "статус"
            ushort _ = rawData[0];

            ushort[] data = null;

            // Пакет содержит 20 шагов по глубине
            for (int count = 0; count < 20; count++)
            {
                ushort first = rawData[index];
                ushort second = rawData[index + 1];

                // Only the first step has the wave zone after its pair, so one extra word is
                // skipped: step 0 reads words 1–2 with the zone at 3, step 1 reads 4–5, and step
                // 19 reads 40–41.
                if (count == 0)
                {
                    waveLocZone = rawData[index + 2];
                    temperatureZone = rawData[43];
                    index++;
                }

                index += 2;

                RegData stepRaw = (RegData)raw.Clone();

                // Читаем вектор данных
                ushort[] stepData = new ushort[100];
                // At most 100 packet words are copied, and a shorter packet leaves the rest zero.
                for (int i = 0; i < rawData.Length; i++)
                {
                    if (i < stepData.Length)
                        stepData[i] = rawData[i];
                }

                // Words 50–53 of every step are overwritten with that step's pair and the shared
                // zones.
                stepData[50] = first;
                stepData[51] = second;
                stepData[52] = waveLocZone;
                stepData[53] = temperatureZone;

                stepRaw.DataB = stepData;
                data = stepData;

                depthCM += 10;
                stepRaw.DepthCM = depthCM;

                RegistredData regData = new RegistredData(stepRaw, (PriborConfig)PriborConfig, Planshet);

                OneStepRecord oneRecord = new OneStepRecord(depthCM);
                oneRecord.AddData(regData);
                oneRecord.CalculateChanels((PriborConfig)PriborConfig, (Planshet)Planshet);

                // Curves and storage happen only while recording.
                if (!isRecord || session == null) continue;

                oneRecord.CalculateCurves((Planshet)Planshet);
                session.AddRecord(oneRecord);
            }

            // The caller's packet ends up holding the last step's vector.
            if (data != null)
                raw.DataB = data;
        }

        public override void StartRecord()
        {
            isRecord = true;
            // Resetting depth here makes the first recorded step sit at depth 10.
            depthCM = 0;
            base.StartRecord();

            session = new RecSession(10);
            session.Start(Path.GetTempFileName(), false);
        }

        public override void StopRecord()
        {

        }

        public override void StopRecordPressed()
        {
            isRecord = false;

            if (session == null) return;

            lasFileName = RegPaths.LASPath + ((Planshet)Planshet).Name + @"\председатель_" + StringExtentions.GetDateString(true) + @".las";

            // Nulling the session after closing makes a repeated press return early.
            session.SaveCurvesToLAS(new DepthDiapason(session.MinIndex, session.MaxIndex), ((Planshet)Planshet).LasCurves.ToArray(), lasFileName);
            session.Close();
            session = null;
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            // A file that no longer exists on disk is not attached.
            if (lasFileName != null && File.Exists(lasFileName))
                info.OtherFormatFiles.Add(lasFileName);
        }
    }
}
