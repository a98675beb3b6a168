/*
 * Holds one elementary spectrum for a line energy E0, as parallel arrays of energies and counts.
 * It also keeps the count values at E0 (Photo), E0-510 (HalfPair) and E0-1020 (Pair). A spectrum
 * is filled in one of three ways: built from a model in the parameterised constructor, parsed from
 * a tally text file, or read from a binary record. As a ZedGraph point list it hides the first two
 * and the last array entry. ElementarySpecList groups these objects by E0.
 */
using System;
using System.Linq;

namespace Spectr.CO73.Model
{
    public class ElementarySpec : ZedGraph.IPointList, ICloneable
    {
        /// <summary>
        /// Shallow copy: both arrays are shared with rhs, so an in-place change such as Norm on the
        /// copy also changes the original. Clone relies on this constructor.
        /// </summary>
        public ElementarySpec(ElementarySpec rhs) : this() 
        {
            _ENERGY = rhs._ENERGY;
            _CPS = rhs._CPS;
            E0 = rhs.E0;
            Photo = rhs.Photo;
            HalfPair = rhs.HalfPair;
            Pair = rhs.Pair;
            EThreshold = rhs.EThreshold;
        }
        /// <summary>
        /// ReadTally sets the decimal separator to "." so that parsing does not depend on the
        /// current culture.
        /// </summary>
        System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
        /// <summary>
        /// Defaults to 0.1. In this class it is only carried through the copy constructor and the
        /// binary round trip.
        /// </summary>
        public double EThreshold { get; set; } = 0.1;
        public double[] _ENERGY = new double[] { };
        public double[] _CPS = new double[] { };
        public ElementarySpec() { }
        /// <summary>
        /// Builds a model spectrum on the grid start, start+step, and so on. For e=1500, start=0,
        /// stop=10000, step=10: cnt=1000, E_i=10i, and the peak goes in bin 150. The constraint
        /// start &lt;= e &lt; stop must hold, or the peak index falls outside the array. When
        /// needHalf or needPair is set and e &gt; 1200, e-1020 must also be at least start.
        /// </summary>
        public ElementarySpec(int e, int start, int stop, int detIdx, int step, bool needHalf = false, bool needPair = false,
            double peakRatio = 1.0, double HalfRatio = 1.0, double PairRatio = 1.0)
        {
            int cnt = (stop - start) / step;
            _CPS = new double[cnt];
            _ENERGY = new double[cnt];
            var hamp = GetHalfAmp(e) * HalfRatio;
            var pamp = GetPairAmp(e) * PairRatio;
            for (int i = 0; i < cnt; i++)
            {
                double E = i * step + start;
                _ENERGY[i] = E;
                _CPS[i] = GetCompton(detIdx, e, E);
            }
            // The peak bin is overwritten with peakRatio, replacing the Compton value computed
            // there.
            _CPS[(e - start) / step] = peakRatio;
            // The added copy is the model spectrum for e-510, scaled by hamp. Because GetHalfAmp
            // returns 0 below 1410, energies between 1200 and 1410 add nothing.
            if (e > 1200 & needHalf )
            {
                for (int i = 0; i < cnt; i++)
                {
                    _CPS[i] += hamp * GetCompton(detIdx, e-510, _ENERGY[i]);
                }
                _CPS[(e - 510 - start) / step] += hamp * peakRatio;
            }
            if (e > 1200 & needPair)
            {
                for (int i = 0; i < cnt; i++)
                {
                    _CPS[i] += pamp * GetCompton(detIdx, e - 1020, _ENERGY[i]);
                }
                _CPS[(e - 1020 - start) / step] += pamp * peakRatio;
            }
            E0 = e;
            // The 1072 threshold differs from 1200. For 1072 < e <= 1200, HalfPair and Pair pick
            // up the plain continuum values in those bins.
            if (E0 > 1072)
            {
                HalfPair = _CPS[(e - 510 - start) / step];
                Pair = _CPS[(e - 1020 - start) / step];
            } else
            {
                HalfPair = 0.0;
                Pair = 0.0;
            }
        }

        /// <summary>
        /// Empirical amplitude that is 0 below 1410 and takes e0 clamped to 10000. At 1410 the
        /// formula gives 0.3384-0.26-0.15*sin(0.5499), which is about 0, so the amplitude starts
        /// continuously from zero.
        /// </summary>
        private double GetHalfAmp(int e0)
        {
            if (e0 < 1410)
                return 0;
            if (e0 > 10000) e0 = 10000;
            return -0.26 + 240 * e0 / 1000000.0 - 0.15 * Math.Sin((e0 - 1080.0) / 1400.0 + Math.PI / 10);
        }

