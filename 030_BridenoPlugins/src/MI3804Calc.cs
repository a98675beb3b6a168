/*
 * Turns one sample of raw inclinometer channel readings into corrected zenith, azimuth and
 * toolface, plus two scaled magnetic components, using calibration data from three files that
 * share a path prefix. LoadCorrect must run first: it reads per-channel factors, offsets, scales
 * and misalignment angles from a text file, and four correction tables from two binary files. Calc
 * subtracts a baseline and applies the calibration, then derives the angles. It picks table cells
 * by 30° toolface and azimuth sectors and 10° zenith steps, and adds interpolated corrections to
 * the raw values. SetChannels copies the latest results into a caller's dictionary, and all
 * intermediates live in instance fields, so concurrent calls on one instance overwrite each
 * other's state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brideno.Plugins
{
    public partial class MI3804Calc
    {
        /// <summary>
        /// Set once in the constructor and used for every degree-radian conversion. The fields that
        /// follow hold an integer factor, an integer offset and a double scale for each of six
        /// channels. LoadCorrect fills them and Calc applies them as factor * (reading + offset) *
        /// scale; until LoadCorrect runs they are zero, so every scaled channel is zero.
        /// </summary>
        private double m_Pi;

        // калибровка каналов: множитель, смещение, масштаб
        private int m_Mag1Factor;
        private int m_Mag1Offset;
        private double m_Mag1Scale;
        private int m_Acc1Factor;
        private int m_Acc1Offset;
        private double m_Acc1Scale;
        private int m_Mag2Factor;
        private int m_Mag2Offset;
        private double m_Mag2Scale;
        private int m_Acc3Factor;
        private int m_Acc3Offset;
        private double m_Acc3Scale;
        private int m_Mag3Factor;
        private int m_Mag3Offset;
        private double m_Mag3Scale;
        private int m_Acc2Factor;
        private int m_Acc2Offset;
        private double m_Acc2Scale;

        // углы перекоса осей, рад
        private double m_Angle0;
        /// <summary>
        /// Ten misalignment angles and the toolface offset; LoadCorrect reads them in degrees and
        /// stores them in radians, and Calc uses the sines of the angles to mix each channel with
        /// its neighbours.
        /// </summary>
        private double m_Angle1;
        private double m_Angle2;
        private double m_Angle3;
        private double m_Angle4;
        private double m_Angle5;
        private double m_Angle6;
        private double m_Angle7;
        private double m_Angle8;
        private double m_Angle9;
        private double m_ToolfaceOffset;

        /// <summary>
        /// Scratch values for one binary cell during LoadCorrect; the two angle values are divided
        /// by 10 before they are stored in the tables.
        /// </summary>
        private short m_RawAzimuth;
        private short m_RawZenith;
        private short m_RawZ;
        private short m_RawH;
        /// <summary>
        /// Number of zenith levels per table, taken from the second binary file; it bounds both the
        /// load loop and the zenith search in Calc. The tables' first dimension is 11 and levels
        /// start at 1, so a count above 10 makes loading throw IndexOutOfRangeException.
        /// </summary>
        private short m_TableCount;

        // таблицы коррекций [зенит, азимут, визир]
        private double[,,] m_AzimuthTable;
        /// <summary>
        /// All four tables are indexed [zenith level, azimuth sector, toolface sector] with index 0
        /// left unused: levels run 1..m_TableCount and sectors 1..12. The two double tables hold
        /// degree corrections added directly to zenith and azimuth, and the two integer tables hold
        /// relative corrections for the Z and H components.
        /// </summary>
        private double[,,] m_ZenithTable;
        private int[,,] m_ZTable;
        private int[,,] m_HTable;

        private double m_ToolfaceFrac;
        private double m_AzimuthFrac;
        private double m_ZenithFrac;
        private double m_Mag1;
        private double m_Mag2;
        private double m_Mag3;
        private double m_Acc1;
        private double m_Acc2;
        private double m_Acc3;
        private double m_ZenithRad;
        private double m_ToolfaceRad;
        private double m_ZenithDeg;
        private double m_ToolfaceDeg;
        private double m_MagNorth;
        private double m_MagEast;
        private double m_MagVertical;
        private double m_AzimuthRaw;
        private double m_MagHorizontal;
        private double m_BaseZ;
        private double m_BaseH;
        private double m_Toolface;
        private double m_Azimuth;
        private double m_Zenith;
        private double m_ResultZ;
        private double m_ResultH;
        private double m_ResultAzimut;
        private double m_ResultZen;
        private double m_ValueA;
        private double m_ValueB;
        private double m_RowValue1;
        private double m_RowValue2;
        private double m_Correction;
        private int m_ToolfaceIdx1;
        private int m_ToolfaceIdx2;
        private int m_AzimuthIdx1;
        private int m_AzimuthIdx2;
        private int m_ZenithIdx1;
        private int m_ZenithIdx2;

        /// <summary>
        /// Возвращает или задает значение, определяющее, что коррекции загружены.
        /// </summary>
        public bool CorretsLoaded { get; private set; }

        /// <summary>
        /// Results of the most recent Calc call, zero before the first one. CalcZen, CalcAzimut and
        /// CalcVizir are in degrees, and CalcVizir receives no table correction. CalcZ and CalcH
        /// are the vertical and horizontal magnetic components multiplied by 10 and then corrected.
        /// </summary>
        public double CalcZen { get; private set; }

        public double CalcAzimut { get; private set; }

        public double CalcZ { get; private set; }

        public double CalcH { get; private set; }

        public double CalcVizir { get; private set; }

        private double Sin(double x)
        {
            return Math.Sin(x);
        }

        private double Cos(double x)
        {
            return Math.Cos(x);
        }

        private double Sqrt(double a)
        {
            return Math.Sqrt(a);
        }

        private double Pow2(double x)
        {
            return x * x;
        }

        /// <summary>
        /// Plain accessors used interchangeably with direct indexing in Calc and LoadCorrect;
        /// out-of-range indices throw IndexOutOfRangeException from the array itself.
        /// </summary>
        private double GetCell(double[,,] table, int i, int j, int k) => table[i, j, k];

        private void SetCell(double[,,] table, int i, int j, int k, double value) => table[i, j, k] = value;

        private int GetIntCell(int[,,] table, int i, int j, int k) => table[i, j, k];

        private void SetIntCell(int[,,] table, int i, int j, int k, int value) => table[i, j, k] = value;

        private double Atan(double x)
        {
            return Math.Atan(x);
        }

        /// <summary>
        /// Writes the five results of the last Calc into the dictionary under keys defined on
        /// Brideno.Task3804; existing entries are overwritten through the indexer and other entries
        /// are left as they are.
        /// </summary>
        public void SetChannels(Dictionary<string, double> ch)
        {
            ch[Brideno.Task3804.s_CalcZen] = CalcZen;
            ch[Brideno.Task3804.s_CalcAzimut] = CalcAzimut;
            ch[Brideno.Task3804.s_CalcVizir] = CalcVizir;
            ch[Brideno.Task3804.s_CalcZ] = CalcZ;
            ch[Brideno.Task3804.s_CalcH] = CalcH;
        }

        /// <summary>
        /// Expects k to hold at least nine readings: indexes 3 to 8 are the six channels, and index
        /// 1 is a baseline subtracted from each of them. Call LoadCorrect first, because with zero
        /// calibration every channel is zero and the zenith ratio becomes 0/0, which is NaN.
        /// </summary>
        public void Calc(double[] k)
        {
            m_Mag1 = k[3] - k[1];
            m_Acc1 = k[4] - k[1];
            m_Mag2 = k[5] - k[1];
            m_Acc3 = k[6] - k[1];
            m_Mag3 = k[7] - k[1];
            m_Acc2 = k[8] - k[1];

            // Calibration per channel; for example factor -1, offset 100 and scale 0.5 on a
            // baseline-relative reading of 300 give -1 * 400 * 0.5 = -200.
            m_Mag1 = m_Mag1Factor * (m_Mag1 + m_Mag1Offset) * m_Mag1Scale;
            m_Mag2 = m_Mag2Factor * (m_Mag2 + m_Mag2Offset) * m_Mag2Scale;
            m_Mag3 = m_Mag3Factor * (m_Mag3 + m_Mag3Offset) * m_Mag3Scale;
            m_Acc1 = m_Acc1Factor * (m_Acc1 + m_Acc1Offset) * m_Acc1Scale;
            m_Acc2 = m_Acc2Factor * (m_Acc2 + m_Acc2Offset) * m_Acc2Scale;
            m_Acc3 = m_Acc3Factor * (m_Acc3 + m_Acc3Offset) * m_Acc3Scale;

            // поправки на перекос осей
            m_Acc1 -= m_Acc2 * Sin(m_Angle0) - m_Acc3 * Sin(m_Angle1);
            // Each line uses values already corrected by the lines above it, so m_Acc2 is
            // corrected with the new m_Acc1, and m_Acc3 with the new m_Acc1 and m_Acc2; reordering
            // these lines changes the results.
            m_Acc2 -= m_Acc1 * Sin(m_Angle2);
            m_Acc3 -= m_Acc1 * Sin(m_Angle3) - m_Acc2 * Sin(m_Angle8);
            m_Mag1 -= m_Mag2 * Sin(m_Angle4) - m_Mag3 * Sin(m_Angle5);
            m_Mag2 -= m_Mag1 * Sin(m_Angle6);
            m_Mag3 = m_Mag3 - m_Mag1 * Sin(m_Angle7) - m_Mag2 * Sin(m_Angle9);

            // зенит
            m_ZenithRad = Sqrt(Pow2(m_Acc2) + Pow2(m_Acc3));
            // The ratio of the cross-axis magnitude to m_Acc1 gives an arctangent in (-π/2, π/2),
            // and adding π to negatives maps it into [0, π]. Example: m_Acc1 = -1 with magnitude 1
            // gives atan(-1) = -π/4, then 3π/4, i.e. 135°. A zero m_Acc1 with a nonzero magnitude
            // divides to +Infinity and yields π/2, while both zero yield NaN.
            m_ZenithRad = Atan(m_ZenithRad / m_Acc1);
            if (m_ZenithRad < 0)
            {
                m_ZenithRad += m_Pi;
            }
            m_ZenithDeg = m_ZenithRad * 180 / m_Pi;

            // визир
            m_ToolfaceRad = Atan(m_Acc2 / m_Acc3);
            // These branches restore the quadrant lost by the single-argument arctangent, giving
            // [0, 2π). A negative m_Acc3 adds π, and a positive m_Acc3 with a negative m_Acc2 adds
            // 2π. Example: m_Acc2 = -1 and m_Acc3 = 1 give -π/4 + 2π = 7π/4, i.e. 315°. A zero
            // m_Acc2 or m_Acc3 matches no branch.
            if (m_Acc3 < 0 && m_Acc2 > 0)
            {
                m_ToolfaceRad += m_Pi;
            }
            if (m_Acc3 < 0 && m_Acc2 < 0)
            {
                m_ToolfaceRad += m_Pi;
            }
            if (m_Acc3 > 0 && m_Acc2 < 0)
            {
                m_ToolfaceRad += 2 * m_Pi;
            }
            // The offset is subtracted and the angle is wrapped by at most one turn, so the result
            // stays in [0, 2π) only while the offset lies within ±2π. Example: 10° minus a 30°
            // offset gives -20°, wrapped to 340°.
            m_ToolfaceRad -= m_ToolfaceOffset;
            if (m_ToolfaceRad < 0)
            {
                m_ToolfaceRad += 2 * m_Pi;
            }
            if (m_ToolfaceRad >= 2 * m_Pi)
            {
                m_ToolfaceRad -= 2 * m_Pi;
            }
            m_ToolfaceDeg = m_ToolfaceRad * 180 / m_Pi;

            // азимут
            m_MagNorth = m_Mag1 * Sin(m_ZenithRad) + m_Mag2 * Cos(m_ToolfaceRad) * Cos(m_ZenithRad) + m_Mag3 * Sin(m_ToolfaceRad) * Cos(m_ZenithRad);
            m_MagEast = m_Mag3 * Cos(m_ToolfaceRad) - m_Mag2 * Sin(m_ToolfaceRad);
            m_MagVertical = m_Mag1 * Cos(m_ZenithRad) - m_Mag2 * Sin(m_ZenithRad) * Cos(m_ToolfaceRad) - m_Mag3 * Sin(m_ZenithRad) * Sin(m_ToolfaceRad);
            m_MagHorizontal = Sqrt(Pow2(m_MagNorth) + Pow2(m_MagEast));
            // Same quadrant restoration as for the toolface, with m_MagNorth in the role of
            // m_Acc3, converted to degrees in [0, 360); no offset is applied to the azimuth.
            m_AzimuthRaw = Atan(m_MagEast / m_MagNorth);
            if (m_MagNorth < 0 && m_MagEast > 0)
            {
                m_AzimuthRaw += m_Pi;
            }
            if (m_MagNorth < 0 && m_MagEast < 0)
            {
                m_AzimuthRaw += m_Pi;
            }
            if (m_MagNorth > 0 && m_MagEast < 0)
            {
                m_AzimuthRaw += 2 * m_Pi;
            }
            m_AzimuthRaw = m_AzimuthRaw * 180 / m_Pi;

            // Z and H are the vertical and horizontal components scaled by 10. The toolface is
            // published as CalcVizir here without any table correction, while the working copies
            // below drive the table lookups.
            m_BaseZ = m_MagVertical * 10;
            m_BaseH = m_MagHorizontal * 10;
            m_Toolface = m_ToolfaceDeg;
            CalcVizir = m_ToolfaceDeg;
            m_Azimuth = m_AzimuthRaw;
            m_Zenith = m_ZenithDeg;

            // Defaults used when no range test below matches, for example for a NaN angle. Index 1
            // on both sides with zero fraction makes each interpolation read a single table cell.
            m_ToolfaceFrac = 0;
            m_AzimuthFrac = 0;
            m_ZenithFrac = 0;
            m_ToolfaceIdx1 = 1;
            m_ToolfaceIdx2 = 1;
            m_AzimuthIdx1 = 1;
            m_AzimuthIdx2 = 1;
            m_ZenithIdx1 = 1;
            m_ZenithIdx2 = 1;

            // сектор визира
            if (0 <= m_Toolface && m_Toolface < 30)
            {
                // Twelve 30° sectors map to table columns 1..12, and each sector brackets columns
                // n and n+1 with the fraction measured from the sector's start. Example: 100°
                // falls in 90–120, giving columns 4 and 5 with fraction 10.
                m_ToolfaceIdx1 = 1;
                m_ToolfaceIdx2 = 2;
                m_ToolfaceFrac = m_Toolface;
            }
            if (30 <= m_Toolface && m_Toolface < 60)
            {
                m_ToolfaceIdx1 = 2;
                m_ToolfaceIdx2 = 3;
                m_ToolfaceFrac = m_Toolface - 30;
            }
            if (60 <= m_Toolface && m_Toolface < 90)
            {
                m_ToolfaceIdx1 = 3;
                m_ToolfaceIdx2 = 4;
                m_ToolfaceFrac = m_Toolface - 60;
            }
            if (90 <= m_Toolface && m_Toolface < 120)
            {
                m_ToolfaceIdx1 = 4;
                m_ToolfaceIdx2 = 5;
                m_ToolfaceFrac = m_Toolface - 90;
            }
            if (120 <= m_Toolface && m_Toolface < 150)
            {
                m_ToolfaceIdx1 = 5;
                m_ToolfaceIdx2 = 6;
                m_ToolfaceFrac = m_Toolface - 120;
            }
            if (150 <= m_Toolface && m_Toolface < 180)
            {
                m_ToolfaceIdx1 = 6;
                m_ToolfaceIdx2 = 7;
                m_ToolfaceFrac = m_Toolface - 150;
            }
            if (180 <= m_Toolface && m_Toolface < 210)
            {
                m_ToolfaceIdx1 = 7;
                m_ToolfaceIdx2 = 8;
                m_ToolfaceFrac = m_Toolface - 180;
            }
            if (210 <= m_Toolface && m_Toolface < 240)
            {
                m_ToolfaceIdx1 = 8;
                m_ToolfaceIdx2 = 9;
                m_ToolfaceFrac = m_Toolface - 210;
            }
            if (240 <= m_Toolface && m_Toolface < 270)
            {
                m_ToolfaceIdx1 = 9;
                m_ToolfaceIdx2 = 10;
                m_ToolfaceFrac = m_Toolface - 240;
            }
            if (270 <= m_Toolface && m_Toolface < 300)
            {
                m_ToolfaceIdx1 = 10;
                m_ToolfaceIdx2 = 11;
                m_ToolfaceFrac = m_Toolface - 270;
            }
            if (300 <= m_Toolface && m_Toolface < 330)
            {
                m_ToolfaceIdx1 = 11;
                m_ToolfaceIdx2 = 12;
                m_ToolfaceFrac = m_Toolface - 300;
            }
            if (330 <= m_Toolface && m_Toolface < 360)
            {
                // The last sector pairs column 12 with column 1, so values between 330° and 360°
                // interpolate back toward the 0° column; for example 345° gives columns 12 and 1
                // with fraction 15.
                m_ToolfaceIdx1 = 12;
                m_ToolfaceIdx2 = 1;
                m_ToolfaceFrac = m_Toolface - 330;
            }

            // интервал зенита
            for (int a = 1; a <= m_TableCount - 1; a++)
            {
                // Every iteration runs all three tests, and later matches overwrite earlier ones,
                // so the last a that matches wins. Example with m_TableCount = 10 and zenith 25°:
                // at a = 1 the third test sets levels 1 and 2 with fraction 5. At a = 2 the first
                // test replaces them with levels 2 and 3 and fraction 5, and no later a matches.
                if (a * 10 <= m_Zenith && m_Zenith < a * 10 + 10)
                {
                    m_ZenithIdx1 = a;
                    m_ZenithIdx2 = a + 1;
                    m_ZenithFrac = m_Zenith - a * 10;
                }
                // The 0°–10° case is checked on every pass and so always wins, giving levels 1 and
                // 2 with the zenith itself as fraction. With m_TableCount of 1 or less the loop
                // never runs and the defaults remain.
                if (0 <= m_Zenith && m_Zenith < 10)
                {
                    m_ZenithIdx1 = 1;
                    m_ZenithIdx2 = 2;
                    m_ZenithFrac = m_Zenith;
                }
                // The third test reaches one step past the first, so at the last a it covers
                // zeniths from 10 * m_TableCount up to 10 * m_TableCount + 10. Beyond that nothing
                // matches and the defaults remain.
                if (a * 10 + 10 <= m_Zenith && m_Zenith < a * 10 + 20)
                {
                    m_ZenithIdx1 = a;
                    m_ZenithIdx2 = a + 1;
                    m_ZenithFrac = m_Zenith - a * 10 - 10;
                }
            }

            // сектор азимута
            if (0 <= m_Azimuth && m_Azimuth < 30)
            {
                // Same 30° sector scheme as the toolface, selecting table rows instead of columns.
                m_AzimuthIdx1 = 1;
                m_AzimuthIdx2 = 2;
                m_AzimuthFrac = m_Azimuth;
            }
            if (30 <= m_Azimuth && m_Azimuth < 60)
            {
                m_AzimuthIdx1 = 2;
                m_AzimuthIdx2 = 3;
                m_AzimuthFrac = m_Azimuth - 30;
            }
            if (60 <= m_Azimuth && m_Azimuth < 90)
            {
                m_AzimuthIdx1 = 3;
                m_AzimuthIdx2 = 4;
                m_AzimuthFrac = m_Azimuth - 60;
            }
            if (90 <= m_Azimuth && m_Azimuth < 120)
            {
                m_AzimuthIdx1 = 4;
                m_AzimuthIdx2 = 5;
                m_AzimuthFrac = m_Azimuth - 90;
            }
            if (120 <= m_Azimuth && m_Azimuth < 150)
            {
                m_AzimuthIdx1 = 5;
                m_AzimuthIdx2 = 6;
                m_AzimuthFrac = m_Azimuth - 120;
            }
            if (150 <= m_Azimuth && m_Azimuth < 180)
            {
                m_AzimuthIdx1 = 6;
                m_AzimuthIdx2 = 7;
                m_AzimuthFrac = m_Azimuth - 150;
            }
            if (180 <= m_Azimuth && m_Azimuth < 210)
            {
                m_AzimuthIdx1 = 7;
                m_AzimuthIdx2 = 8;
                m_AzimuthFrac = m_Azimuth - 180;
            }
            if (210 <= m_Azimuth && m_Azimuth < 240)
            {
                m_AzimuthIdx1 = 8;
                m_AzimuthIdx2 = 9;
                m_AzimuthFrac = m_Azimuth - 210;
            }
            if (240 <= m_Azimuth && m_Azimuth < 270)
            {
                m_AzimuthIdx1 = 9;
                m_AzimuthIdx2 = 10;
                m_AzimuthFrac = m_Azimuth - 240;
            }
            if (270 <= m_Azimuth && m_Azimuth < 300)
            {
                m_AzimuthIdx1 = 10;
                m_AzimuthIdx2 = 11;
                m_AzimuthFrac = m_Azimuth - 270;
            }
            if (300 <= m_Azimuth && m_Azimuth < 330)
            {
                m_AzimuthIdx1 = 11;
                m_AzimuthIdx2 = 12;
                m_AzimuthFrac = m_Azimuth - 300;
            }
            if (330 <= m_Azimuth && m_Azimuth < 360)
            {
                m_AzimuthIdx1 = 12;
                m_AzimuthIdx2 = 1;
                m_AzimuthFrac = m_Azimuth - 330;
            }

            // коррекция зенита
            m_ValueA = m_ZenithTable[m_ZenithIdx1, m_AzimuthIdx1, m_ToolfaceIdx1] + (GetCell(m_ZenithTable, m_ZenithIdx1, m_AzimuthIdx1, m_ToolfaceIdx2) - GetCell(m_ZenithTable, m_ZenithIdx1, m_AzimuthIdx1, m_ToolfaceIdx1)) / 30 * m_ToolfaceFrac;
            // m_ValueA and m_ValueB interpolate along the toolface columns at the lower and upper
            // zenith levels, dividing each column difference by the 30° sector width. m_RowValue1
            // then interpolates between them over the 10° zenith step. Example: cells 2.0 and 5.0
            // with toolface fraction 10 give 2.0 + 3.0 / 30 * 10 = 3.0.
            m_ValueB = m_ZenithTable[m_ZenithIdx2, m_AzimuthIdx1, m_ToolfaceIdx1] + (GetCell(m_ZenithTable, m_ZenithIdx2, m_AzimuthIdx1, m_ToolfaceIdx2) - m_ZenithTable[m_ZenithIdx2, m_AzimuthIdx1, m_ToolfaceIdx1]) / 30 * m_ToolfaceFrac;
            m_RowValue1 = m_ValueA + (m_ValueB - m_ValueA) / 10 * m_ZenithFrac;
            // Below 10° only the lower level is used, and from 10 * m_TableCount upward only the
            // upper one, so the zenith fraction is ignored at both ends.
            if (0 <= m_Zenith && m_Zenith < 10)
            {
                m_RowValue1 = m_ValueA;
            }
            if (10 * m_TableCount <= m_Zenith)
            {
                m_RowValue1 = m_ValueB;
            }
            // The same two-step interpolation is repeated on the second azimuth row. m_ValueA and
            // m_ValueB are reused, so m_RowValue1 must be computed before they are overwritten.
            m_ValueA = GetCell(m_ZenithTable, m_ZenithIdx1, m_AzimuthIdx2, m_ToolfaceIdx1) + (GetCell(m_ZenithTable, m_ZenithIdx1, m_AzimuthIdx2, m_ToolfaceIdx2) - GetCell(m_ZenithTable, m_ZenithIdx1, m_AzimuthIdx2, m_ToolfaceIdx1)) / 30 * m_ToolfaceFrac;
            m_ValueB = m_ZenithTable[m_ZenithIdx2, m_AzimuthIdx2, m_ToolfaceIdx1] + (m_ZenithTable[m_ZenithIdx2, m_AzimuthIdx2, m_ToolfaceIdx2] - GetCell(m_ZenithTable, m_ZenithIdx2, m_AzimuthIdx2, m_ToolfaceIdx1)) / 30 * m_ToolfaceFrac;
            m_RowValue2 = m_ValueA + (m_ValueB - m_ValueA) / 10 * m_ZenithFrac;
            if (0 <= m_Zenith && m_Zenith < 10)
            {
                m_RowValue2 = m_ValueA;
            }
            if (10 * m_TableCount <= m_Zenith)
            {
                m_RowValue2 = m_ValueB;
            }
            // The two azimuth rows are blended over the 30° sector, and the corrected zenith is
            // then wrapped by at most one turn into [0, 360).
            m_Correction = m_RowValue1 + (m_RowValue2 - m_RowValue1) / 30 * m_AzimuthFrac;
            m_ResultZen = m_Zenith + m_Correction;
            if (m_ResultZen < 0)
            {
                m_ResultZen += 360;
            }
            if (m_ResultZen >= 360)
            {
                m_ResultZen -= 360;
            }
            CalcZen = m_ResultZen;

            // коррекция азимута
            m_ValueA = GetCell(m_AzimuthTable, m_ZenithIdx1, m_AzimuthIdx1, m_ToolfaceIdx1) + (GetCell(m_AzimuthTable, m_ZenithIdx1, m_AzimuthIdx1, m_ToolfaceIdx2) - GetCell(m_AzimuthTable, m_ZenithIdx1, m_AzimuthIdx1, m_ToolfaceIdx1)) / 30 * m_ToolfaceFrac;
            m_ValueB = GetCell(m_AzimuthTable, m_ZenithIdx2, m_AzimuthIdx1, m_ToolfaceIdx1) + (m_AzimuthTable[m_ZenithIdx2, m_AzimuthIdx1, m_ToolfaceIdx2] - m_AzimuthTable[m_ZenithIdx2, m_AzimuthIdx1, m_ToolfaceIdx1]) / 30 * m_ToolfaceFrac;
            m_RowValue1 = m_ValueA + (m_ValueB - m_ValueA) / 10 * m_ZenithFrac;
            if (0 <= m_Zenith && m_Zenith < 10)
            {
                m_RowValue1 = m_ValueA;
            }
            if (10 * m_TableCount <= m_Zenith)
            {
                m_RowValue1 = m_ValueB;
            }
            m_ValueA = GetCell(m_AzimuthTable, m_ZenithIdx1, m_AzimuthIdx2, m_ToolfaceIdx1) + (GetCell(m_AzimuthTable, m_ZenithIdx1, m_AzimuthIdx2, m_ToolfaceIdx2) - GetCell(m_AzimuthTable, m_ZenithIdx1, m_AzimuthIdx2, m_ToolfaceIdx1)) / 30 * m_ToolfaceFrac;
            m_ValueB = GetCell(m_AzimuthTable, m_ZenithIdx2, m_AzimuthIdx2, m_ToolfaceIdx1) + (GetCell(m_AzimuthTable, m_ZenithIdx2, m_AzimuthIdx2, m_ToolfaceIdx2) - GetCell(m_AzimuthTable, m_ZenithIdx2, m_AzimuthIdx2, m_ToolfaceIdx1)) / 30 * m_ToolfaceFrac;
            m_RowValue2 = m_ValueA + (m_ValueB - m_ValueA) / 10 * m_ZenithFrac;
            if (0 <= m_Zenith && m_Zenith < 10)
            {
                m_RowValue2 = m_ValueA;
            }
            if (10 * m_TableCount <= m_Zenith)
            {
                m_RowValue2 = m_ValueB;
            }
            m_Correction = m_RowValue1 + (m_RowValue2 - m_RowValue1) / 30 * m_AzimuthFrac;
            m_ResultAzimut = m_Azimuth + m_Correction;
            if (m_ResultAzimut < 0)
            {
                m_ResultAzimut += 360;
            }
            if (m_ResultAzimut >= 360)
            {
                m_ResultAzimut -= 360;
            }
            CalcAzimut = m_ResultAzimut;

            // коррекция Z
            m_ValueA = GetIntCell(m_ZTable, m_ZenithIdx1, m_AzimuthIdx1, m_ToolfaceIdx1) + (GetIntCell(m_ZTable, m_ZenithIdx1, m_AzimuthIdx1, m_ToolfaceIdx2) - m_ZTable[m_ZenithIdx1, m_AzimuthIdx1, m_ToolfaceIdx1]) / 30 * m_ToolfaceFrac;
            // Same lookup, with the same indices and fractions, on the Z table.
            m_ValueB = GetIntCell(m_ZTable, m_ZenithIdx2, m_AzimuthIdx1, m_ToolfaceIdx1) + (GetIntCell(m_ZTable, m_ZenithIdx2, m_AzimuthIdx1, m_ToolfaceIdx2) - GetIntCell(m_ZTable, m_ZenithIdx2, m_AzimuthIdx1, m_ToolfaceIdx1)) / 30 * m_ToolfaceFrac;
            m_RowValue1 = m_ValueA + (m_ValueB - m_ValueA) / 10 * m_ZenithFrac;
            if (0 <= m_Zenith && m_Zenith < 10)
            {
                m_RowValue1 = m_ValueA;
            }
            if (10 * m_TableCount <= m_Zenith)
            {
                m_RowValue1 = m_ValueB;
            }
            m_ValueA = GetIntCell(m_ZTable, m_ZenithIdx1, m_AzimuthIdx2, m_ToolfaceIdx1) + (GetIntCell(m_ZTable, m_ZenithIdx1, m_AzimuthIdx2, m_ToolfaceIdx2) - GetIntCell(m_ZTable, m_ZenithIdx1, m_AzimuthIdx2, m_ToolfaceIdx1)) / 30 * m_ToolfaceFrac;
            m_ValueB = GetIntCell(m_ZTable, m_ZenithIdx2, m_AzimuthIdx2, m_ToolfaceIdx1) + (GetIntCell(m_ZTable, m_ZenithIdx2, m_AzimuthIdx2, m_ToolfaceIdx2) - GetIntCell(m_ZTable, m_ZenithIdx2, m_AzimuthIdx2, m_ToolfaceIdx1)) / 30 * m_ToolfaceFrac;
            m_RowValue2 = m_ValueA + (m_ValueB - m_ValueA) / 10 * m_ZenithFrac;
            if (0 <= m_Zenith && m_Zenith < 10)
            {
                m_RowValue2 = m_ValueA;
            }
            if (10 * m_TableCount <= m_Zenith)
            {
                m_RowValue2 = m_ValueB;
            }
            m_Correction = m_RowValue1 + (m_RowValue2 - m_RowValue1) / 30 * m_AzimuthFrac;
            // The correction is relative to the base value: correction / 50000 is a fraction of
            // m_BaseZ, rounded to a whole number with Math.Round's default to-even midpoint rule.
            // Example: a correction of 500 on a base of 4000 gives 500 / 50000 * 4000 = 40, so
            // CalcZ = 4040.
            m_ResultZ = m_BaseZ + Math.Round(m_Correction / 50000 * m_BaseZ);
            CalcZ = m_ResultZ;

            // коррекция H
            m_ValueA = GetIntCell(m_HTable, m_ZenithIdx1, m_AzimuthIdx1, m_ToolfaceIdx1) + (GetIntCell(m_HTable, m_ZenithIdx1, m_AzimuthIdx1, m_ToolfaceIdx2) - GetIntCell(m_HTable, m_ZenithIdx1, m_AzimuthIdx1, m_ToolfaceIdx1)) / 30 * m_ToolfaceFrac;
            m_ValueB = GetIntCell(m_HTable, m_ZenithIdx2, m_AzimuthIdx1, m_ToolfaceIdx1) + (GetIntCell(m_HTable, m_ZenithIdx2, m_AzimuthIdx1, m_ToolfaceIdx2) - m_HTable[m_ZenithIdx2, m_AzimuthIdx1, m_ToolfaceIdx1]) / 30 * m_ToolfaceFrac;
            m_RowValue1 = m_ValueA + (m_ValueB - m_ValueA) / 10 * m_ZenithFrac;
            if (0 <= m_Zenith && m_Zenith < 10)
            {
                m_RowValue1 = m_ValueA;
            }
            if (10 * m_TableCount <= m_Zenith)
            {
                m_RowValue1 = m_ValueB;
            }
            m_ValueA = GetIntCell(m_HTable, m_ZenithIdx1, m_AzimuthIdx2, m_ToolfaceIdx1) + (GetIntCell(m_HTable, m_ZenithIdx1, m_AzimuthIdx2, m_ToolfaceIdx2) - GetIntCell(m_HTable, m_ZenithIdx1, m_AzimuthIdx2, m_ToolfaceIdx1)) / 30 * m_ToolfaceFrac;
            m_ValueB = m_HTable[m_ZenithIdx2, m_AzimuthIdx2, m_ToolfaceIdx1] + (GetIntCell(m_HTable, m_ZenithIdx2, m_AzimuthIdx2, m_ToolfaceIdx2) - GetIntCell(m_HTable, m_ZenithIdx2, m_AzimuthIdx2, m_ToolfaceIdx1)) / 30 * m_ToolfaceFrac;
            m_RowValue2 = m_ValueA + (m_ValueB - m_ValueA) / 10 * m_ZenithFrac;
            if (0 <= m_Zenith && m_Zenith < 10)
            {
                m_RowValue2 = m_ValueA;
            }
            if (10 * m_TableCount <= m_Zenith)
            {
                m_RowValue2 = m_ValueB;
            }
            m_Correction = m_RowValue1 + (m_RowValue2 - m_RowValue1) / 30 * m_AzimuthFrac;
            m_ResultH = m_BaseH + Math.Round(m_Correction / 50000 * m_BaseH);
            CalcH = m_ResultH;
        }

        /// <summary>
        /// Создает экземпляр калькулятора.
        /// </summary>
        public MI3804Calc()
        {
            // Tables are sized 11 × 13 × 13 so that 1-based indices for up to 10 zenith levels and
            // 12 sectors fit; index 0 is never written by LoadCorrect and stays zero.
            m_Pi = 3.141592653589793;
            m_AzimuthTable = new double[11, 13, 13];
            m_ZenithTable = new double[11, 13, 13];
            m_ZTable = new int[11, 13, 13];
            m_HTable = new int[11, 13, 13];
        }

        /// <summary>
        /// file is a path prefix to which the suffixes dat2cfg, dat2bin1 and dat2bin2 are appended
        /// with no separator. CorretsLoaded is cleared first and set again only after all three
        /// files are read. Any exception propagates and leaves it false, while fields and table
        /// cells read before the failure keep their new values.
        /// </summary>
        public void LoadCorrect(string file)
        {
            CorretsLoaded = false;
            StreamReader headerReader = new StreamReader(file + "dat2cfg");

            try
            {
                // The first line is skipped, and the next six lines each carry factor, offset and
                // scale, in channel order Mag1, Acc1, Mag2, Acc3, Mag3, Acc2. Factor and offset
                // are cast to int, which truncates any fraction toward zero, so 2.7 becomes 2.
                headerReader.ReadLine();
                double[] readValues;
                readValues = ReadValues(headerReader, 3);
                m_Mag1Factor = (int)readValues[0];
                m_Mag1Offset = (int)readValues[1];
                m_Mag1Scale = readValues[2];
                readValues = ReadValues(headerReader, 3);
                m_Acc1Factor = (int)readValues[0];
                m_Acc1Offset = (int)readValues[1];
                m_Acc1Scale = readValues[2];
                readValues = ReadValues(headerReader, 3);
                m_Mag2Factor = (int)readValues[0];
                m_Mag2Offset = (int)readValues[1];
                m_Mag2Scale = readValues[2];
                readValues = ReadValues(headerReader, 3);
                m_Acc3Factor = (int)readValues[0];
                m_Acc3Offset = (int)readValues[1];
                m_Acc3Scale = readValues[2];
                readValues = ReadValues(headerReader, 3);
                m_Mag3Factor = (int)readValues[0];
                m_Mag3Offset = (int)readValues[1];
                m_Mag3Scale = readValues[2];
                readValues = ReadValues(headerReader, 3);
                m_Acc2Factor = (int)readValues[0];
                m_Acc2Offset = (int)readValues[1];
                m_Acc2Scale = readValues[2];

                // Fifteen lines are skipped without being parsed before the angle line.
                for (int i = 0; i < 15; i++)
                {
                    headerReader.ReadLine();
                }

                // One line of eleven values: ten misalignment angles and the toolface offset, all
                // in degrees and converted to radians below; for example 1.5° becomes about
                // 0.02618.
                readValues = ReadValues(headerReader, 11);
                m_Angle0 = readValues[0];
                m_Angle1 = readValues[1];
                m_Angle2 = readValues[2];
                m_Angle3 = readValues[3];
                m_Angle4 = readValues[4];
                m_Angle5 = readValues[5];
                m_Angle6 = readValues[6];
                m_Angle7 = readValues[7];
                m_Angle8 = readValues[8];
                m_Angle9 = readValues[9];
                m_ToolfaceOffset = readValues[10];
                m_Angle0 *= m_Pi / 180;
                m_Angle1 *= m_Pi / 180;
                m_Angle2 *= m_Pi / 180;
                m_Angle3 *= m_Pi / 180;
                m_Angle4 *= m_Pi / 180;
                m_Angle5 *= m_Pi / 180;
                m_Angle6 *= m_Pi / 180;
                m_Angle7 *= m_Pi / 180;
                m_Angle8 *= m_Pi / 180;
                m_Angle9 *= m_Pi / 180;
                m_ToolfaceOffset *= m_Pi / 180;
            }
            finally
            {
                // The text reader is released before the binary files are opened, even when
                // parsing throws.
                if (headerReader != null)
                    headerReader.Dispose();
            }

            //Открываем файлы коррекций
            string s1 = file + "dat2bin1";
            string s2 = file + "dat2bin2";
            FileStream bin = File.OpenRead(s1);

            try
            {
                // The second file is opened inside the first file's try, so the first stream is
                // released if this open fails.
                FileStream bin2 = File.OpenRead(s2);

                try
                {
                    //Читаем бинарники
                    BinaryReader binary = new BinaryReader(bin);
                    BinaryReader binReader = new BinaryReader(bin2);
                    // Each file begins with an Int16 count. The value from the first file is read
                    // only to advance past it and is replaced by the count from the second, which
                    // alone controls the loops below.
                    m_TableCount = binary.ReadInt16();
                    m_TableCount = binReader.ReadInt16();

                    // Cells are stored with the azimuth sector outermost, then the zenith level,
                    // then the toolface sector. Each cell takes two Int16 values from each file:
                    // azimuth then zenith from the first, Z then H from the second, in
                    // BinaryReader's little-endian order. With m_TableCount = 10 each file
                    // supplies 12 × 10 × 12 = 1440 cells, or 5760 bytes after the count. A shorter
                    // file makes ReadInt16 throw EndOfStreamException.
                    for (int row = 1; row <= 12; row++)
                    {
                        for (int level = 1; level <= m_TableCount; level++)
                        {
                            for (int col = 1; col <= 12; col++)
                            {
                                m_RawAzimuth = binary.ReadInt16();
                                m_RawZenith = binary.ReadInt16();
                                // Angle values are divided by 10, so a stored 25 becomes 2.5; Z
                                // and H values are stored as read.
                                m_AzimuthTable[level, row, col] = m_RawAzimuth / 10d;
                                SetCell(m_ZenithTable, level, row, col, m_RawZenith / 10d);
                                m_RawZ = binReader.ReadInt16();
                                m_RawH = binReader.ReadInt16();
                                SetIntCell(m_ZTable, level, row, col, m_RawZ);
                                SetIntCell(m_HTable, level, row, col, m_RawH);
                            }
                        }
                    }
                }
                finally
                {
                    if (bin2 != null)
                        bin2.Dispose();
                }
            }
            finally
            {
                if (bin != null)
                    bin.Dispose();
            }

            CorretsLoaded = true;
        }

        /// <summary>
        /// Parses the next line as space-separated numbers. Empty entries from repeated spaces are
        /// dropped, tokens beyond count are ignored, and fewer than count tokens throw with the
        /// line quoted in the message. Each token passes through StringExtentions.NormDecimal
        /// before double.Parse, which uses the current culture.
        /// </summary>
        private double[] ReadValues(StreamReader reader, int count)
        {
            string line = reader.ReadLine();
            string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Take(count)
                .ToArray();
            if (parts.Length != count)
            {
                throw new Exception(string.Format("Неверный формат строки \"{0}\", ожидалось значений: {1}", line, count));
            }
            return parts
                .Select(v => double.Parse(StringExtentions.NormDecimal(v)))
                .ToArray();
        }
    }
}
