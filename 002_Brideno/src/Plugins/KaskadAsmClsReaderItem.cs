/*
 * Copies one curve's constant or calibration points from a per-mnemonic CLS constants file into a
 * per-module CSV constants collection. ReadConst opens the file, picks the frame by number, and
 * then either copies one named value or, when ClsCntName holds a colon, hands the frame to
 * ReadCalibrationPoints. Both paths end in SetConsts, which loads or creates the collection, gets
 * or creates the curve's entry, applies the change and saves the file back. A missing file, frame
 * or single constant raises an exception.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Brideno.Plugins
{
    public class KaskadAsmClsReaderItem
    {
        [GDisplayName("Имя кривой на планшете")]
        public string CurveName { get; set; }

        [GDisplayName("Имя константы на планшете")]
        public string Reg3CntName { get; set; }

        [GDisplayName("Имя константы в CLS")]
        [Description("Для режима точек калибровки используется формат 'ИмяФизВел:ИмяАцп[: КолТочек]'. Например 'DCL:RDL:4' (для констант с индексами) либо DCL:RDL")]
        public string ClsCntName { get; set; }

        [GDisplayName("Мнемоника по умолчанию")]
        public string DefaultMnem { get; set; }

        public override string ToString()
        {
            return CurveName + " : " + ClsCntName;
        }

        private bool ClsConstIsPointArray
        {
            get
            {
                // A null ClsCntName counts as a single constant, not a point array.
                return ClsCntName?.Contains(":") ?? false; // двоеточие только для точек калибровки
            }
        }

        public void ReadConst(string mnem, string num, string moduleName)
        {
            // For example, the mnemonic ABC reads ABC.cls.konst from the constants folder.
            var path = Path.Combine(RegPaths.ConstPath, mnem + ".cls.konst");
            if (!File.Exists(path))
                throw new Exception("Отсутствует файл " + mnem + ".cls.konst");

            CLS cls = new CLS(path);
            var frame = cls.GetFrameByNum(num);
            if (frame == null)
                throw new Exception("В файле констант " + mnem + " отсутствует кадр " + num);

            if (this.ClsConstIsPointArray)
            {
                ReadCalibrationPoints(frame, num, moduleName);
                return;
            }

            if (!frame.TryGetValue(this.ClsCntName, out var val))
                throw new Exception("В файле констант " + mnem + " в кадре " + num + " не найдена константа " + ClsCntName);

            // The value read from the CLS frame is stored under Reg3CntName in this curve's
            // constants for frame num of the module.
            SetConsts(moduleName, num, CurveName, cc => cc.SetConstant(Reg3CntName, val));
        }

        void ReadCalibrationPoints(CLSDataFrame frame, string cnum, string moduleName)
        {
            // Empty entries are dropped, so 'DCL:RDL' gives two parts and 'DCL:RDL:4' gives three.
            var parts = ClsCntName.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

            List<ClbEntry> clbEntryList = new List<ClbEntry>();

            if (parts.Length <= 1)
                throw new Exception("Неверный формат точек калибровки " + ClsCntName + " для кривой");

            string physName = parts[0].Trim();
            string adcName = parts[1].Trim();

            if (parts.Length == 2)
            {
                // In the two-part form both names map to whole value arrays, paired by index up to
                // the shorter length. A pair is skipped if either value is NaN or -32768, or if
                // the ADC reading is zero.
                double[] reals = frame.GetAllValues(physName);
                double[] reads = frame.GetAllValues(adcName);

                int k = Math.Min(reals.Length, reads.Length);

                for (int i = 0; i < k; i++)
                {
                    var preal = reals[i];
                    var pread = reads[i];
                    if (double.IsNaN(preal) || double.IsNaN(pread)) continue;
                    if (preal == -32768d || pread == -32768d) continue;
                    if (pread == 0d) continue;
                    clbEntryList.Add(new ClbEntry() { PhisValue = preal, SourseValue = pread });
                }
            }
            else if (parts.Length == 3 && int.TryParse(parts[2].Trim(), out int n))
            {
                // In the three-part form, 'DCL:RDL:4' reads DCL1/RDL1 through DCL4/RDL4, and any
                // missing constant throws. If the third part is not an integer, or there are more
                // than three parts, no points are collected.
                for (int i = 1; i <= n; i++)
                {
                    if (!frame.TryGetValue(physName + i, out double preal) || !frame.TryGetValue(adcName + i, out double pread))
                        throw new Exception("В кадре " + cnum + " не найдена константа " + physName + i + " или " + adcName + i);
                    clbEntryList.Add(new ClbEntry() { PhisValue = preal, SourseValue = pread });
                }
            }

            // A curve needs at least two points, so with zero or one point nothing is written and
            // the method returns without error.
            if (clbEntryList.Count > 1)
            {
                CurveClb curve = new CurveClb(true);
                curve.CalibrationInfo = clbEntryList.ToArray();
                SetConsts(moduleName, cnum, CurveName, cc => cc.Calibration = curve);
            }
        }

        public void SetConsts(string name, string num, string curve, Action<CurveConstants> action)
        {
            // The module name and the .csv suffix are joined straight onto RegPaths.ConstPath.
            var path = RegPaths.ConstPath + name + ".csv";

            ConstantsCollection col;

            if (File.Exists(path))
            {
                col = ConstantsCollection.FromFile(path);
            }
            else
            {
                col = new ConstantsCollection();
            }

            // Because the loaded collection is edited in place, other frames and curves in the
            // file are kept. The action changes only this curve's existing constants; it does not
            // replace them.
            var cc = col.GetCurveConstants(num, curve);
            if (cc == null)
                cc = new CurveConstants(curve);

            action(cc);

            col.SetCurveConstants(num, cc);

            col.Save(path);
        }
    }
}
