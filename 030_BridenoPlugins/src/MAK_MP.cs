/*
 * Collects zone samples while a recording is active and attaches them, packed as binary, to each
 * interval that gets written. StartRecord clears the sample list, sends a start command and sets
 * the Recording flag; StopRecord sends a stop command and clears the flag. ChannelsCalculated
 * passes each calculated frame to Summ, which stores zone, depth and time. WritingInterval
 * serialises every stored sample into a tag on the interval.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MAK_MP : BasePlugin
    {
        bool Recording = false;
        List<DepthMT> points;

        public const string ZonesTagName = "MAK_MP_ZONES";

        public override void StartRecord()
        {
            // Clearing before setting Recording keeps samples from a previous session out of this
            // one.
            points.Clear();
            SendCommand("Старт контроля МАК-МП");
            Recording = true;
        }

        public override void StopRecord()
        {
            SendCommand("Стоп контроля МАК-МП");
            Recording = false;
        }


        void SendCommand(string a)
        {
            // Without a connected registrator, the command is dropped without notice.
            if (Brideno.Registrator.CurrentConnected)
                Brideno.Registrator.Current.PerformComand(new RegCommand(a), null);
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            Summ(data, raw);
        }

        void Summ(RegistredData regData, RegData rawData)
        {
            int zone;
            string rs;
            rs = "MAK_MP_ZONES";

            // Frames arriving outside a recording, or lacking the zone channel, add nothing.
            if (!Recording)
                return;
            if (!regData.Chanels.ContainsKey(rs))
                return;

            zone = (int)regData.Chanels[rs];

            points.Add(new DepthMT(zone, rawData.DepthCM, regData.Time));

        }

        public override void WritingInterval(string fileName, Brideno.Registration.IntervalInfo info, Brideno.Registration.RecSession session)
        {
            try
            {
                // An empty sample list adds no tag to the interval.
                if (points.Count <= 0)
                    return;

                MemoryStream ms = new MemoryStream();

                BinaryWriter bw = new BinaryWriter(ms);

                // Each record holds RecZone, Depth, then Time as an OLE Automation date, so a
                // reader must use this order. The list is not cleared here, so each interval gets
                // every sample since StartRecord.
                foreach (DepthMT dmt in points)
                {
                    bw.Write(dmt.RecZone);
                    bw.Write(dmt.Depth);
                    bw.Write(dmt.Time.ToOADate());
                }

                Brideno.Registration.BinaryTag tag = new Brideno.Registration.BinaryTag("MAK_MP_ZONES", ms.ToArray());
                info.Tag.Add(tag);
            }
            catch (Exception ee)
            {
                // A failure is logged and shown to the user, and the interval is left without this
                // tag.
                string message = "Ошибка записи в БД " + ee.Message;
                Brideno.Utils.WriteExceptionLog(ee, "MAK_MP Interval");
                DialogResult res = MessageBox.Show(message, "Ошибка записи в БД");
            }
        }

        public MAK_MP()
        {
            // The list is created here so StartRecord can clear it on the first call.
            points = new List<DepthMT>();
            Recording = false;
        }

    }
}
