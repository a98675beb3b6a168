/*
 * Feeds each measured value into two ValuesBank instances and reports completion once both banks
 * have set Updated. Start must run before AddValue does anything beyond logging, because both
 * banks are created there. Until Start runs, Complited stays false.
 */
namespace Brideno.Plugins
{
    using System;

    public class Alm_MndCalib : MndCalibHelper
    {
        private ValuesBank sns;
        private ValuesBank err;

        protected override void Start(bool fon)
        {
            base.Avg = true;
            this.sns = new ValuesBank(15, 300);
            // Here 300 / 15 = 20, so err gets a part size of 20 and the same total of 300.
            this.err = new ValuesBank(this.sns.TotalCount / this.sns.PartSize, 300);
        }

        /// <summary>
        /// Needs both banks to exist and to have set Updated in their latest Calc; ParamMax is the
        /// constant 50 here.
        /// </summary>
        public override bool Complited =>
            (this.ParamMax != 0M) &&
                (((this.sns != null) && this.sns.Complited) ? (((this.err != null) && this.err.Complited) && true) : false);

        public override void AddValue(decimal val, bool bg)
        {
            Console.WriteLine($"Add {val}");
            if (this.sns != null)
            {
                this.sns.AddValue(val);
                this.sns.Update();
                this.err?.AddValue(val);
                this.err?.Update();
            }
        }

        /// <summary>
        /// Reads sns.Sums[0] and sns.Sums[1] directly, so at least two values must have been added.
        /// </summary>
        public override string Instruction =>
            $"Параметр отвечает за сравнение значений двух магнитопроводов.<br>Результат переходит в окно Датчики для дальнейшего определения модели магнитопровода<br>Значение: {Math.Round(this.sns.Sums[0], 5)} и {Math.Round(this.sns.Sums[1], 5)}.<br>Контрольные значения: 0.120404 и -0.02367.<br>Расчетной суммарное значение: {Math.Round(this.sns.TotalSum, 5)}";

        public override string Name =>
            "Тестирование магнитопровода МТ45М";

        public override string ParamName =>
            "Тестирование магнитопровода МТ45М";

        public override string ParamComm =>
            "";

        public override decimal ParamMin =>
            0M;

        public override decimal ParamMax =>
            50M;

        /// <summary>
        /// With Mode as declared below, this yields 200; the other branch gives 70 × 2.8 = 196.
        /// </summary>
        public override decimal Cycle =>
            (this.Mode == MndDevType.Regular) ? 200M : (70M * 2.8M);

        public override MndDevType Mode =>
            MndDevType.Regular;

        public override string StartSensComm =>
            "";

        public override string SensErrComm =>
            "";
    }
}