        /// <summary>
        /// Same form as GetHalfAmp with different coefficients. At 1410 it gives about 0.0009, so
        /// it also starts near zero.
        /// </summary>
        private double GetPairAmp(int e0)
        {
            if (e0 < 1410)
                return 0;
            if (e0 > 10000) e0 = 10000;
            return -0.129 + 127.2 * e0 / 1000000 - 0.0795 * Math.Sin((e0 - 1080.0) / 1400.0 + Math.PI / 7.2);
        }

        /// <summary>
        /// Zero above e0. Within conv below e0 the value falls quadratically to 0 at e0. Below
        /// that, a cubic in e rescaled to 7000 applies. Example: for e0=1500, conv=200 and
        /// offset=16, so e=1400 gives s=0.5 and 0.25 times the value at 1300. The recursive call
        /// lands exactly on e0-conv, which takes the polynomial branch, so it recurses only once.
        /// </summary>
        private double GetCompton(int detIdx, int e0, double e)
        {
            double conv = (e0 > 3000) ? 240 : 240 - (3000.0 - e0) / 3000 * 80;
            double offset = ((e0 <= 3000) ? 10 + (3000.0 - e0) / 3000 * 12 : 10);
            if (e > e0) return 0;
            if (e > e0 - conv)
            {
                double Offset = GetCompton(detIdx, e0, e0 - conv);
                double s = (e0 - e) / conv;
                return Offset * s * s;
            }
            e = e / e0 * 7000;
            return offset/1000-0.5 * e * e/1000000000+0.18 * e * e * e/1000000000000;
        }

        public void ReadTallySinglePeak(string fileName) { ReadTally(fileName, true); }
        /// <summary>
        /// E0 is parsed from the file name with extensions stripped twice, so "1500.mct" yields
        /// 1500; a non-integer name throws FormatException.
        /// </summary>
        public void ReadTally(string fileName, bool normOnPhoto = false)
        {
            nfi.NumberDecimalSeparator = ".";
            string Name = System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetFileName(fileName));
            E0 = int.Parse(System.IO.Path.GetFileNameWithoutExtension(Name));

