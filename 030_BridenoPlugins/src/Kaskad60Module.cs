using System.Collections.Generic;
using System.Linq;
using Brideno;

namespace Brideno.Plugins
{
    public class Kaskad60Module
    {
        public bool ShowCommandsButtons { get; set; }
        public Kaskad60ModuleCmd[] Commands { get; set; }
        public bool NoId { get; set; }

        /// <summary>
        /// Название для отображения в легенде 
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Мнемоника для ID команды
        /// </summary>
        public string Mnem { get; set; }
        /// <summary>
        /// Адрес модуля
        /// </summary>
        public ushort Adress { get; set; }
        /// <summary>
        /// Размер тела (размер команды в словах)
        /// </summary>
        public int WordCount { get; set; }
        /// <summary>
        /// Тип тела запроса
        /// </summary>
        public byte? ReqBodyCode { get; set; }


        /// <summary>
        /// Полное название DLL для сервиса
        /// </summary>
        public string SrvDll { get; set; }
        /// <summary>
        /// Мнемоника для DLL
        /// </summary>
        public string DllMnem { get; set; }


        /// <summary>
        /// Название DLL для отображения в панели состояния
        /// </summary>
        public string DllName { get; set; }
        /// <summary>
        /// Название для отображения в легенде данных о PID
        /// </summary>
        public string IdName { get; set; }
        /// <summary>
        /// Смещение служебных полей в DLL. Значение -1 означает основное смещение.
        /// int 0 (младшая половина) код состояния
        /// int 1 год
        /// int 2 (256*[месяц] + [день])
        /// int 3 число милисекунд
        /// </summary>
        public int SrvDllShift { get; set; }
        /// <summary>
        /// Кол-во float параметров в DLL
        /// </summary>
        public int DllFloatParamCount { get; set; }


        /// <summary>
        /// Код кмоманды сбора данных
        /// </summary>
        public ushort DataCmd { get; set; }
        /// <summary>
        /// Код кмоманды Вкл./выкл.
        /// </summary>
        public bool OpenClose { get; set; }
        /// <summary>
        /// Смещение по телу данных (обычно 1 или 2, т.к. 0 содержит статусные данные)
        /// </summary>
        public int CurrentDataShift { get; set; }
        /// <summary>
        /// Есть ди в модуле DLL
        /// </summary>
        public bool HasDll => SrvDll != null;
        public Kaskad60Module[] InnerModules { get; set; }
        /// <summary>
        /// The module itself always comes first, followed by the inner modules in order; nesting
        /// deeper than one level is not flattened.
        /// </summary>
        public Kaskad60Module[] AllModules => (InnerModules == null) ? (new List<Kaskad60Module>() { this }).ToArray()
                     : (new List<Kaskad60Module>() { this }).Concat(InnerModules).ToArray();

        private bool hasValue(int val) => (((val >> 1) & 1) == 1);
        private bool condition(int val) => (val & 1) == 1;
        private bool invalidType(int val) => (val >> 7 & 1) == 1;
        private bool taked(int val) => (val >> 6 & 1) == 1;
        /// <summary>
        /// Преобразование и расшифровка кодов состояния модуля
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private string parseState(int val)
        {
            string res = "";
            if (hasValue(val))
                res += "hasValue;";
            if (condition(val))
                res += "condition;";
            if (taked(val))
                res += "taked;";
            if (invalidType(val))
                res += "invalidType;";
            return res;
        }
        /// <summary>
        /// Прочитать состояние объекта
        /// </summary>
        /// <param name="rd"></param>
        /// <returns></returns>
        public string GetLevState(RegData rd)
        {
            int stateOffset = CurrentDataShift + 9;//смещение в приёмном буфере
            int val;
            if (stateOffset < rd.DataB.Length)
            {
                // The state byte is the high byte of the word at offset +9; bit 0 is condition,
                // bit 1 hasValue, bit 6 taked, bit 7 invalidType.
                val = rd.DataB[stateOffset] >> 8;
                return parseState(val);
            }
            // Returns an empty string if the buffer is too short for this module.
            return "";
        }
        /// <summary>
        /// Прочитать маску состояния объекта
        /// </summary>
        /// <param name="rd"></param>
        /// <returns></returns>
        public bool IsOK(RegData rd)
            => GetErrState(rd) == "OK";

        public string GetErrState(RegData rd)
        {
            int stateOffset = CurrentDataShift;//смещение в приёмном буфере
            int val, adr;
            string res = "";
            // Scans word by word from the module's offset, treating DataB[i+1] as an address and
            // DataB[i+2] as its code; the first matching address wins.
            for (int i = stateOffset; i + 2 < rd.DataB.Length; i++)
            {
                adr = rd.DataB[i + 1];
                if (adr != 0x9900 && adr != Adress)
                    continue;
                val = rd.DataB[i + 2];
                // An address match with value 0x6600 takes priority over any error code.
                if (val == 0x6600)
                {
                    res = "Недостаточно данных\r\nОбратитесь к разработчику";
                    break;
                }
                if (val == 0)
                {
                    res = "OK";
                    break;
                }
                res = $"err_code:{val:X4}";
                if (adr == 0x9900)
                {
                    res += "-CSN";
                    break;
                }
                else if (adr == Adress)
                {
                    res += $"-{Mnem}";
                    break;
                }
                else
                {
                    res = "";
                    continue;
                }
            }
            // An empty result means no matching address was found, which is reported differently
            // from a zero code ("OK"), so IsOK is false here.
            if (res == "")
                return "Нет ошибок";
            return res;
        }

