/*
 * Plugin for one flash-reading device. Registration start checks a configured period and either
 * aborts or logs advice. Raw flash records are classified by their first byte, and a template
 * block is patched with one byte of the incoming block. Two readers built in the constructor are
 * shared: ChannelsCalculated addresses them by index and ReadClbData passes each the same
 * constants collection.
 */
using System;
using Brideno.SnmPlugins;
using Brideno.Registration.RegistrationScript;
using System.IO;
using Brideno.Registration;
namespace Brideno.Plugins
{
    public class Drameno_38K : DramenoFlashBase
    {
        private Drameno38Reader[] readers;

        public override void StartRegistring()
        {
            string log1 = "Глубина регистрации прибора не достаточна для глубины регистрации 30-мин. средних!";
            string log2 = "Глубина регистрации прибора не достаточна для глубины регистрации мгн. значений!";
            // Values of 1440 or more abort registration, values from 120 to 1439 only log advice,
            // and anything below 120 does nothing. For example, 1440 throws and 600 logs two
            // lines.
            int min = ConstantsCollection.GetDefault().GetInt("Период_устанавливается");
            if (min >= 1440)
            {
                // The first table name for the device picks the message: a name ending in И logs
                // log1, and any other name logs log2.
                string devName = SnmDevice.NameFromTable(DevName)[0];
                if (devName.EndsWith("И") || devName.EndsWith("ИИ"))
                {
                    RepLogger.LogSilent(log1);
                    throw new RegistratorException("Глубина регистрации не достаточна для 30-минутных средних, " +
                        "рекомендуем установить 3-х минутный интервал усреднения!");
                }
                else
                {
                    RepLogger.LogSilent(log2);
                    throw new RegistratorException("Глубина регистрации не достаточна для 30-минутных мгновенных значений, " +
                    "рекомендуем установить 3-х минутный интервал усреднения!");
                }
            }
            else if (min >= 120)
            {
                string devName = SnmDevice.NameFromTable(DevName)[0];
                if (devName.EndsWith("И") || devName.EndsWith("ИИ"))
                    RepLogger.LogSilent(log1);
                else
                    RepLogger.LogSilent(log2);
                RepLogger.LogSilent("Рекомендуем установить 3-х минутный интервал усреднения, " +
                    "чтобы отчеты по 30-минутным интервалам можно было сформировать без аппроксимации данными!");
            }
        }
        public override string SplashMessage
        {
            get { return "Включите прибор нажатием кнопки \"Сеть\""; }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
           // Both readers decode the same two bytes at offset 4 of FlashData as code page 1251
           // text, so FlashData must hold at least six bytes.
           RepLogger.LogSilent(readers[0].ReadString(raw.FlashData, 4, 2));
           RepLogger.LogSilent(readers[1].ReadString(raw.FlashData, 4, 2));
        }
        protected override void SetNumToDataB(RegData raw)
        {
            // Byte 3 is saved before RawDataB is replaced by the template block and is then
            // written back. The result is the template carrying only the incoming byte 3.
            byte n = raw.RawDataB[3];
            raw.RawDataB = Resource.block37;
            raw.RawDataB[3] = (byte)n;
        }
        protected override void ReadClbData(BinaryReader br, ConstantsCollection col)
        {
            // Each reader receives the same collection; the BinaryReader is not read here.
            foreach (var s in this.readers)
                s.SetConsts(col);
        }
        protected override void LoadClb()
        {
        }


        public override string DevName
        {
            get { return "Кедр-38К"; }
        }

        protected override void FillClb(ushort[] d)
        {
            
        }
        

        protected override bool ISData(RegData rd)
        {
            // Only the first flash byte is tested, so FlashData must not be empty.
            return rd.FlashData[0] == 0x22;
        }


        protected override bool IsClb(RegData rd)
        {
            return rd.FlashData[0] == 0xAA;
        }

        public Drameno_38K()
        {
            // The order is relied on: ChannelsCalculated uses index 0 for the TP reader and index
            // 1 for the pressure reader.
            readers = new Drameno38Reader[] { 
                new Drameno38_TP(), 
                new Drameno38_GKT2() };
            
        }
    }
}
