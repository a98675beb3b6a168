/*
 * Turns each new block of averaged data into spectrometry channels and, optionally, adjusts the
 * photomultiplier voltage to match. StartRegistring reads the starting FEU value and loads the
 * calibration into the shared Sgr. ChannelsCalculated then builds an SgrData from the LOW and HIGH
 * spectra, the period and the voltage, and writes the results into channels. Current_FEU is shared
 * by the command handler, startup and SetAutoFEU, which also sends voltage commands back through
 * Registrator. ChannelsCalculated only computes results after StartRegistring has produced an Sgr.
 */
using Brideno;
using Brideno.Registration;
using BeldeDor;
using Calibration = BeldeDor.Calibration;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class LornelioGS : BasePlugin
    {

        /// <summary>
        /// Static, so all plugin instances share the last created control, the calibration, the Sgr
        /// engine and Current_FEU.
        /// </summary>
        private static LornelioGSControl control;
        private string LowSpectrumID = "LOW";
        private string HighSpectrumID = "HIGH";
        /// <summary>
        /// A null value makes ChannelsCalculated write 0 to the FEU channel, and lets SetAutoFEU
        /// skip its deviation check.
        /// </summary>
        public static double? Current_FEU = 0;
        private StringBuilder Recording = new StringBuilder();
        private DateTime update_feu_timestamp = DateTime.Now;
        private static Calibration calibration;
        private static Sgr sgr;

        public override object GetControl(object param)
        {
            control = new LornelioGSControl();
            return control;
        }

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            // Set after the base handler has run, so the base sees the original Counter.
            raw.Counter = -1;
        }

        public override void RegistratorConnected()
        {
            base.RegistratorConnected();
            //Подписывается на установку напряжения ФЭУ
            Registrator.GlobalRegComand += Registrator_GlobalRegComand;
        }

        /// <summary>
        /// Only DeviceControl commands whose parameter is a PriborCommand named PVOLTAGEWORK update
        /// Current_FEU, so the stored voltage follows whatever was last sent to the device.
        /// </summary>
        private void Registrator_GlobalRegComand(object sender, RegCmdEventArgs e)
        {
            if (e.Command.CommandType != RegCommandType.DeviceControl)
                return;
            if (e.Command.Param is PriborCommand command)
            {
                if (command.CommandName == "PVOLTAGEWORK")
                {
                    Current_FEU = command.Value;
                }
            }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (raw.HasNewData)
            {
                base.ChannelsCalculated(data, raw);
                // Period of the averaged spectrum: DeviceCicle divided by 1000, times the HIGH
                // spectrum's SumCount; for example 500 and 4 give 2.
                var dt = PriborConfig.DeviceCicle / 1000d * GetSpectrum(HighSpectrumID);
                double feu = 0;
                if (Current_FEU != null)
                    feu = Current_FEU.Value;
                Utils.Set(data.Chanels, "FEU", feu);
                //Получить спектры за последнее усреднение
                var high = GetFloatSpectrum(data, HighSpectrumID);
                var low = GetFloatSpectrum(data, LowSpectrumID);
                // Both spectra must exist with exactly 128 values, otherwise no spectral channels
                // are written for this block.
                if (high != null && low != null)
                {
                    if (sgr != null)
                    {
                        // An exception anywhere in this block ends it silently, so channels
                        // already set keep their new values and the rest keep their previous ones.
                        try
                        {
                            var sgr_data = new SgrData();
                            sgr_data.LowSpectrum = new Spectrum(low);
                            sgr_data.HighSpectrum = new Spectrum(high);
                            sgr_data.Period = dt;
                            sgr_data.Voltage = feu;

                            var res = sgr.Calculate(sgr_data);

                            Utils.Set(data.Chanels, "AMPLITUDE", res.AmChannel);
                            Utils.Set(data.Chanels, "Kalium", res.Potassium);
                            Utils.Set(data.Chanels, "Uranium", res.Uranium);
                            Utils.Set(data.Chanels, "Torium", res.Thorium);
                            Utils.Set(data.Chanels, "SgrCnt", res.IntegralGammaRay);
                            // Automatic adjustment needs a known nonzero voltage, a nonzero
                            // suggested voltage, a created control and the auto checkbox ticked.
                            if (feu != 0 && res.Voltage != 0 && control != null)
                            {
                                if (control.Auto_FEU_checkBox.Checked)
                                {
                                    SetAutoFEU(res.Voltage);
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Отправка команды на установку напряжения на ФЭУ не чаще одного раза в пять секунд
        /// </summary>
        private void SetAutoFEU(double real_FEU)
        {
            if (Current_FEU != null)
            {
                // For example, a current 800 and a suggested 800.6 differ by 0.6, so nothing is
                // sent.
                if (Math.Abs(((double)Current_FEU) - real_FEU) < 1)//если отклонение меньше 1, то нет смысла записывать
                    return;
            }
            // The timestamp starts at construction, so no command is sent within the first five
            // seconds after the plugin is created.
            var span = DateTime.Now - update_feu_timestamp;
            if (span.TotalSeconds <= 5)
            {
                return;
            }
            update_feu_timestamp = DateTime.Now;
            // The value is truncated, so 812.9 is sent as PVOLTAGE=812, while Current_FEU keeps
            // 812.9.
            Registrator.SendRegComand(new RegCommand(string.Format("PVOLTAGE={0}", (int)real_FEU)), this);
            Current_FEU = real_FEU;
        }


        /// <summary>
        /// При запуске регистрации. Чтение напряжения ФЭУ и файла калибровки прибора
        /// </summary>
        public override void StartRegistring()
        {
            // The voltage is the second element of the ASM parameters and is only taken when at
            // least two are present.
            if (LornelioAsmUniversalComplex.SpecParams.ContainsKey("ASM"))
            {
                var spec_params = LornelioAsmUniversalComplex.SpecParams["ASM"];
                //Чтение FEU из строки состояния
                if (spec_params != null && spec_params.Length > 1)
                    Current_FEU = spec_params[1];
            }

            var num = Planshet.PriborNumber.GetNumber("ASM");
            int number = 0;
            // If the number does not parse, number stays 0 and the path uses folder 0.
            int.TryParse(num, out number);

            var calib_path = Path.Combine(RegPaths.ConstPath, @"Kalibr\\" + number.ToString() + @"\\d01.txt");
            if (File.Exists(calib_path))
            {
                sgr = Init_Sgr(calib_path);
            }
            else
            {
                // When the file is missing, sgr is not replaced, so any engine loaded earlier
                // stays in use.
                base.SentTextMessage("Калибровка", "Не найден файл калибровки: " + calib_path, NotifyIconType.Warning);
            }
        }

        /// <summary>
        /// Чтение файла калибровки
        /// </summary>
        /// <returns></returns>
        private Sgr Init_Sgr(string calib_path)
        {
            // On failure the method returns null and the caller stores it, so spectral calculation
            // stops until a later successful load.
            if (!Calibration.Load(calib_path, out calibration))
            {
                base.SentTextMessage("Калибровка", "Невозможно прочитать файл спектрометра КСА-С3", NotifyIconType.Warning);
                return null;
            }
            // Default SgrParameters are always used here, which the info message below reports.
            SgrParameters path = new SgrParameters();
            base.SentTextMessage("Калибровка", "Файл дополнительных калибровок не найден, используется стандартный", NotifyIconType.Info);
            return new Sgr(calibration, path);
        }

        /// <summary>
        /// Вычиление множителя скорости счета (учитывает количество суммирований спектра)
        /// </summary>
        /// <returns></returns>
        private double GetSpectrum(string spectrID)
        {
            // The SumCount of the first spectrum with a matching name is returned; 1 when none
            // match, leaving the period at one device cycle.
            foreach (var spectr in Planshet.Spectrs)
            {
                if (spectr.Name == spectrID)
                    return spectr.SumCount;
            }
            return 1;
        }

        /// <summary>
        /// Массив с ключом
        /// </summary>
        /// <param name="ff"></param>
        /// <param name="idconstspec"></param>
        /// <returns></returns>
        private double[] GetFloatSpectrum(RegistredData ff, string idconstspec)
        {
            // Copies the array into a new one, so Sgr never works on the data's own array; a
            // missing key or any length other than 128 gives null.
            double[] res = new double[128];
            if (ff.FloatArray.ContainsKey(idconstspec))
                if (ff.FloatArray[idconstspec].Length == 128)
                {
                    for (int i = 0; i < 128; i++)
                    {
                        res[i] = ff.FloatArray[idconstspec][i];
                    }
                    return res;
                }
            return null;
        }

        public override void StartRecord()
        {
            Recording = new StringBuilder();
        }

        public override void StopRecord()
        {
        }

        public override void StopRegistring()
        {
        }
    }
}
