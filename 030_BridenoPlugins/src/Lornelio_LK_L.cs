using Brideno;
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Плагин дальномера LornelioLK_L.
    /// </summary>
    public class Lornelio_LK_L : BasePlugin
    {

		public static Lornelio_LK_L Current; //статическая ссылка на себя

        int RangeMax = 2000; //максимальная дальность (юзается для диапазоного коэфф по системе ELM)

        public void SaveROM()
        {
            SendCommand(GetCom("SV"));
        }

        public void OpenZ()
        {
            SendCommand(GetCom("O1", "A0"));
        }

        public void CloseZ()
        {
            SendCommand(GetCom("C1", "A0"));
        }

        public void StopZ()
        {
            SendCommand(GetCom("ST"));
        }

        /// <summary>
        /// Вызывается при активации плагина. В качестве дополнительного аргумента может быть строка argument, передаваемая в строке .ini реестратора
        /// Также при активации вы получаете текущие объекты планшета plt и физической конфигурации прибора cfg
        /// argument передается в формате имя=значение&amp;имя2=значение&amp;имя3=значение
        /// </summary>
        /// <param name="argument"></param>
        /// <param name="plt"></param>
        /// <param name="cfg"></param>
        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            // Set before base activation so Current is available during it.
            Current = this;
            base.Activate(argument, plt, cfg);
        }


        private void SendCommand(string a) {
			
			Registrator.SendRegComand(new RegCommand(a), this);

        }
		
		
		/// <summary>
		/// Вызывается при подключении реестратора
		/// </summary>
        public override void RegistratorConnected()
        {
            SendCommand(GetCom()); //GetCom() посылается при каждом коннекте реестратора. Либо можно сделать таймер, который будет посылать опрос прибора.
        }

        public override void StartRegistring()
        {
            SendCommand(GetCom()); //GetCom() посылается при перезапуске серии
        }

        public override void RegDataReceived(RegData raw)
        {
            // Every incoming record gets this, so none are dropped for lacking a counter.
            raw.Counter = -1; //Если счетчика в файле нет, а есть только данные, то его нужно установить в -1. Иначе строка не запишется.
        }

        string GetCom(params string[] cmds)
        {
            // The prefix is "K", then RangeMax minus 300, then "ELM\r>"; with RangeMax 2000 it
            // starts "K1700ELM\r>", and each cmd is appended in the order given.
            string ans = "K" + (RangeMax - 300).ToString() + "ELM\r>"; //преобразуем диапазон коэфф. в формат структуры ELM
            foreach (string cmd in cmds)
                ans += cmd;
            return ans;
        }
               
        
        /// <summary>
        /// Отправка значений ФЭУ в дальномер
        /// </summary>
        /// <param name="feu1"></param>
        /// <param name="feu2"></param>
        public void SetFEU(double feu1,double feu2)
        {
            SendCommand(GetCom(com1(3,(int)Feu2Elm(feu1)),com1(4,(int)Feu2Elm(feu2))));
        }


        static LornelioLKLControl ctrl;

        public override object GetControl(object param)
        {
            if (ctrl == null)
                ctrl = new LornelioLKLControl();
   
            return ctrl;
        }

        string com1(int a, int b)
        {
            // Channel a selects the photomultiplier (3 or 4); b is its value in ELM units.
            return String.Concat("~87", a.ToString(), "1001", "0033", b.ToString(), "0000y\r>");
        }

        int Feu2Elm(double a) //перевод в формат Elm
        {
            // Maps a voltage to the ELM scale: 900 gives 0, 1800 gives 4095, and values below 900
            // give negative results.
            return (int)((a * 4095 / 900) - 4095);
        }
        double Elm2Feu(double a) //перевод в ед измерения
        {
            // Inverse of Feu2Elm: 0 gives 900, 4095 gives 1800.
            return a * 900 / 4095 + 900;
        }

        double ArrayAvg(float[] a, double start, double end)
        {
            // Despite the name this returns the sum over the index range, not the mean; indices
            // outside the array are skipped, so an empty or short array yields 0.
            double sum = 0;
            for (int i = (int)start; i <= (int)end; i++)
                if (i >= 0 && i < a.Length)
                    sum += a[i];

            return sum;
        }

        double EdgeContrast(float[] a, double center)
        {
            double before2 = ArrayAvg(a, center * 0.9, center * 0.95);
            double before1 = ArrayAvg(a, center * 0.95, center * 1.0);
            double after1 = ArrayAvg(a, center * 1.0, center * 1.05);
            double after2 = ArrayAvg(a, center * 1.05, center * 1.1);

            // If the denominator is zero the result is NaN or infinite, which the range checks in
            // ChannelsCalculated then replace.
            return (before1 - (before2 - after2) / 3 - after1) / (before1 - (before2 - after2) / 3 + after1);
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Nothing is computed until the panel has been created by GetControl.
            if (ctrl == null || !raw.HasNewData)
                return;

            // All four inputs are required; a missing one skips adjustment for this record.
            if (!data.FloatArray.ContainsKey("Contrast") || !data.FloatArray.ContainsKey("Gain") || !data.Chanels.ContainsKey("F_P") || !data.Chanels.ContainsKey("F_P2"))
                return;

            double U1, dU1, U2, U3, F1, F2;

            U1 = Elm2Feu(data.Chanels["F_P"]);
            dU1 = Elm2Feu(data.Chanels["F_P2"]);
            U2 = EdgeContrast(data.FloatArray["Contrast"], 435);
            U3 = EdgeContrast(data.FloatArray["Gain"], 108);
            F1 = U1 + U2;
            F2 = dU1 + U3;

            // The negated comparison also catches NaN, so a NaN or out-of-range sum falls back to
            // the current voltage.
            if (F1 < 900 || !(F1 <= 1800))
                F1 = U1;

            if (F2 < 900 || !(F2 <= 1800))
                F2 = dU1;

            bool isAuto = ctrl.Auto_checkBox.Checked;

            if (!isAuto)
                return;

            // Voltages are only sent in automatic mode, and the label is updated only after
            // sending.
            SetFEU(F1, F2);

            ctrl.AutoStabStatus_label.Text = "Электронный луч " + F1.ToString("0.00") + " Каналы " + F2.ToString("0.00") + "B";
        }

    }
}
