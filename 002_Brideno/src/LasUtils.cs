/*
 * Fills the header sections of a LAS reader from well and interval descriptions, writes a
 * companion INI file of per-curve display settings, and turns a zero-based column index into
 * spreadsheet-style letters. ApplyInterval is the combined path: it adds standard header entries,
 * sets well data from the interval, then calls ApplyWellInfo. ApplyWellInfo overwrites four
 * existing well mnemonics, appends cloned template entries and custom variables, and finally sets
 * values from reference entries. MakeLasINI reads only curve and tablet layout data.
 */
using System;
using static Brideno.StringExtentions;
using static System.Math;
using Brideno.Registration;
using System.IO;
using System.Text;

namespace Brideno
{
    public class LasUtils
    {
        /// <summary>
        /// Заполнение LAS-заголовка данными
        /// </summary>
        /// <param name="las"></param>
        /// <param name="wi"></param>
        public static void ApplyWellInfo(LASReader las, WellInfo wi)
        {
            //Адаптация к ПО "Интерпретация" 
            foreach (var item in las.LasParams.WellInfo)
            {
                // Only entries already present in the well section are overwritten; a missing
                // WELL, FLD, CSDNO or MAREA entry is not created by this loop.
                if (item.MNEM == "WELL")
                {
                    item.DATA = wi.Well;
                }
                if (item.MNEM == "FLD")
                {
                    item.DATA = wi.Fld;
                }
                if (item.MNEM == "CSDNO")
                {
                    item.DATA = wi.Kust;
                }
                if (item.MNEM == "MAREA")
                {
                    item.DATA = wi.Mest;
                }

            }

            //секция [Well]
            foreach (var item in wi.LASParams.LasWellSection)
            {
                // Each template entry is appended as a clone filled from ReferInfo.Varibles; no
                // check against mnemonics already in the section is made here.
                las.LasParams.WellInfo.Add(item.GetCloneWithData(wi.ReferInfo.Varibles));
            }

            //секция [LAS параметры модуля] 
            foreach (var item in wi.LASParams.LasParamSection)
            {
                las.LasParams.ParamsInfo.Add(item.GetCloneWithData(wi.ReferInfo.Varibles));
            }

            foreach (var item in wi.LASParams.LasOtherSection)
            {
                las.LasParams.OtherInfo.Add(item.GetCloneWithData(wi.ReferInfo.Varibles));
            }

            //секция [Другая информация] (custom variables stay null until some are set)
            if (wi.ReferInfo.CustomVaribles != null)
            foreach (var item in wi.ReferInfo.CustomVaribles)
            {
                las.LasParams.OtherInfo.Add(new LasInfo(item.Name, item.Data));
            }

            //перезапись LAS-секций их ReferInfo
            foreach (var item in wi.ReferInfo.Data)
            {
                //создание LAS-записи для информации
                var data = item.LoadReferEntry();
                // Reference entries whose LoadReferEntry result is null are skipped. The rest go
                // through SetVal into the section chosen by LasSaveSection, after all template
                // entries have been appended.
                if (data == null)
                    continue;
                switch (data.LasSaveSection)
                {
                    //Другая информация
                    case LasParamSection.Other:
                        las.LasParams.OtherInfo.SetVal(item.Name, item.Data, data.Unit, data.Description);
                        break;

                    case LasParamSection.Params: las.LasParams.ParamsInfo.SetVal(item.Name, item.Data, data.Unit, data.Description); break;
                    case LasParamSection.Well: las.LasParams.WellInfo.SetVal(item.Name, item.Data, data.Unit, data.Description); break;
                    // Any other section value writes nothing.
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Создать INI-файл для канаьлов
        /// </summary>
        /// <param name="plt"></param>
        /// <param name="curves"></param>
        /// <param name="lasFile"></param>
        public static void MakeLasINI(Planshet plt, LineCurve[] curves, string lasFile)
        {
            StringBuilder sb = new StringBuilder();
            LineCurve[] lcs = curves;
            for (int i = 0; i < lcs.Length; i++)
            {
                var lc = lcs[i];
                // Packs the colour with red in the low byte, then green, then blue; pure red gives
                // 255 and pure blue gives 16711680.
                int iCol = lc.LineColor.R | lc.LineColor.G<< 8 | lc.LineColor.B << 16;
                int scale = lc.CurveScale == ScaleType.Logarithmic ? 1 : 0;
                int width = 4;
                // Width stays 4 unless the curve's road number is within 1 to Roads.Count; then it
                // is half that road's width, truncated to int.
                if (lc.Road > 0 && lc.Road <= plt.Roads.Count)
                {
                    width = (int)plt.GetRoad(lc.Road).RoadWidth / 2;
                }
                // Offset counts whole road widths before the curve's road, using this curve's own
                // width; road 3 with RoadWidth 100 gives width 50 and OFF=100.
                decimal off = (lc.Road - 1) * width;

                sb.AppendLine($"[{lc.Mnemonic}]");
                sb.AppendLine($"COL={iCol}");
                sb.AppendLine($"MIN={lc.CountStart}");
                sb.AppendLine($"CST={lc.ValueCost}");
                sb.AppendLine($"OFF={off}");
                sb.AppendLine($"SCL={scale}");
                sb.AppendLine("INV=0");
                sb.AppendLine("VIS=1");
                sb.AppendLine("GRD=1");
                sb.AppendLine($"WDT={width}");
                sb.AppendLine("FIL=0");
            }

            // Writes lasFile plus ".ini", replacing any existing file, in code page 1251.
            using (StreamWriter outputFile = new StreamWriter(lasFile + ".ini", false, System.Text.Encoding.GetEncoding(1251)))
            {
                outputFile.Write(sb.ToString());
            }
        }


        /// <summary>
        /// Заполнение LAS-заголовка данными
        /// </summary>
        /// <param name="las"></param>
        /// <param name="info"></param>
        public static void ApplyInterval(LASReader las, IntervalInfo info)
        {
            // Standard entries must exist before SetData and ApplyWellInfo run, so those calls can
            // change or extend them.
            las.AddStandardInfo();
            las.LasParams.WellInfo.SetData(info.GetWellInfo());
            ApplyWellInfo(las, info.Well);
            las.LasParams.OtherInfo.Add(new LasInfo("ПРОБОРЫ", "", info.Planshet.GetVaribleProborsString(), StringExtentions.Loc("LasUsedSensors", "ИСПОЛЬЗУЕМЫЕ ДАТЧИКИ", null)));
            las.LasParams.OtherInfo.Add(new LasInfo("ПРИБОР", "", info.Planshet.GetNumbersString(), StringExtentions.Loc("LasDeviceData", "ДАННЫЕ О ПРИБОРЕ", null)));
            // DIR is set after ApplyWellInfo, so this upper-cased direction is the value left in
            // the entry.
            las.LasParams.WellInfo.ChangeVal("DIR", info.DirectionStr.ToUpper());
            // Speed is rounded with Math.Round, whose default rounds halves to even, so 123.6
            // gives 124 and 2.5 gives 2.
            las.LasParams.WellInfo.Add(new LasInfo("Вертикальная скорость", StringExtentions.Loc("M/H", "M/H", null), ((int)Round(info.AvgSpeed)).ToString(), StringExtentions.Loc("LasLiftSpeed", "СКОРОСТЬ ПОДЪЕМА", null)));
        }

        /// <summary>
        /// Конвертация числа в INDEX для Эксель
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string IndexToLetter(int index)
        {
                // Indexes 0 to 25 give one letter, 26 to 255 give two; 27 gives "AB" (27/26-1=0 is
                // A, 27%26=1 is B), and 255 gives "IV". Indexes of 256 or more throw; negative
                // ones throw inside IntToLetter.
                if (index >= 26)
                {
                    if (index < 256)
                    {
                        return IntToLetter(index / 26 - 1) + IntToLetter(index % 26);
                    }
                    throw new Exception("Нет данных!");
                }
                else
                {
                    return IntToLetter(index);
                }
        }

        private static string IntToLetter(int a)
            {
                if (a > 26)
                {
                    throw new Exception("Нет данных!");
                }
                if (a < 0)
                {
                    throw new Exception("Нет данных!");
                }
                // Adds the value to 65, the code of 'A', so 0 maps to "A".
                char A = (char)(65 + a);
                return A.ToString();
            }

        }
}