            String[] Lines = System.IO.File.ReadAllLines(fileName);
            int Idx = 0, LineCnt = Lines.Length;
            while (Idx < LineCnt && !(Lines[Idx].StartsWith("et"))) Idx++;
            // The second token of the line starting with "et" is the count of energy values that
            // follow.
            String[] splLines = Lines[Idx].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            String sCount = splLines[1];
            Idx++;
            int eCount = int.Parse(sCount);
            _ENERGY = new double[eCount];
            _CPS = new double[eCount];
            splLines = Lines[Idx].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int sIdx = 0, sCnt = splLines.Length;
            // Only eCount-1 energies are read, so the last entry stays 0. Tokens are consumed
            // across lines as each line runs out.
            for (int i = 0; i < eCount - 1 && Idx < LineCnt; i++)
            {
                if (sIdx == sCnt) { Idx++; splLines = Lines[Idx].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries); sIdx = 0; sCnt = splLines.Length; }
                _ENERGY[i] = double.Parse(splLines[sIdx++], nfi) * 1000;
                // Scaled by 1000 and floored after adding 0.01, so a parsed 1.4999999 becomes 1500
                // rather than 1499.
                _ENERGY[i] = Math.Floor(_ENERGY[i] + 0.01);
            }
            while (Idx < LineCnt && !(Lines[Idx].StartsWith("vals"))) Idx++;
            Idx++;
            splLines = Lines[Idx].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            sIdx = 0; sCnt = splLines.Length;
            double s = 0;
            for (int i = 0; i < eCount && Idx < LineCnt; i++)
            {
                if (sIdx == sCnt) { Idx++; splLines = Lines[Idx].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries); sIdx = 0; sCnt = splLines.Length; }
                _CPS[i] = double.Parse(splLines[sIdx++], nfi) *1000;
                if (_ENERGY[i] == E0) s = _CPS[i];
                sIdx++;
            }
            if (E0 > 1072)
            {
                _CPS[(E0 - 510) / 10] *= 1.0;
            }
            // Without photo normalisation, s becomes the sum of entries 2..eCount-4. If photo
            // normalisation is chosen but no energy matched E0, s stays 0 and the division yields
            // infinities or NaN.
            if (!normOnPhoto)
            {
                s = 0;
                for (int i = 0; i < eCount - 5; i++) s += _CPS[i + 2];
            }
            // Only entries 2..eCount-4 are divided; the first two and last three keep their raw
            // values.
            for (int i = 0; i < eCount - 5; i++) _CPS[i + 2] /= s;
            // Indexing by E0/10 assumes energies start at 0 and step by 10, so E0=1500 reads bin
            // 150.
            Photo = _CPS[E0 / 10];
            if (E0 > 1072)
            {
                HalfPair = _CPS[(E0 - 510) / 10];
                Pair = _CPS[(E0 - 1020) / 10];
            } else
            {
                HalfPair = 0;
                Pair = 0;
            }
        }

        /// <summary>
        /// Binary record layout: Int32 E0, photo, half, pair, threshold, Int32 count, then
        /// energy/count pairs; must match WriteBin field for field.
        /// </summary>
        public void ReadBin(System.IO.BinaryReader br)
        {
            E0 = br.ReadInt32();
            Photo = br.ReadDouble();
            HalfPair = br.ReadDouble();
            Pair = br.ReadDouble();
            EThreshold = br.ReadDouble();
            int Cnt = br.ReadInt32();
            _ENERGY = new double[Cnt];
            _CPS = new double[Cnt];
            for (int i = 0; i < Cnt; i++)
            {
                _ENERGY[i] = br.ReadDouble();
                _CPS[i] = br.ReadDouble();
            }
        }

        public void WriteBin(System.IO.BinaryWriter bw)
        {
            // E0 is an int, so this writes four bytes, matching the Int32 that ReadBin reads.
            bw.Write(E0);
            bw.Write(Photo);
            bw.Write(HalfPair);
            bw.Write(Pair);
            bw.Write(EThreshold);
            // Record length is written before the interleaved energy/count pairs, as ReadBin
            // expects.
            int Cnt = _ENERGY.Count();
            bw.Write(Cnt);
            for (int i = 0; i < Cnt; i++)
            {
                bw.Write(_ENERGY[i]);
                bw.Write(_CPS[i]);
            }
        }

        /// <summary>
        /// Sums each run of cnt adjacent bins and labels it with the energy at the start of the
        /// next run. For an array of 1003 and cnt=2: Count=1000, newCnt=500, bin 0 = CPS[0]+CPS[1]
        /// at ENERGY[2]. The result keeps three extra zero entries so that its Count equals newCnt.
        /// </summary>
        public ElementarySpec GetScaled(int cnt = 2)
        {
            ElementarySpec Res = new ElementarySpec();
            int newCnt = Count / cnt;
            Res._ENERGY = new double[newCnt + 3];
            Res._CPS = new double[newCnt + 3];
            for (int i = 0; i < newCnt; i++)
            {
                Res._ENERGY[i] = _ENERGY[(i + 1) * cnt];
                Res._CPS[i] = 0;
                for (int j = 0; j < cnt; j++)
                {
                    Res._CPS[i] += _CPS[i * cnt + j];
                }
            }
            Res.E0 = E0;
            // Photo, HalfPair and Pair come from this spectrum's unscaled bins, not from Res.
            // EThreshold is not copied and keeps its default.
            Res.Photo = _CPS[E0 / 10];
            if (Res.E0 > 1072)
            {
                Res.HalfPair = _CPS[(E0 - 510) / 10];
                Res.Pair = _CPS[(E0 - 1020) / 10];
            } else
            {
                Res.HalfPair = 0.0;
                Res.Pair = 0.0;
            }
            return Res;
        }


        public double Photo { get; private set; }
        public double HalfPair { get; private set; }
        public double Pair { get; private set; }
        public int E0 { get; private set; }
        /// <summary>
        /// Three less than the array length. Combined with the +2 offset in the indexer, the point
        /// list skips entries 0 and 1 and the last one.
        /// </summary>
        public int Count { get { return _ENERGY.Count() - 3; } }
        public ZedGraph.PointPair this[int idx] => new ZedGraph.PointPair(_ENERGY[idx + 2], _CPS[idx + 2]);

        public object Clone()
        {
            return new ElementarySpec(this);
        }

        /// <summary>
        /// By photo, the divisor is the first count from index 4 on whose energy equals E0;
        /// otherwise it is the sum from index 4 on. A non-positive or missing divisor becomes 1,
        /// leaving the data unchanged. The division applies to every entry, including indices 0..3.
        /// </summary>
        public void Norm(bool byPhoto)
        {
            double Norm = 0;
            if (byPhoto)
            {
                for(int i = 4; i < _CPS.Count(); i++)
                {
                    if (_ENERGY[i] == E0)
                    {
                        Norm = _CPS[i];
                        break;
                    }
                }
            } else
            {
                for (int i = 4; i < _CPS.Count(); i++)
                {
                    Norm += _CPS[i];
                }
            }

            if (Norm <= 0.0) Norm = 1.0;

            for (int i = 0; i < _CPS.Count(); i++)
            {
                _CPS[i] /= Norm;
            }
        }
    }
}
