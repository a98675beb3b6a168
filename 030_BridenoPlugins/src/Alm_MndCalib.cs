/*
 * Runs a calibration pass, splitting incoming samples between two value banks by the bg flag and
 * reporting progress as it goes. Start must run first so both banks are emptied before base
 * start-up. Once Complited is true, both banks are finalised and the coefficient Ke is computed
 * from their totals and Param. Ke is then stored under this plugin's Name and Num in a constants
 * file.
 */
using Brideno.Registration;
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Alm_MndCalib : MndCalibHelper
    {
        ValuesBank _k = new ValuesBank(9, 20);

        ValuesBank _a = new ValuesBank(60, 20) { Avg=true, Manual=true};

        /// <summary>
        /// Both banks are cleared before base.Start so that samples from an earlier run cannot add
        /// to this run's sums.
        /// </summary>
        protected override void Start(bool fon)
        {
            _k.Clear();
            _a.Clear();

            base.Start(fon);

            if (!fon) AddReport(string.Format("{0} 【{1}】 【{2}】", "", "", ""));
        }

        public override bool Complited
        {
            get
            {
                // Outside FON mode, completion depends only on _k, so _a's progress never ends the
                // run.
                if (!FON) return _k.Complited;
                return base.Complited;
            }
        }

        public override void AddValue(decimal val, bool bg)
        {
            // In FON mode, bg samples go to the base class and return early, skipping the
            // completion check below.
            if (bg)
            {
                if (FON)
                {
                    base.AddValue(val, bg);
                    return;
                }

                _k.AddValue(val);
                if (_k.Updated)
                {
                    _a.Update();
                    AddReport(string.Format("Калибровка [Измерения:{0}][Сигнал:{1} [Ампл.:{2}]", _a.Sums.Count, _a.LastSum.ToString("0.000"), _k.LastSum));
                }
            }
            else
            {
                _a.AddValue(val);
            }

            if (Complited)
            {
                Working = false;

                _a.Calc();
                _k.Calc();

                AddReport("Калибровка завершена");
                AddReport("Калибровка [Ампл:=" + _a.TotalSum.ToString("0.000") + "][Резонанс:" + _a.ResultString + "]");
                AddReport("Калибровка [Сигнал:" + _k.TotalSum + "][Резонанс:" + _a.ResultString + "]");

                // Worked example: _k.TotalSum 2, Param 1000000, _a.TotalSum 1.2 gives 2·60·1e8 /
                // 1.2e6 = 10000. Because this is double division, a zero Param or _a.TotalSum
                // yields infinity or NaN rather than an exception.
                double Ke = (double)_k.TotalSum * 60 * 100000000 / ((double)Param * (double)_a.TotalSum);
                AddReport("Калибровка [К=" + Ke.ToString("0.0000") + "]]");
                string fname = Brideno.RegPaths.ConstPath + Name + RegExts.Const;

                ConstantsCollection cons;
                if (System.IO.File.Exists(fname))
                {
                    cons = Brideno.Registration.ConstantsCollection.FromFile(fname);
                }
                else
                {
                    // FileName is set on a new collection so that Save below has a target path,
                    // which FromFile supplies for an existing file.
                    cons = new ConstantsCollection();
                    cons.FileName = fname;
                }

                CurveConstants c = new CurveConstants("Частота и коэффициент");
                c.Collection.Add(new Constant("Кe= ", Ke));
                cons.SetCurveConstants(Num.ToString(), c);
                cons.Save();
            }
        }

        public override string Instruction
        {
            get
            {
                return "Установите вибратор на пределе возбуждения, запустите калибратор и дождитесь его остановки";
            }
        }

        public override string Name => "АЛМ";

        public override string ParamName => "Сигнал";

        public override string ParamComm => "μ-ом";

        public override decimal ParamMin => 0;

        public override decimal ParamMax => 2500000;

        public override decimal Cycle => 333.33333333333333333333333333m;

        public override MndDevType Mode => MndDevType.Alm;

        public override string StartSensComm => "Приложите датчики обратной связи к вибратору, установите частоту вибратора около 0";

        public override string SensErrComm => "";
    }
}