        public string GetDataCmd()
        {
            int shift = 0;
            return GetDataCmd(ref shift);
        }
        public string GetDataCmd(bool start_end)
        {
            int shift = 0;
            return GetDataCmd(ref shift, start_end);
        }

        public string GetDataCmd(ref int shift)
            => GetDataCmd(ref shift, false);
        public string GetOpenCloseCmd(bool open, bool off)
        {
            // Open is DataCmd+1, close DataCmd+2, and off DataCmd+3; off takes priority over open.
            return CmdToHex(BuildCmd((ushort)(off ? DataCmd + 3 : DataCmd + (open ? 1 : 2)), Adress, 0));
        }
        public string GetDataCmd(ref int shift, bool start_end)
        {
            string res = (start_end ? "\r\nbegin: " : "");
            // Modules with WordCount 0 get no poll command and keep their previous
            // CurrentDataShift.
            foreach (var m in AllModules.Where(mm => (mm.WordCount != 0)))
            {
                // This assigns the offset on the module itself, so GetErrState and GetLevState
                // read valid positions only after a data command has been built.
                m.CurrentDataShift = shift;
                res += CmdToHex(BuildCmd(m.DataCmd, m.Adress, shift, (m.ReqBodyCode == null) ? (new ushort[] { }) : (new ushort[] { m.ReqBodyCode.Value })));
                // Each module occupies WordCount plus 6 words in the receive buffer, so with shift
                // 0 and WordCount 10 the next module starts at 16.
                shift += (m.WordCount + 6);

            }
            return (res + (start_end ? "\r\nend: --------------" : ""));
        }
        public string GetIDCmd() => "\r\nbegin: " + CmdToHex(BuildCmd(0x2000, Adress, 0)) + "\r\nend: --------------";
        private string CmdToHex(ushort[] a)
        {
            string res = "";
            for (int i = 0; i < a.Length; i++)
            {
                ushort val = a[i];
                res += " " + val.ToString("X4");
            }
            return res;
        }



        /// <summary>
        /// Frame layout: ABBA, BAAB, address, command, length high word, length low word, body
        /// words, CRC, 11FF, sender. The length counts bytes, so one body word gives length 2.
        /// </summary>
        private ushort[] BuildCmd(ushort b, ushort adr, int sender, params ushort[] data)
        {
            List<ushort> d = new List<ushort>();
            //Адрес
            d.Add(adr);
            d.Add(b);
            int len = data.Length * 2;
            ushort lenhi = (ushort)(len >> 16);
            ushort lenlo = (ushort)(len & ushort.MaxValue);
            d.Add(lenhi);
            d.Add(lenlo);

            // The CRC runs over the header plus byte-swapped body words, while the frame itself
            // carries the body unswapped; both lists must be kept in step if the header changes.
            List<ushort> dc = new List<ushort>(d);
            for (int i = 0; i < data.Length; i++)
                dc.Add(LIS.Swap(data[i]));
            d.AddRange(data);
            d.Add(CRC.CRC16(dc.ToArray()));

            // The two marker words are inserted only after the CRC is computed, so they are never
            // part of the checksum.
            d.Insert(0, 0xABBA);
            d.Insert(1, 0xBAAB);
            d.Add(0x11FF);
            // The sender value is truncated to 16 bits; GetDataCmd passes the running offset here.
            d.Add((ushort)sender);
            return d.ToArray();
        }


        // Методы
        public Kaskad60Module(string name, ushort adr, string mnem, byte? reqCode, int wCount, params Kaskad60Module[] inners)
        {
            ShowCommandsButtons = true;
            Name = name;
            Mnem = mnem;
            Adress = adr;
            // This value is overwritten two lines below by reqCode, so a null reqCode leaves the
            // request body empty.
            ReqBodyCode = 1;
            WordCount = wCount;
            ReqBodyCode = reqCode;
            DataCmd = 0x400;
            // InnerModules stays null when there are no inner modules, and AllModules relies on
            // that check.
            if (inners.Length != 0)
                InnerModules = inners;
        }
        public void PerformCmd(Kaskad60ModuleCmd cmd)
        {

            // A single-command frame carries the command code as its one body word, with sender 0.
            string cmd_data = CmdToHex(BuildCmd(cmd.Cmd, Adress, 0, new ushort[]{
                cmd.Code
            }));
            Kaskad60.Current.SendOneTimeCmd(cmd_data);
        }
    }

}
