/*
 * Turns raw blocks from a PFA measuring device into calculated PFA, Ch4, Co2 and voltage channels,
 * and converts text calibration files into the shared constants store. Activate reads the block
 * size and block count, and RegistratorConnected re-arms a one-time IDLE command. Each incoming
 * packet tagged 0xB0 is then rewritten in place, block by block, by ProcessPFA, which unpacks
 * 12-bit samples through Swap. StartRegistring loads calibration through the native library, and
 * only when that succeeds does ChannelsCalculated pass the counter channels to the library. The
 * last results stay in fields and are written to the channels on every record.
 */
using Brideno.Registration;
using Brideno.Standard;
using Brideno.WinForms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class PF_INKL : BasePlugin
    {
        /// <summary>
        /// Set only by StartRegistring from the result of the native calibration load; while false,
        /// ChannelsCalculated skips the native calculation.
        /// </summary>
        bool isPFACalced = false;
        /// <summary>
        /// Starts true and is set true again on each connect; the first packet after that sends
        /// IDLE once and clears the flag.
        /// </summary>
        bool isReseived = true;
        /// <summary>
        /// Число точек измерения ПФА (одна длина волны)
        /// </summary>
        int PointsCount = 64;
        /// <summary>
        /// Число длин волн
        /// </summary>
        int WavesCount = 5;
        /// <summary>
        /// Число точек на спектре
        /// </summary>
        int PointsAll = 63;
        /// <summary>
        /// Длинна КВ
        /// </summary>
        int ComandLenght;
        /// <summary>
        /// Длинна данных
        /// </summary>
        int MessageLenght = 1;
        /// <summary>
        /// Напряжение
        /// </summary>
        double eng;
        /// <summary>
        /// Last values returned by the native calculation; they persist between records, so a
        /// record without the needed counters repeats the previous results (zero before the first
        /// calculation).
        /// </summary>
        double Pfa;
        double Ch4;
        double Co2;

        /// <summary>
        /// Loads calibration for the given device number from the given path; its result decides
        /// isPFACalced.
        /// </summary>
        [DllImport("Calc60PFLib.dll", EntryPoint = "LoadClbPFA", CallingConvention = CallingConvention.StdCall)]
        static extern bool Ipfa_LoadClbPFA(ushort deviceNumber, [MarshalAs(UnmanagedType.AnsiBStr)] string constPath);

        [DllImport("Calc60PFLib.dll", EntryPoint = "CalcVoltage", CallingConvention = CallingConvention.StdCall)]
        static extern bool Ipfa_CalcVoltage(int code, out double voltage);

        /// <summary>
        /// Converts the four raw counters into power, Ch4 and Co2 in one call.
        /// </summary>
        [DllImport("Calc60PFLib.dll", EntryPoint = "CalcPFAData", CallingConvention = CallingConvention.StdCall)]
        static extern bool Ipfa_CalcPFAData(int engCode, int ch4Code, int co2Code, int shiftCode, out double power, out double ch4, out double co2);

        /// <summary>
        /// Вызывается после подключения регистратора.
        /// Обычно, здесь происходит инициализация полей связанных с интерфейсом устройства (радиобутоны, текст бокс, итд)
        /// </summary>
        public override void RegistratorConnected()
        {
            base.RegistratorConnected();
            // Re-arms the IDLE command so it is sent with the next data packet after this connect.
            isReseived = true;
        }

        /// <summary>
        /// Поиск констант для ПФА
        /// </summary>
        public static void ConvertConstants_PF_80_48()
        {            
            try
            {
				OpenFileDialog dlg = new OpenFileDialog() { Filter = "PF80 constants|pf*;|PF48 constants|Pfa*;" };
				if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                string[] lines = File.ReadAllLines(dlg.FileName, Encoding.GetEncoding(1251));
                //Номер прибора в первой строке
                int sn = 0;
                // The first line must look like "SN=123", giving sn 123; otherwise the exception
                // below reports it and nothing is saved. An empty file fails here too, because
                // lines[0] does not exist.
                if (!lines[0].ToLower().StartsWith("sn=") || !int.TryParse(lines[0].Substring(3), out sn))
                    throw new Exception("Не определен номер прибора");

                string file = Path.Combine(RegPaths.ConstPath, "pfa.const");
                // The existing pfa.const is loaded when present, so the save at the end writes
                // into that collection rather than a new one.
                ConstantsCollection consts = File.Exists(file) ? ConstantsCollection.FromFile(file) : new ConstantsCollection();
                // Maps curve keys "U1".."U48" to the constants gathered for each curve across all
                // lines of the file.
                Dictionary<string, CurveConstants> constsDict = new Dictionary<string, CurveConstants>();
                for (int i = 0; i < lines.Length; i++)
                {
                    // A line is kept only if it splits into exactly a key and a value; "A=B=C" and
                    // "X=" are skipped, and the "SN=" line yields one value under a key matching
                    // none of the cases below.
                    string[] strArray = lines[i].ToUpper().Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    if (strArray.Length != 2)
                        continue;
                    string key1 = strArray[0].Trim();
                    double parsedValue = 0.0;
                    List<double> valueList = new List<double>();
                    // Tokens that do not parse as double are dropped silently, so valueList can be
                    // shorter than the token count.
                    string[] strArray2 = strArray[1].NormDecimal().Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int index = 0; index < strArray2.Length; ++index)
                    {
                        if (double.TryParse(strArray2[index], out parsedValue))
                            valueList.Add(parsedValue);
                    }
                    int curveNumber = 0;
                    if (valueList.Count == 3)
                    {
                        // The curve number is read from the fifth character on, and the three
                        // values are stored in reverse order: "1 2 3" gives PH3=1, PH2=2 and PH1=3
                        // on that curve.
                        if (key1.StartsWith("PH") && int.TryParse(key1.Substring(4), out curveNumber))
                        {
                            string key2 = "U" + curveNumber.ToString();
                            if (!constsDict.ContainsKey(key2))
                                constsDict.Add(key2, new CurveConstants(key2));
                            CurveConstants curveConstants = constsDict[key2];
                            for (int index = 0; index < 3; ++index)
                            {
                                curveConstants.Collection.Add(new Constant("PH" + (3 - index).ToString(), valueList[index]));
                            }
                        }
                        // Same as the PH case, but the curve number starts at the fourth
                        // character.
                        if (key1.StartsWith("PK") && int.TryParse(key1.Substring(3), out curveNumber))
                        {
                            string key2 = "U" + curveNumber.ToString();
                            if (!constsDict.ContainsKey(key2))
                                constsDict.Add(key2, new CurveConstants(key2));
                            CurveConstants curveConstants = constsDict[key2];
                            for (int index1 = 0; index1 < 3; ++index1)
                            {
                                curveConstants.Collection.Add(new Constant("PK" + (3 - index1).ToString(), valueList[index1]));
                            }
                        }
                    }
                    // A 48-value line spreads across the curves: value i goes to curve U(i+1)
                    // under the lower-cased key, so "UA" yields ua on U1 through U48.
                    if (valueList.Count == 48 && (key1.StartsWith("U") || key1.StartsWith("UP")))
                    {
                        for (int index = 0; index < 48; ++index)
                        {
                            string curveKey = "U" + (index + 1).ToString();
                            if (!constsDict.ContainsKey(curveKey))
                                constsDict.Add(curveKey, new CurveConstants(curveKey));                            
                            CurveConstants curveConstants = constsDict[curveKey];
                            curveConstants.Collection.Add(new Constant(key1.ToLower(), valueList[index]));
                        }
                    }
                    // A single value under any key starting with U is copied to every one of the
                    // 48 curves as U0, whatever the key's full name.
                    if (valueList.Count == 1 && key1.StartsWith("U"))
                    {
                        for (int index = 0; index < 48; ++index)
                        {
                            string str = "U" + (index + 1).ToString();
                            if (!constsDict.ContainsKey(str))
                                constsDict.Add(str, new CurveConstants(str));
                            CurveConstants curveConstants1 = constsDict[str];
                            curveConstants1.Collection.Add(new Constant("U0", valueList[0]));
                        }
                    }
                }
                // Every curve collected from the file is stored under the device's serial number.
                foreach (CurveConstants curveConstantse in constsDict.Values)
                    consts.SetCurveConstants(sn.ToString(), curveConstantse);
                consts.Save(file);
                MessageBox.Show("Константы ПФ" + sn.ToString() + @" преобразованы.
Проверьте соответствие констант и перезапустите программу.",
                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                // Any failure, including a bad first line, ends here before Save, so pfa.const is
                // left as it was.
                MessageBox.Show("Возникла ошибка при работе программы:" + ex.Message,
                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Переставляет местами байты
        /// </summary>
        /// <param name="inp"></param>
        /// <returns></returns>
        ushort[] Swap(ushort[] inp)
        {
            // Unpacks 12-bit samples: each word goes through Brideno.LIS.Swap and is written to a
            // stream, then the bytes are read back three at a time as two 12-bit values.
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter bw = new BinaryWriter(ms))
                {
                    for (int i = 0; i < inp.Length; i++)
                        bw.Write(Brideno.LIS.Swap(inp[i]));

                    // Rewinds the stream so the reader starts at the first written byte rather
                    // than at the end.
                    ms.Position = 0;
                    // Чтение
                    BinaryReader br = new BinaryReader(ms);
                    byte[] data;
                    int a1;
                    int high = 0;
                    List<ushort> us = new List<ushort>();
                    // Two values come from every three bytes, so 48 words (96 bytes) give 64
                    // values, which matches PointsCount.
                    for (int i = 0; i < ms.Length * 2 / 3; i++)
                    {                                                    
                        if (i % 2 == 0)
                        {
                            data = br.ReadBytes(2);
                            // For bytes 0x12 0x34 0x56, the first value is 0x123, and the low
                            // nibble 0x4 is kept as the top of the second value.
                            a1 = data[0] << 4 | data[1] >> 4;
                            high = (data[1] & 0x0F) << 8;
                        }
                        else
                        {
                            // The next byte supplies the low eight bits, so the example's second
                            // value is 0x456.
                            a1 = br.ReadByte() | high;
                        }
                        // Scales by 4 and adds 6000: 0x123 = 291 gives 7164, and the maximum 4095
                        // gives 22380, which still fits a ushort.
                        a1 = (a1 << 2) + 6000;
                        us.Add((ushort)a1);
                    }
                    return us.ToArray();
                }
            }
        }
        /// <summary>
        /// Логика расчета ПФА
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        void ProcessPFA(ushort[] data, int offset, int count)
        {
            // The 64 points of one wave are packed 12 bits each into 64*3/4 = 48 words.
            int packedCount = PointsCount * 3 / 4; //48
            // Words after the packed area: 63 - 5 - 48 = 10.
            int length = PointsAll - WavesCount - packedCount;
            ushort[] packedWords = new ushort[packedCount];
            // All source words are copied out before anything is written back, so rewriting the
            // same block in place does not corrupt later reads; positions beyond the array read as
            // 0.
            for (int index = 0; index < packedWords.Length; ++index)
            {
                int pos = index + offset + WavesCount;
                if (pos < data.Length)
                    packedWords[index] = data[pos];
            }
            ushort[] trailingWords = new ushort[length];
            for (int index1 = 0; index1 < trailingWords.Length; ++index1)
            {
                int pos = index1 + WavesCount + packedCount + offset;
                if (pos < data.Length)
                    trailingWords[index1] = data[pos];
            }
            List<ushort> usList = new List<ushort>();
            for (int index = 0; index < WavesCount; ++index)
            {
                if (index + offset < data.Length)
                    usList.Add(data[index + offset]);
            }
            // The output is the 5 leading words, then 64 unpacked points, then the 10 trailing
            // words, 79 in all.
            ushort[] Power = Swap(packedWords);
            usList.AddRange(Power);
            usList.AddRange(trailingWords);
            // The block is rewritten over count words; with count above 79 the rest are zeroed,
            // below 79 the tail is cut off, and writes past the array are skipped.
            for (int index = 0; index < count; ++index)
            {
                ushort value = index < usList.Count ? usList[index] : (ushort)0;
                if (index + offset < data.Length)
                    data[index + offset] = value;
            }
        }
        /// <summary>
        /// Действия перед запуском регистратора.
        /// В данном случае, здесь устанавливаются аргументы.
        /// </summary>
        /// <param name="argument"></param>
        /// <param name="plt"></param>
        /// <param name="cfg"></param>
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
			// "Bina" gives the block length in words and "Binp" the number of blocks; a failed
			// parse sets the field to 0, which disables processing or runs no blocks.
			if (base.ArgParams.ContainsKey("Bina"))
                int.TryParse(base.ArgParams["Bina"], out ComandLenght);

            if (base.ArgParams.ContainsKey("Binp"))
                int.TryParse(base.ArgParams["Binp"], out MessageLenght);
        }
        void SendIdleCommands()
        {            
            // Takes the first configured command named IDLE; when none exists nothing is sent.
            var x = PriborConfig.VulcanCommands.Where(cmd => cmd.CommandName == "IDLE").FirstOrDefault();
            if (x != null)
                Registrator.SendRegComand(new RegCommand(RegCommandType.DeviceControl) { Param = x }, this);

        }
        public override void RegDataReceived(RegData raw)
        {
            if (isReseived)
            {
                isReseived = false;
                SendIdleCommands();
            }
            // A zero block length (no valid "Bina") leaves packets untouched.
            if (ComandLenght == 0)
                return;
            // Only packets whose first word has high byte 0xB0 (such as 0xB012) are unpacked.
            if (raw.DataB[0] >> 8 != 0xb0)
                return;
            for (int s = 0; s < MessageLenght; s++)
            {
                // Block s starts at s*ComandLenght; with Bina=81 and Binp=2, blocks at 0 and 81
                // are each rewritten over exactly 79 words, and the last two words of each block
                // stay unchanged.
                ProcessPFA((ushort[])raw.DataB, s * ComandLenght, ComandLenght - 2);                
            }
        }

        public override void StartRegistring()
        {
            // The constants directory and the device number from the planshet's "pf" entry select
            // the calibration to load.
            string openFileName = RegPaths.ConstPath;
           
            int deviceID = 0;

            if (!int.TryParse(((Planshet)Planshet).PriborNumber.GetNumber("pf"), out deviceID))
            {
                MessageBox.Show("Не указан номер Пф. Не выполнен расчет ПФА",
                    ((XmlSerrializedObject)Planshet).Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // A failed load leaves isPFACalced false, so channels are not calculated, and the
            // message below names the device.
            isPFACalced = Ipfa_LoadClbPFA((ushort)deviceID, openFileName);
            if (isPFACalced)
                return;
            MessageBox.Show("Константы для прибора " + deviceID.ToString(),
                ((XmlSerrializedObject)Planshet).Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            Dictionary<string, double> channels = data.Chanels;
            // The calculation runs only after a successful calibration load and only when all five
            // counter channels are present in this record.
            if (isPFACalced
                && channels.ContainsKey("EngCounter")
                && channels.ContainsKey("СH4Counter")
                && channels.ContainsKey("CO2Counter")
                && channels.ContainsKey("MekW1ShiftCounter")
                && channels.ContainsKey("IA1Counter"))
            {
                // Channel values are truncated to int before being passed to the native library.
                int tempEng = (int)channels["EngCounter"];
                int tempCh4 = (int)channels["СH4Counter"];
                int tempCo2 = (int)channels["CO2Counter"];
                int tempShift = (int)channels["MekW1ShiftCounter"];
                int tempVoltage = (int)channels["IA1Counter"];
                Ipfa_CalcPFAData(tempEng, tempCh4, tempCo2, tempShift, out double power, out double ch4, out double co2);
                Ipfa_CalcVoltage(tempVoltage, out double v);
                Pfa = power;
                Ch4 = ch4;
                Co2 = co2;
                eng = v;
            }
            // PFA and Ch4 are converted from radians to degrees (0.5 gives about 28.65), while Co2
            // and Voltage are written as returned.
            Brideno.Utils.Set(channels, "PFA", Pfa * 180 / Math.PI);
            Brideno.Utils.Set(channels, "Ch4", Ch4 * 180 / Math.PI);
            Brideno.Utils.Set(channels, "Co2", Co2);
            Brideno.Utils.Set(channels, "Voltage", eng);
        }
    }
}
