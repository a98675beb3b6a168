/*
 * Turns raw channel values into measured results using calibration coefficients. At registration
 * start, coefficients are loaded into the static clb object from a file named after the device's
 * eff_id. Each new sample then passes the prefixed channels and the temperature channel through
 * clb.Calc, and the results are written to ZD1, ZD2 and so on.
 */
using System;
using Brideno;
using Brideno.Registration;
using System.IO;
namespace Brideno.Plugins
{
    // Плагин для расчета концентраций в многоканальном ПФТ
    public class PFT_90_60_Calc:BasePlugin
    {
        /// <summary>
        /// Activate sets this to the most recently activated instance.
        /// </summary>
        public static PFT_90_60_Calc Current = null;
       /// <summary>
       /// Static, so every instance of the plugin shares one calibration, reloaded at each
       /// registration start.
       /// </summary>
       static PFT_90_CLB clb = PFT_90_CLB.GetDefaultCLB();
        
        // Активация плагина
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Current = this;
        }

        // Можно что-то подготовить при загрузке плана
        // В данном плагине считываем коэффициенты из клб файла
        // файл должен быть вида номер устройства +".clb"
        public override void StartRegistring()
        {
            base.StartRegistring();
            string eff_id = Planshet.PriborNumber.GetNumber("eff_id");
            // For example, an eff_id of " 12 " gives ConstPath + "12" + Ext.
            string eff_path = RegPaths.ConstPath + eff_id.Trim() + PFT_90_CLB.Ext;
            string eff_err="";
            if (File.Exists(eff_path))
            {
                try
                {
                    clb.ReadFromFile(eff_path);
                }
                catch(Exception ex)
                {
                    // The message is kept for the error report below, which is shown only when the
                    // calibration is still incomplete.
                    eff_err = ex.Message;
                }
            }
            else
            {
                // Resetting to the default stops coefficients from an earlier file from staying in
                // use.
                clb = PFT_90_CLB.GetDefaultCLB();
                SentTextMessage("ОШИБКА", "Файл для счета не найден "+ eff_id,Brideno.NotifyIconType.Error);
                return;
            }
            if (clb.Complited)
                return;
            SentTextMessage("ОШИБКА", "Файл для счета найден " + eff_id + ": " + eff_err, Brideno.NotifyIconType.Error);
        }

        // Вычисление скорректированных значений - пересчет из абсолютных каналов в измеряемые показатели
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!raw.HasNewData) return;
            // Until a calibration has been read completely, no results are produced.
            if (!clb.Complited) return;

            double[] nucls = new double[clb.RadCount];
            double temp = 0d;
            for (int j = 0; j < clb.RadCount; j++)
            {
                string ch = clb.ChPref + (j + 1).ToString();
                // A missing channel leaves its slot at 0, and a missing temperature channel leaves
                // temp at 0.
                if (data.Chanels.ContainsKey(ch))
                    nucls[j] = data.Chanels[ch];
                if (data.Chanels.ContainsKey(clb.TempCh))
                    temp = data.Chanels[clb.TempCh];
            }
            double[] ress;
            try
            {
                // If Calc throws, the empty catch drops the sample and no ZD channel is written
                // for it.
                ress = clb.Calc(nucls, temp);
                for (int j = 0; j < clb.RadCount; j++)
                {
                    Utils.Set(data.Chanels, "ZD" + (j+1), ress[j]);
                }
            }
            catch { }
        }
    }
}
