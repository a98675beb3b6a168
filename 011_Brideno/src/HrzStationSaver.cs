/*
 * Collects registered measurements into groups of equal depth, trims each group and turns it into
 * a step record, then writes all step records as a LAS file. AddData buffers readings while
 * DepthCM stays the same, and a change of depth flushes the buffer through Save_RegistredData,
 * which builds a OneStepRecord from the plate and instrument settings. Save flushes the last group
 * and writes one data row per step record, with depth, time and every curve marked for saving.
 * Planshet and PriborConfig must be set before the first flush, because step records are computed
 * from them.
 */
using Brideno.Registration;
using System.Collections.Generic;
using System.Linq;

namespace Brideno
{
    public class HrzStationSaver
    {
        private Registration.Planshet _Planshet;
        public Registration.Planshet Planshet
        {
            get { return _Planshet; }
            set { _Planshet = value; }
        }

        private PriborConfig _PriborConfig;
        public PriborConfig PriborConfig
        {
            get { return _PriborConfig; }
            set { _PriborConfig = value; }
        }

        /// <summary>
        /// Создает сохранящик для промысловой станции.
        /// </summary>
        public HrzStationSaver(Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            Planshet = plt;
            PriborConfig = cfg;
        }

        /// <summary>
        /// Groups not longer than six times this value are dropped whole; longer groups lose this
        /// many records at each end.
        /// </summary>
        int _SkipCount = 10; //количество записей, отбрасываемых с каждого края группы
        public int SkipCount
        {
            get { return _SkipCount; }
            set { _SkipCount = value; }
        }

        void Save_RegistredData()
        {
            // With SkipCount 10 a group needs at least 61 readings, and after removing 20 at least
            // 41 remain in the record.
            if (_RegistredData != null && _RegistredData.Count > SkipCount * 6)
            {
                for (int i = 0; i < SkipCount; i++)
                {
                    _RegistredData.RemoveAt(0); //убрали первое
                    _RegistredData.RemoveAt(_RegistredData.Count - 1); //убрали последнее
                }

                // The record takes the depth of the group, stored in lastQeuBox when the group was
                // opened.
                OneStepRecord rec = new OneStepRecord(lastQeuBox);
                foreach (var item in _RegistredData)
                {
                    rec.AddData(item);
                }
                rec.CalculateChanels(PriborConfig, Planshet);
                rec.CalculateCurves(Planshet);
                _OneStepRecords.Add(rec);
            }

            // The buffer is cleared even when the group was too short, so the next AddData opens a
            // fresh group.
            _RegistredData = null;
        }

        public void AddData(RegistredData data)
        {
            int depth = data.DepthCM;
            // The first reading after a flush opens a new group and fixes its depth.
            if (_RegistredData == null)
            {
                lastQeuBox = data.DepthCM;
                _RegistredData = new List<RegistredData>();
            }
            if (depth == lastQeuBox)
            {
                _RegistredData.Add(data);
                return;
            }
            // A reading at another depth closes the current group; the buffer is then null, so the
            // following reading opens the next group.
            Save_RegistredData();
        }

        private List<RegistredData> _RegistredData;

        int lastQeuBox = 0;

        private List<OneStepRecord> _OneStepRecords = new List<OneStepRecord>();

        public void Save(string file, Brideno.Registration.IntervalInfo info)
        {
            // The last group is still buffered, because only a change of depth flushes it.
            Save_RegistredData();
            LASReader rdr = new LASReader();

            // DestIndex is divided by 100 to give metres, e.g. 12345 gives 123.45; with fewer than
            // two records the depth range is left as the reader has it.
            if (_OneStepRecords.Count > 1)
            {
                rdr.StartDepth = _OneStepRecords[0].DestIndex / 100d;
                rdr.EndDepth = _OneStepRecords[_OneStepRecords.Count - 1].DestIndex / 100d;
            }

            rdr.Step = 0;
            rdr.ApplyInterval(info);
            rdr.ApplyStartEndTime(info.StartDateTime, info.EndDateTime);

            //заполняем настойки вывода
            rdr.LasParams.CurvesInfo.Clear();
            rdr.LasParams.CurvesInfo.Add(new LasInfo("DEPT", "M", "", "Глубина зоны измерения"));
            rdr.LasParams.CurvesInfo.Add(new LasInfo("TIME", "", "", "Время"));

            //добавляем кривые
            Brideno.Registration.LineCurve[] lineCurves = Planshet.LineCurves.Where((l) => { return l.SaveCurveToLas == true; }).ToArray();

            //для кривых добавляем заголовки
            foreach (var item in lineCurves)
            {
                rdr.LasParams.CurvesInfo.Add(new LasInfo(item.Mnemonic, item.Unit, "", item.Name));
            }

            float[] arrLine = null;

            float ft;
            foreach (var cur in _OneStepRecords)
            {
                int i = 0;
                // Columns 0 and 1 hold depth and time, so curve values start at index 2 in the
                // order of lineCurves, matching the headers added above.
                arrLine = new float[lineCurves.Length + 2];
                foreach (Brideno.Registration.LineCurve item in lineCurves)
                {

                    if (cur.CurvesData.ContainsKey(item.Name))
                    {
                        ft = (float)cur.CurvesData[item.Name];
                    }
                    else
                    {
                        // A curve missing from this step record is written as the LAS null value.
                        ft = (float)rdr.Null;
                    }
                    arrLine[i + 2] = ft;
                    ++i;

                }

                arrLine[0] = (float)cur.DestIndex / 100;
                arrLine[1] = LASReader.GetTimeValue(cur.Time, LasTimeFormat.Standart);
                rdr.DataArray.Add(arrLine);
            }
            rdr.WriteLAS(file);
        }
    }
}
