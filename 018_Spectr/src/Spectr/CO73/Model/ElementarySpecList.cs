/*
 * Keeps ElementarySpec objects sorted by integer line energy. It is filled from a folder of .mct
 * tally files, generated from the model over an energy range, or read from a binary resource.
 * After filling from tallies or the model, Check records the energy range and gaps and rejects NaN
 * data. GetScaled merges neighbouring spectra, and GetPhotos, GetHalf and GetPair turn per-energy
 * peak values into ZedGraph curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Spectr.CO73.Model
{
    public class ElementarySpecList : SortedList<int, ElementarySpec>
    {
        /// <summary>
        /// These four values are set only by Check. After ReadBin, or with a null path, they keep
        /// their defaults: 0 and a null MissingE.
        /// </summary>
        public int MissingCnt { get; private set; }
        public int[] MissingE { get; private set; }
        public int MinimumE { get; private set; }
        public int MaximumE { get; private set; }
        public string Name { get; set; } = "";
        public DetectorType Type { get; set; } = DetectorType.LaBr_50x50;
        /// <summary>
        /// A null Path leaves the list empty and skips Check. MakeSingle reads every file
        /// normalised on the photo bin and then runs MakeMonochrome.
        /// </summary>
        public ElementarySpecList(string Path = null, bool normOnPhoto = false, bool MakeSingle = false)
        {
            if (MakeSingle)
                ReadTallySinglePeak(Path);
            else
                ReadTally(Path, normOnPhoto);
        }

        /// <summary>
        /// Generates energies from start up to but excluding stop. For start=100, stop=3000,
        /// step=10 that is 290 spectra, each on a 0..10000 grid. stop must stay at or below 10000
        /// so the peak index fits. single=true turns off both the half and the pair additions.
        /// </summary>
        public ElementarySpecList(int start, int stop, int DetIdx = 1, int step = 10, bool single = true,
            double peakRatio = 1.0, double HalfRatio = 1.0, double PairRatio = 1.0)
        {
            for (int E = start; E < stop; E += step)
            {
                var t = new ElementarySpec(E, 0, 10000, DetIdx, step, !single, !single ,peakRatio, HalfRatio, PairRatio);
                Add(t.E0, t);
            }
            Check();
        }

        /// <summary>
        /// Only deserialises the data; Check is not run, so MinimumE, MaximumE and MissingE keep
        /// their defaults.
        /// </summary>
        public ElementarySpecList(byte[] Resource)
        {
            System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(Resource));
            ReadBin(br);
        }

        /// <summary>
        /// Each file is keyed by the E0 parsed from its name. Two files with the same E0 make Add
        /// throw ArgumentException, and a folder with no .mct files makes Check throw on Keys[0].
        /// </summary>
        public void ReadTally(string Path, bool normOnPhoto = false)
        {
            if (Path != null)
            {
                Clear();
                String[] files = System.IO.Directory.GetFileSystemEntries(Path, "*.mct");
                foreach (string fileName in files)
                {
                    var et = new ElementarySpec();
                    et.ReadTally(fileName, normOnPhoto);
                    Add(et.E0, et);
                }
                Check();
            }

        }

        public void Norm(bool ByPhoto = false)
        {
            foreach (var t in Values)
            {
                t.Norm(ByPhoto);
            }
        }

        public void ReadTallySinglePeak(string Path)
        {
            if (Path != null)
            {
                Clear();
                String[] files = System.IO.Directory.GetFileSystemEntries(Path, "*.mct");
                foreach (string fileName in files)
                {
                    var et = new ElementarySpec();
                    et.ReadTally(fileName, true);
                    Add(et.E0, et);
                }
                Check();
                MakeMonochrome();

            }

        }

        /// <summary>
        /// For each spectrum, the bins at E0-510 and E0-1020 lose their excess over the mean of
        /// their two neighbours. For Key 1500, bin 99 loses cps[99]-(cps[98]+cps[100])/2 when that
        /// is positive. Those energies must exist as keys whenever they exceed MinimumE, or
        /// this[half] throws KeyNotFoundException.
        /// </summary>
        private void MakeMonochrome()
        {
            foreach (var elm in Values)
            {
                var Key = elm.E0;
                int half = Key - 510;
                int paired = Key - 1020;

                int xIdx = Key / 10;
                int xHalf = half / 10;
                int xPaired = paired / 10;

                var SpHalf = (half > MinimumE) ? this[half] : null;
                var SpPaired = (paired > MinimumE) ? this[paired] : null;

                var hCPS = (half > MinimumE) ? elm._CPS[xHalf] - (elm._CPS[xHalf + 1] + elm._CPS[xHalf - 1]) / 2.0 : 0.0;
                if (hCPS > 0 && SpHalf != null)
                {
                    for (int i = 0; i < xHalf - 14; i++)
                    {
                        elm._CPS[i] -= SpHalf._CPS[i] * hCPS * 0.0;
                        if (elm._CPS[i] < 0.0) elm._CPS[i] = 0.0;
                    }
                    elm._CPS[xHalf] -= hCPS;
                }

                var pCPS = (paired > MinimumE) ? elm._CPS[xPaired] - (elm._CPS[xPaired + 1] + elm._CPS[xPaired - 1]) / 2.0 : 0.0;
                if (pCPS > 0 && SpPaired != null)
                {
                    for (int i = 0; i < xPaired - 14; i++)
                    {
                        elm._CPS[i] -= SpPaired._CPS[i] * pCPS * 0.0;
                        if (elm._CPS[i] < 0.0) elm._CPS[i] = 0.0;
                    }
                    elm._CPS[xPaired] -= pCPS;
                }

                // 11-bin moving average computed in place and written one bin ahead of the window
                // centre. Later windows therefore include values already smoothed. It runs from
                // bin 9 up to xIdx-15.
                for (int i = 9; i < xIdx -14; i++)
                {
                    double Sum = 0;
                    for (int j = -5; j <= 5; j++)
                        Sum += elm._CPS[i + j];
                    elm._CPS[i + 1] = Sum / 11.0;                    
                }

            }

        }


        /// <summary>
        /// step is the integer mean spacing. Each gap wider than step records just one missing
        /// energy, previous+step. Keys 0..1000 by 10 with 500 absent give step 1000/99=10 and
        /// Missing=[500]. An empty list throws on Keys[0], a single entry divides by zero, and any
        /// NaN value throws DivideByZeroException.
        /// </summary>
        void Check()
        {
            MinimumE = 0;
            MaximumE = 10000;
            var Missing = new List<int>();
            MissingCnt = 0;
            // These two lines overwrite the 0 and 10000 assigned just above.
            MinimumE = Keys[0];
            MaximumE = Keys[Count - 1];
            int step = (MaximumE - MinimumE) / (Count - 1);
            for (int i = 1; i < Count; i++)
            {
                if (Keys[i] - Keys[i - 1] > step)
                    Missing.Add(Keys[i - 1] + step);
            }
            MissingE = Missing.ToArray();
            MissingCnt = Missing.Count;
            foreach (var el in Values)
            {
                foreach (var e in el._ENERGY)
                    if (double.IsNaN(e))
                        throw new DivideByZeroException();
                foreach (var e in el._CPS)
                    if (double.IsNaN(e))
                        throw new DivideByZeroException();
            }
        }

        /// <summary>
        /// Layout: Int32 character count, the name characters, Int32 detector type, Int32 entry
        /// count, and then for each entry an Int32 key followed by an ElementarySpec record. The
        /// key read here is the one stored, not the E0 inside the record. ReadChars counts
        /// characters, so the reader must use the same encoding the writer used.
        /// </summary>
        public void ReadBin(System.IO.BinaryReader br)
        {
            Clear();
            int cnt = br.ReadInt32();
            char[] chars = br.ReadChars(cnt);
            Name = new string(chars);
            Type = (DetectorType)br.ReadInt32();
            int Count = br.ReadInt32();
            for (int i = 0; i < Count; i++)
            {
                int E0 = br.ReadInt32();
                var elm = new ElementarySpec();
                elm.ReadBin(br);               
                Add(E0, elm);
            }
        }

        public void WriteBin(System.IO.BinaryWriter bw)
        {
            char[] chars = Name.ToCharArray();
            int cnt = chars.Count();
            bw.Write(cnt);
            bw.Write(chars);
            var tt = (int)Type;
            bw.Write(tt);
            bw.Write(Count);
            foreach (var kvp in this)
            {
                bw.Write(kvp.Key);
                kvp.Value.WriteBin(bw);
            }
        }

        /// <summary>
        /// Takes every run of cnt consecutive spectra in key order, bin-scales each by cnt and sums
        /// them. The result is keyed by the first key of the run, so 100 spectra with cnt=2 become
        /// 50. Spectra left over after the last full run are dropped. The new elements keep default
        /// E0, Photo, HalfPair and Pair.
        /// </summary>
        public ElementarySpecList GetScaled(int cnt = 2)
        {
            var Res = new ElementarySpecList();
            Res.Name = $"{Name}/{cnt}";
            Res.Type = Type;
            int newCnt = Count / cnt;
            for (int i = 0; i < newCnt; i++)
            {
                var elm = new ElementarySpec();
                elm._CPS = new double[Values[i * cnt].GetScaled(cnt)._CPS.Length];
                for (int j = 0; j < elm._CPS.Length; j++)
                    elm._CPS[j] = 0;
                for (int j = 0; j < cnt; j++)
                {
                    var oldEl = Values[i * cnt + j].GetScaled(cnt);
                    elm._ENERGY = oldEl._ENERGY;
                    for (int k = 0; k < elm._CPS.Length; k++)
                        elm._CPS[k] += oldEl._CPS[k];
                }
                Res.Add(this.Keys[i * cnt], elm);
            }
            Res.Check();
            return Res;
        }


        /// <summary>
        /// One point per entry in ascending key order: x is the key, y is the spectrum's Photo.
        /// </summary>
        public ZedGraph.IPointList GetPhotos()
        {
            ZedGraph.PointPairList Res = new ZedGraph.PointPairList();
            foreach (var kvp in this)
            {
                Res.Add(new ZedGraph.PointPair(kvp.Key, kvp.Value.Photo));
            }
            return Res;
        }

        /// <summary>
        /// Same as GetPhotos, but y is HalfPair.
        /// </summary>
        public ZedGraph.IPointList GetHalf()
        {
            ZedGraph.PointPairList Res = new ZedGraph.PointPairList();
            foreach (var kvp in this)
            {
                Res.Add(new ZedGraph.PointPair(kvp.Key, kvp.Value.HalfPair));
            }
            return Res;
        }

        /// <summary>
        /// Same as GetPhotos, but y is Pair.
        /// </summary>
        public ZedGraph.IPointList GetPair()
        {
            ZedGraph.PointPairList Res = new ZedGraph.PointPairList();
            foreach (var kvp in this)
            {
                Res.Add(new ZedGraph.PointPair(kvp.Key, kvp.Value.Pair));
            }
            return Res;
        }


    }
}
