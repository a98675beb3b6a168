/*
 * Loads an instrument calibration file when registration starts, then on each batch of new data
 * turns the raw accelerometer, ferro-probe and temperature channels into angles written back into
 * the channel dictionary. Activate reads the "Tmp" and "Port" parameters, StartRegistring uses the
 * port to find the instrument number and its calibration file, and ChannelsCalculated uses that
 * calibration with a channel prefix built from "Tmp". The calibration and the last result are
 * static, so every instance of the plugin shares them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;
using ValsaRel;
using System.Windows.Controls;

namespace Brideno.Plugins
{
    /// <summary>
    /// Плагин расчета прибора ИНС
    /// </summary>
    public class ValsaRel : BasePlugin
    {
        /// <summary>
        /// Stays null until StartRegistring loads a file; while it is null, ChannelsCalculated
        /// writes nothing.
        /// </summary>
        static InsCalibration get;
        static InsResult result;
        string argsargs = "";
        string arg = "";

        /// <summary>
        /// Suffixes tried in this order when searching for the calibration file; the first file
        /// that exists is used.
        /// </summary>
        string[] brl = { "Port", "Tmp","Baudrate" };

        /// <summary>
        /// Вызывается при присоединении плагина к процессу расчета
        /// </summary>
        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            if (base.ArgParams.ContainsKey("Tmp"))
                argsargs = ((string)base.ArgParams["Tmp"]).Trim();
            if (base.ArgParams.ContainsKey("Port"))
                arg = ((string)base.ArgParams["Port"]).Trim();
        }

        /// <summary>
        /// Вызывается при запуске регистратора
        /// </summary>
        public override void StartRegistring()
        {
            string path = "";
            string pribor = (string)base.Planshet.PriborNumber.Default;
            // A non-empty "Port" value that differs from the default number is resolved through
            // GetNumber.
            if (arg != pribor)
                if (arg.Length > 0)
                    pribor = (string)base.Planshet.PriborNumber.GetNumber(arg);

            int number = 0;
            // A non-numeric or zero number leaves path empty, so the existence check below fails
            // and the method returns.
            int.TryParse(pribor, out number);
            if (number != 0)
            {
                string[] trls = brl;
                for (int i = 0; i < trls.Length; i++)
                {
                    string burl = trls[i];
                    // Example: number 7 and suffix "Tmp" give "CFG_PORTCONNECT07Tmp".
                    string print = "CFG_PORTCONNECT" + number.ToString("00") + burl;
                    path = Path.Combine(Brideno.RegPaths.ConstPath, print);
                    if (File.Exists(path))
                        break;
                }
            }

            if (!File.Exists(path))
                return;

            try
            {
                get = new global::ValsaRel.InsCalibration(path);
            }
            catch (Exception ex)
            {
                // On a failed load, get keeps whatever calibration it already held.
                base.SentTextMessage("Ошибка", ex.Message, NotifyIconType.Warning);
            }
        }

        /// <summary>
        /// Вызывается при приходе достаточного набора данных для вычисления результата
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            string prefix = "";
            // Example: "Tmp" set to "_A_" gives prefix "A_", so channels are read as
            // "ELM_INS_A_ACCAX" and so on.
            if (argsargs.Trim().Length > 0)
                prefix = argsargs.Trim().Trim('_') + "_";
            Dictionary<string, double> chanels = data.Chanels;
            if (!raw.HasNewData)
                return;
            if (get == null)
                return;

            // The three accelerometer channels and the temperature channel are required; without
            // any of them nothing is computed.
            if (!chanels.ContainsKey("ELM_INS_" + prefix + "ACCAX"))
                return;
            if (!chanels.ContainsKey("ELM_INS_" + prefix + "ACCAY"))
                return;
            if (!chanels.ContainsKey("ELM_INS_" + prefix + "ACCAZ"))
                return;
            if (!chanels.ContainsKey("ELM_INS_" + prefix + "TMR14S"))
                return;

            double FerroX = 0, FerroY = 0, FerroZ = 0;
            bool hasFerro = false;

            // Ferro channels are optional: if any of the three is missing, zeros are passed and no
            // orientation or azimuth is written.
            if (chanels.ContainsKey("ELM_INS_" + prefix + "FERROX")
                && chanels.ContainsKey("ELM_INS_" + prefix + "FERROY")
                && chanels.ContainsKey("ELM_INS_" + prefix + "FERROZ"))
            {
                FerroX = chanels["ELM_INS_" + prefix + "FERROX"];
                FerroY = chanels["ELM_INS_" + prefix + "FERROY"];
                FerroZ = chanels["ELM_INS_" + prefix + "FERROZ"];
                hasFerro = true;
            }

            InsData insData = new InsData()
            {
                AccelerometerX = chanels["ELM_INS_" + prefix + "ACCAX"],
                AccelerometerY = chanels["ELM_INS_" + prefix + "ACCAY"],
                AccelerometerZ = chanels["ELM_INS_" + prefix + "ACCAZ"],
                FerroX = FerroX,
                FerroY = FerroY,
                FerroZ = FerroZ,
                Temperature = chanels["ELM_INS_" + prefix + "TMR14S"],
            };

            try
            {
                result = new Ins(get).Calculate(insData);
            }
            catch
            {
            }

            // Zenith and vizir angles are written on every call that reaches this point.
            Brideno.Utils.Set(chanels, "ELM_INS_" + prefix + "UGLMES", (double)result.Angles.Zenith);
            Brideno.Utils.Set(chanels, "ELM_INS_" + prefix + "UGLPRIB", (double)result.Angles.Vizir);

            if (hasFerro)
            {
                Brideno.Utils.Set(chanels, "ELM_INS_" + prefix + "ORIEN", result.FOrientation);
                Brideno.Utils.Set(chanels, "ELM_INS_" + prefix + "AZHMES", (double)result.Angles.Azimuth);
            }
        }
    }
}
