/*
 * Loads calibration coefficients from a file and turns a slice of raw channel words into named
 * computed channel values. Activate reads the file name, start channel and module name from
 * arguments; StartRegistring then resolves the device number and loads the coefficients, setting
 * ClbLoaded. ChannelsCalculated does nothing until that load succeeds, so the calls must come in
 * that order.
 */
using Brideno.Registration;
using System.IO;

namespace Brideno.Plugins
{
    public abstract class KaskadDllBase2 : KaskadDllBase
    {
        protected int StartCh;
        protected bool ClbLoaded;

        protected abstract int LoadCoef(string clsFile, int num);
        protected abstract float[] CalcDataFrame(ushort[] dataRaw);
        protected abstract int DataRawSize { get; }
        protected abstract string[] GetCalcFrameNames();
        protected abstract string ChPrefix { get; }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // The value is accepted only if it ends in "cls" in any letter case; otherwise ClsName
            // keeps its previous value.
            if (base.ArgParams.ContainsKey("cls") && base.ArgParams["cls"].ToLower().EndsWith("cls"))
                ClsName = base.ArgParams["cls"].Trim();
            // A non-numeric value leaves StartCh unchanged.
            if (base.ArgParams.ContainsKey("chanel") && int.TryParse(base.ArgParams["chanel"], out int chanel))
                StartCh = chanel;
            if (base.ArgParams.ContainsKey("nameexe"))
                ModuleName = base.ArgParams["nameexe"].Trim();
        }

        public override void StartRegistring()
        {
            base.StartRegistring();
            // номер прибора
            string numText = Planshet.PriborNumber.GetNumber(ModuleName);
            int deviceNumber = 0;
            ClbLoaded = false;
            // реальное имя
            string clsPth = RegPaths.ConstPath + ClsName;
            // ClbLoaded is already false here, so a non-numeric device number turns off
            // calculation without any message.
            if (!int.TryParse(numText, out deviceNumber)) return;
            if (!File.Exists(clsPth))
            {
                SentTextMessage(ModuleName, "Ошибка загрузки:\r\n" + clsPth, Brideno.NotifyIconType.Error);
                return;
            }
            int err = LoadCoef(clsPth, deviceNumber);
            // Only a return code of 0 counts as success.
            ClbLoaded = err == 0;
            if (!ClbLoaded)
                SentTextMessage(ModuleName, "Ошибка загрузки коэффициентов:\r\n" + clsPth + "\r\nномер прибора: " + deviceNumber.ToString(), Brideno.NotifyIconType.Error);
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!ClbLoaded) return;
            ushort[] dataBarr = new ushort[DataRawSize];
            for (int i = 0; i < dataBarr.Length; i++)
            {
                int j = i + StartCh;
                // A short raw frame leaves the remaining words at 0; with StartCh 10, DataRawSize
                // 8 and a DataB length of 15, indices 10..14 fill slots 0..4 and slots 5..7 stay
                // 0.
                if (j >= raw.DataB.Length) break;
                dataBarr[i] = raw.DataB[j];
            }
            string[] names = GetCalcFrameNames();
            float[] calcBarr = CalcDataFrame(dataBarr);
            // The loop follows the name count, so calcBarr needs at least that many entries.
            for (int i = 0; i < names.Length; i++)
            {
                var val = calcBarr[i]; 
                // Values equal to -32768 are skipped, and that channel is not written.
                if(val == -32768f) continue;
                // With ChPrefix "a" and the name "Temp", the key is "ela_temp".
                Utils.Set(data.Chanels, "el" + ChPrefix + "_" + names[i].ToLower(), (double)val);
            }
        }
    }
}
