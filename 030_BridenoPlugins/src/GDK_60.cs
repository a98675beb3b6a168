/*
 * Splits each incoming raw packet into ten single-channel records with synthetic depths, and while
 * recording stores them in a session that StopRecord exports to a LAS file. StartRecord must run
 * first for records to be kept.
 */
using Brideno;
using Brideno.Registration;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brideno.Plugins
{
    public class GDK_60 : BasePlugin
    {
        /// <summary>
        /// Synthetic depth in centimetres, raised by 10 per sub-record and reset to 0 by
        /// StartRecord.
        /// </summary>
        private int _inter;
        private RecSession _session;
        private bool _isRecord;

        public override void RegDataReceived(RegData raw)
        {
            if (!raw.HasNewData) return;

            List<RegData> outData = GetChanels(raw);

            foreach (RegData data in outData)
            {
                // After a reset, the first 20-value packet gives depths 10, 20, ... 100; the
                // counter also keeps growing while not recording.
                _inter += 10;
                data.DepthCM = _inter;

                RegistredData outdt = new RegistredData(data, PriborConfig, Planshet);

                var rec = new OneStepRecord(_inter);
                rec.AddData(outdt);
                rec.CalculateChanels(PriborConfig, Planshet);

                // Curves are computed only for records that get stored.
                if (_isRecord && _session != null)
                {
                    rec.CalculateCurves(Planshet);
                    _session.AddRecord(rec);
                }
            }
        }

        public override void StartRecord()
        {
            _isRecord = true;
            _inter = 0;
            base.StartRecord();
            _session = new RecSession(10);
            _session.Start(Path.GetTempFileName(), false);
        }

        public override void StopRecord()
        {
            _isRecord = false;

            if (_session == null) return;

            string las = RegPaths.LASPath + Planshet.Name + "_" + StringExtentions.GetDateString(true) + ".las";
            _session.SaveCurvesToLAS(
                new DepthDiapason(_session.MinIndex, _session.MaxIndex),
                Planshet.LasCurves.ToArray(),
                las);
            _session.Close();
        }

        private List<RegData> GetChanels(RegData a)
        {
            List<RegData> outData = new List<RegData>();
            int count = 10;

            for (int i = 0; i < count; i++)
            {
                RegData data = a.Clone();
                // Sub-record i takes values 2i and 2i+1, so DataB needs at least 20 entries; for
                // example, i = 3 takes indices 6 and 7.
                data.DataB = new ushort[2] { a.DataB[i * 2], a.DataB[i * 2 + 1] };

                outData.Add(data);
            }

            return outData;
        }
    }
}
