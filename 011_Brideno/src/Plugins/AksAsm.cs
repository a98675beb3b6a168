/*
 * Manages a set of telemetry devices for registration: it loads the device list from a
 * configuration file, sorts it into a shared static table, and asks the hardware for calibration
 * records and identification replies. On each received data frame, every enabled device with a
 * calibration has one raw channel word turned into three calibrated values. Before registration,
 * all devices are enabled and device blocks are located in the channel array by marker words,
 * which adds tablet entries for them. Activate must run first, because it fills the static table
 * that ReadClbs, ReadAsm, RegDataReceived and StartRecord walk. A one-minute one-shot timer defers
 * case writes after interval recording.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brideno.Registration;
using System.Windows.Forms;
using System.IO;
using Brideno.Dictionaryes;
using System.Threading;
using Brideno.Function;
using Timer = System.Windows.Forms.Timer;

namespace Brideno.Plugins
{
    public class AksAsm : BasePlugin
    {
        /// <summary>
        /// The constructor replaces this instance through CreateTimer, and only that replacement
        /// has the Tick handler attached, so tmr should only be enabled after construction.
        /// </summary>
        private Timer tmr = new Timer();

        /// <summary>
        /// Serialized configuration holding the device items used last; Activate reads LastAsm from
        /// it to build the table.
        /// </summary>
        public class AksAsmConfig : XmlSerrializedObject
        {
            public static string ConfigFile
            {
                get
                {
                    // Looks in the current project folder for the asm table: without it, the
                    // application-wide config file is used; with it, row 0's file column is
                    // combined with the project path, so an existing table must hold at least one
                    // row.
                    RegDataDic dic = RegDataDic.LoadFromFile(AppPaths.ProjectCurrent);
                    string cfile;
                    if (dic.Tables[RegDataDic.asmName] == null) cfile = AppPaths.ConigFile;
                    else cfile = Path.Combine(AppPaths.ProjectCurrent, dic.Tables[RegDataDic.asmName].Rows[0][RegDataDic.colFile].ToString());
                    return cfile;
                }
            }

            AksAsmItem[] arr;
            public AksAsmItem[] LastAsm
            {
                get
                {
                    return arr;
                }
                set
                {
                    arr = value;
                }
            }

            /// <summary>
            /// Gives LastAsm an empty array rather than null, so Activate's foreach over a fresh
            /// configuration runs zero times instead of throwing.
            /// </summary>
            public override XmlSerrializedObject CreateNew()
            {
                AksAsmConfig res = new AksAsmConfig();
                res.LastAsm = new AksAsmItem[0];
                return res;
            }

        }

        /// <summary>
        /// One name/channel pair parsed by AksAsmItem.SetAddSN; Ch stays text and is converted to a
        /// number only when ReadAsm compares it with a channel position.
        /// </summary>
        public class AddSnItem
        {
            string name;
            string ch;

            public string Name
            {
                get { return name; }
                set { name = value; }
            }
            public string Ch
            {
                get
                {
                    return ch;
                }
                set
                {
                    ch = value;
                }
            }
        }

        /// <summary>
        /// Настройки модуля телеметрии
        /// </summary>
        AksAsmConfig cfg = new AksAsmConfig();



        /// <summary>
        /// Ссылка на элемент управления  Виджетом Аппаратура, использующим ТЕлеметрию
        /// </summary>
        static AksAsmControl ctrl = new AksAsmControl();

        /// <summary>
        /// The first instance whose Activate runs claims this slot, even with an empty argument;
        /// every later instance returns from Activate without loading anything.
        /// </summary>
        static AksAsm current = null;

        /// <summary>
        /// Текущая плата телеметрии
        /// </summary>
        public static AksAsm Current { get { return current; } set { current = value; } }



        int dt = 0;

        RegData lastRaw;

        /// <summary>
        /// Read before interval writes and before the calibration-write dialog; while false,
        /// WritingInterval and AfterWriteInterval do nothing and the dialog opens with its buttons
        /// disabled.
        /// </summary>
        public static bool LastReceiveOK = false;

        /// <summary>
        /// Guards StartRecord against running twice; only StopRecord clears it.
        /// </summary>
        public static bool Recording = false;

        /// <summary>
        /// One configured device: its channel placement, the commands derived from StartCh, its
        /// calibrations and the identity read back from the hardware.
        /// </summary>
        public class AksAsmItem
        {
            List<AddSnItem> addSns = new List<AddSnItem>();
            public List<AddSnItem> AddSns { get { return addSns; } set { addSns = value; } }

            /// <summary>
            /// Parses "name/ch" pairs separated by ';', appending to AddSns without clearing it;
            /// "GK/5;;X;NK/7" adds GK→5 and NK→7, skipping the empty segment and "X" because it
            /// lacks exactly one '/'. sns must not be null.
            /// </summary>
            public void SetAddSN(string sns)
            {
                string[] snItem = sns.Split(';');
                foreach (string s in snItem)
                {
                    if (string.IsNullOrEmpty(s)) continue;
                    string[] items = s.Split('/');
                    if (items.Length != 2) continue;

                    AddSnItem item = new AddSnItem();
                    item.Name = items[0];
                    item.Ch = items[1];
                    AddSns.Add(item);
                }
            }
          
            /// <summary>
            /// StartCh is shifted four bits left and ORed in; StartCh 3 gives 0xF100 | 0x30 =
            /// 0xF130. Only values 0–15 stay inside the low byte, since 16 &lt;&lt; 4 = 0x100 is
            /// already set in 0xF100.
            /// </summary>
            public int IdCmd
            {
                get { return 0xF100 | (StartCh << 4); }
            }

            /// <summary>
            /// StartCh 3 gives 0xF080 | 0x30 = 0xF0B0; because bit 0x80 is already set, only
            /// StartCh 0–7 give distinct values (8 gives the same command as 0).
            /// </summary>
            public int ReadClbCmd
            {
                get { return 0xF080 | (StartCh << 4); }
            }
            /// <summary>
            /// StartCh 3 gives 0xF140 | 0x30 = 0xF170; bit 0x40 is already set, so only StartCh 0–3
            /// give distinct values.
            /// </summary>
            public int WriteClbCmd
            {
                get { return 0xF140 | (StartCh << 4); }
            }

            AKSCalibration idclb;
            /// <summary>
            /// Калибровка для чтения ID
            /// </summary>
            public AKSCalibration IdClb { get { return idclb; } set { idclb = value; } }

            AKSCalibration clb;
            /// <summary>
            /// Текущая калибровка
            /// </summary>
            public AKSCalibration Clb { get { return clb; } set { clb = value; } }

            bool isDisabled;

            /// <summary>
            /// Параметр, указывающий что данная аппаратура в настоящий момент отключена
            /// </summary>
            public bool IsDisabled { get { return isDisabled; } set { isDisabled = value; } }

            /// <summary>
            /// Lists and grids that display items show just the mnemonic.
            /// </summary>
            public override string ToString()
            {
                return Mnem;
            }

            Planshet plt;
            /// <summary>
            /// Планшет, с которым связываем
            /// </summary>
            public Planshet Plt { get { return plt; } set { plt = value; } }
            /// <summary>
            /// Feeds IdCmd, ReadClbCmd and WriteClbCmd.
            /// </summary>
            int startCh;
            /// <summary>
            /// Начальный канал записи.
            /// </summary>
            public int StartCh { get { return startCh; } set { startCh = value; } }

            /// <summary>
            /// Index into raw.SourceWords in RegDataReceived, part of the output value names there,
            /// and the key matched against marker positions in FindItems and against AddSn channels
            /// in ReadAsm.
            /// </summary>
            int chPos;
            /// <summary>
            /// Позиция в массиве каналов
            /// </summary>
            public int ChPos { get { return chPos; } set { chPos = value; } }

            int resCnt;
            /// <summary>
            /// Количество канало в оборачиваемой кривой
            /// </summary>
            public int ResCnt { get { return resCnt; } set { resCnt = value; } }

            /// <summary>
            /// Passed to PreparePlanshet as maxTrack by ReadAsm.
            /// </summary>
            int wordCount;
            /// <summary>
            /// Количество слов, выделяемых для аппаратуры. Задается из конфигурации
            /// </summary>
            public int WordCount { get { return wordCount; } set { wordCount = value; } }

            int adress;
            /// <summary>
            /// Адрес аппаратуры
            /// </summary>
            public int Adress { get { return adress; } set { adress = value; } }

            int cycle;
            /// <summary>
            /// Цикл телеметрии
            /// </summary>
            public int Cycle { get { return cycle; } set { cycle = value; } }

            string lib;
            /// <summary>
            /// Файл библиотеки аппаратуры
            /// </summary>
            public string Lib { get { return lib; } set { lib = value; } }

            /// <summary>
            /// Filled by ReadIDs from the device reply; StartRecord matches it against the serial
            /// number stored for each tablet entry, and an item never read keeps 0.
            /// </summary>
            int sn;
            /// <summary>
            /// Серийник аппаратуры
            /// </summary>
            public int SN { get { return sn; } set { sn = value; } }


            decimal len;
            /// <summary>
            /// Длина аппаратуры, для которой она изготовлена
            /// </summary>
            public decimal Len { get { return len; } set { len = value; } }

            decimal diam;
            /// <summary>
            /// Диаметр аппаратуры, для которой она изготовлена
            /// </summary>
            public decimal Diam { get { return diam; } set { diam = value; } }

            decimal weight;
            /// <summary>
            /// Вес аппаратуры, для которой она изготовлена
            /// </summary>
            public decimal Weight { get { return weight; } set { weight = value; } }



            /// <summary>
            /// Compared with the mnemonic in the ID reply (ReadIDs) and with found items (ReadAsm).
            /// </summary>
            string mnem;
            /// <summary>
            /// Мнемоника устройства
            /// </summary>
            public string Mnem { get { return mnem; } set { mnem = value; } }

            string shortName;
            /// <summary>
            /// Короткое имя устройства
            /// </summary>
            public string ShortName { get { return shortName; } set { shortName = value; } }

            /// <summary>
            /// CreateTable sets this whenever Clb is null at table creation, and ReadClbs then
            /// skips the item.
            /// </summary>
            bool noClb;
            /// <summary>
            /// Нет калибровки устройства
            /// </summary>
            public bool NoClb { get { return noClb; } set { noClb = value; } }

            /// <summary>
            /// Строка обработки данных
            /// </summary>
            string dataProcString;

            /// <summary>
            /// Строка обработки данных
            /// </summary>
            public string DataProcString { get { return dataProcString; } set { dataProcString = value; } }


            /// <summary>
            /// Имеется данные об любом источнике
            /// </summary>
            bool fHasSourceAct;
            /// <summary>
            /// Имеется данный об любом источнике
            /// </summary>
            public bool HasSourceAct { get { return fHasSourceAct; } set { fHasSourceAct = value; } }
            /// <summary>
            /// Нужно установить циклограмму источника
            /// </summary>
            bool fNeedSetCycle;
            /// <summary>
            /// Нужно установить циклограмму источника
            /// </summary>
            public bool NeedSetCycle { get { return fNeedSetCycle; } set { fNeedSetCycle = value; } }

            /// <summary>
            /// Адаптер исочника act
            /// </summary>
            AdapterAsmEntry[] adapters;

            /// <summary>
            /// Адаптер для кусочка, на который опирается данный элемент
            /// </summary>
            public AdapterAsmEntry[] UpperAdapters { get { return adapters; } set { adapters = value; } }

            /// <summary>
            /// Соберает информацию об устройстве в одну строку
            /// </summary>
            public string ToText()
            {
                // Same as ToText(false): no adapter text, so UpperAdapters may be null here.
                return this.ToText(false);
            }

            /// <summary>
            /// Соберает информацию об устройстве в одну строку
            /// </summary>
            public string ToText(bool addAdaps)
            {
                StringBuilder res = new StringBuilder();
                res.Append(Mnem);
                res.Append(" SN.");
                res.Append(SN);
                res.Append(" Dmtr.");
                res.Append(Diam);
                res.Append(" lngth.");
                res.Append(Len);
                res.Append(" WT.");
                res.Append(Weight);
                // With addAdaps true, UpperAdapters must be non-null or the foreach throws;
                // numbers are appended in the current culture, e.g. "GK SN.12 Dmtr.42 lngth.1.5
                // WT.10" followed by each adapter's text.
                if (addAdaps)
                {
                    foreach (AdapterAsmEntry ad in UpperAdapters)
                    {
                        res.Append(ad.ToText());
                    }
                }
                return res.ToString();
            }

            /// <summary>
            /// Activate calls this for every loaded item, so a device marked disabled in an earlier
            /// session starts enabled until ReadIDs disables it again.
            /// </summary>
            public void SaveConsts()
            {
                IsDisabled = false;
            }
        }

        /// <summary>
        /// Expected count of words between two consecutive markers in GetItemAdresses; CreateTable
        /// also uses it as the comparer's return magnitude, where only the sign matters.
        /// </summary>
        public static int TekChannelsSize = 18;
        /// <summary>
        /// Sorted device table shared by all instances; null until Activate builds it. StartRecord
        /// checks for null, while ReadClbs, FindItems, ReadAsm and RegDataReceived need it already
        /// set.
        /// </summary>
        static AksAsmItem[] table = null;

        /// <summary>
        /// One-minute interval; the Tick handler disables the timer after one run, so each enable
        /// yields a single WriteCaseInfo call.
        /// </summary>
        void CreateTimer()
        {
            tmr = new Timer();
            tmr.Interval = 60000;
            tmr.Tick += new EventHandler(tmr_Tick);
        }
        /// <summary>
        /// Обработка таймера, командой которого инициируется запись
        /// Кейса или интервала
        /// </summary>
        void tmr_Tick(object a, EventArgs b)
        {
            // Disabling after the write makes the timer one-shot; if WriteCaseInfo throws, the
            // timer stays enabled and will tick again.
            WriteCaseInfo();
            tmr.Enabled = false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ShowWriteClbForm()
        {
            // The dialog is created and shown inside the delegate given to Invoke; without data it
            // still opens, just with its buttons disabled and a warning shown first.
            Invoke(() =>
            {
                WriteClbForm f = new WriteClbForm();
                if (!LastReceiveOK)
                {
                    f.DisableButtons();
                    ShowMsg(Get("NoData", "Нет данных для записи калибровок"), WinFormsMessageType.Warning);
                }

                if (f.ShowDialog() == DialogResult.OK)
                {
                    f.WriteClbCommand();
                }
            });
        }

        /// <summary>
        /// While false, interval and after-interval handlers defer the case write to the timer;
        /// when true, they write the interval info at once.
        /// </summary>
        bool writeIntervalNow = false;
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            if (CurDev.WorkMode == WorkMode.Emulator) return;

            if (!LastReceiveOK) return;
            if (WriteIntervalTelemetry)
            {
                LogData("WriteIntervalTelemetry Press Start loop");
                if (writeIntervalNow == false)
                {
                    // Busy-waits, yielding the time slice with Sleep(0), until the last packet is
                    // processed; the caller is blocked for that whole time, then the timer starts
                    // the one-minute delay.
                    while (IsLastPacketProcessing())
                    {
                        System.Threading.Thread.Sleep(0);
                    }
                    tmr.Enabled = true;
                }
                else
                {
                    WriteIntervalInfo(info, session);
                }
            }
        }

        int counter = 0;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            // Current is claimed before the argument check, so an instance activated with an empty
            // argument still becomes Current but loads no configuration or table.
            if (Current == null) Current = this;
            if (string.IsNullOrEmpty(argument)) return;
            if (Current != this) return;
            this.cfg = cfg.CreateObjectByThis<AksAsmConfig>(AksAsmConfig.ConfigFile);
            foreach (AksAsmItem ai in this.cfg.LastAsm)
            {
                ai.SaveConsts();
            }
            // The table is a sorted copy of the configuration's items; calibrations are then
            // requested from the hardware, so Activate performs device I/O.
            table = CreateTable(this.cfg.LastAsm);
            ReadClbs();
        }

        Asm FindPltAsm(Planshet a)
        {
            if (!GlobalObjects.AsmList.ContainsKey(a.Mnem_Analog))
                return null;
            return GlobalObjects.AsmList[a.Mnem_Analog];
        }

        public override object GetSidePanelControl()
        {
            return ctrl;
        }

        /// <summary>
        /// GetItemAdresses keys are marker positions in the channel array; items whose ChPos equals
        /// one of them are returned, in table order, so the result is always a subset of the table.
        /// </summary>
        AksAsmItem[] FindItems(ushort[] a)
        {
            List<AksAsmItem> findList = new List<AksAsmItem>();
            Dictionary<int, int> tmpFindList = GetItemAdresses(a);
            foreach (AksAsmItem i in table)
            {
                if (tmpFindList.ContainsKey(i.ChPos)) findList.Add(i);
            }
            return findList.ToArray();
        }

        AksAsmItem[] CreateTable(AksAsmItem[] lItems)
        {
            // Copying into a new list keeps cfg.LastAsm's order unchanged, but the NoClb
            // assignment below changes the shared item objects.
            List<AksAsmItem> res = new List<AksAsmItem>(lItems);
            foreach (AksAsmItem item in lItems) item.NoClb = item.NoClb || (item.Clb == null);
            // Sorts by StartCh, then by Cycle: items (2,1), (1,5), (2,0) as (StartCh,Cycle) come
            // out as (1,5), (2,0), (2,1). List.Sort is unstable, so items equal in both keys may
            // swap.
            res.Sort(
                                          (i, j) =>
                                              {
                                                  if (i.StartCh < j.StartCh) return -1 * TekChannelsSize;
                                                  if (i.StartCh > j.StartCh) return 1 * TekChannelsSize;
                                                  if (i.Cycle < j.Cycle) return -1;
                                                  if (i.Cycle > j.Cycle) return 1;
                                                  return 0;
                                              }
                );
            return res.ToArray();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AKSCalibration ReadClbRecord(int cmd)
        {
            LogData("Read Clb Record cmd" + cmd);
            byte[] clbBData;
            try
            {
                clbBData = GetDataOnce(this, cmd);
            }
            catch
            {
                return null;
            }

            LogData("Clb Record return" + clbBData);

            LogData("Clb Record return : " + clbBData.Length);

            AKSCalibration clb;
            try
            {
                clb = new AKSCalibration();
                // The reply is decoded with the Windows-1251 code page.
                string res = Encoding.GetEncoding(1251).GetString(clbBData);

                // Without RemoveEmptyEntries, two adjacent separators produce an empty field and
                // shift every later index; the reply must therefore have single separators, and
                // field 1 is ignored.
                var arr = res.Split(new char[] { ' ', '\r', '\n', '\0' });

                // Fields map by position: "ID x 0.5 1.5 c 3 10 20 30 0.1 0.2 0.3" gives ClbId
                // "ID", LoDt 0.5, HiDt 1.5, Channel "c", UpToZero 3, B points 10/20/30 and U
                // points 0.1/0.2/0.3. double.Parse uses the current culture's decimal separator.
                clb.ClbId = arr[0];
                clb.LoDt = double.Parse(arr[2]);
                clb.HiDt = double.Parse(arr[3]);
                clb.Channel = arr[4];
                clb.UpToZero = int.Parse(arr[5]);
                clb.BeginB = int.Parse(arr[6]);
                clb.MiddleB = int.Parse(arr[7]);
                clb.EndB = int.Parse(arr[8]);
                clb.BeginU = double.Parse(arr[9]);
                clb.MiddleU = double.Parse(arr[10]);
                clb.EndU = double.Parse(arr[11]);

            }
            catch (Exception exc)
            {
                // A short reply (index out of range) or an unparsable number lands here: it is
                // logged, shown to the user, and null is returned.
                LogData("Exception1 :" + exc.ToString());
                ShowMsg(exc.ToString(), WinFormsMessageType.Error);
                return null;
            }
            LogData("Clb Record return : OK");
            return clb;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReadClbs()
        {
            foreach (AksAsmItem asm in table)
            {
                if (asm.NoClb) continue;
                if (asm.IsDisabled) continue;
                asm.Clb = ReadClbRecord(asm.ReadClbCmd);
                Sleep(100);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReadIDs(AksAsmItem[] asmTable)
        {
            int readItemsCnt = 0;
            StateCaption = Get("ReadingIds", "Чтение идентификаторов");

            foreach (AksAsmItem ai in asmTable)
            {
                if (readItemsCnt % 10 == 0) State = ((decimal)readItemsCnt) / asmTable.Length;
                readItemsCnt++;
                byte[] ids = GetData(ai.IdCmd);
                string sn = Encoding.GetEncoding(1251).GetString(ids);
                Console.WriteLine("sn=" + sn);
                string sn2 = "!";
                int sn3 = 0;
                bool isDisabled = false;
                string mnem = "";
                try
                {
                    // Reply fields are separated by NUL: field 3 plus the first character of field
                    // 4 must form an integer (the serial number), field 6's first word is the
                    // mnemonic, and "n/a" anywhere in field 7 (case-insensitive) means the device
                    // is off.
                    string[] strs = sn.Split('\0');
                    sn2 = strs[0] + (char)(strs[2][0] & 0xFF) + (char)(Convert.ToInt32(strs[2][0]) >> 8);
                    sn3 = Convert.ToInt32(strs[3] + (char)(strs[4][0]));
                    mnem = strs[6].Trim().Split(' ')[0];
                    isDisabled = strs[7].ToLower().Contains("N/A".ToLower());
                    Thread.Sleep(100);
                }
                catch
                {
                    // A reply with too few fields or a non-numeric serial marks the device
                    // disabled and moves on without the 100 ms pause.
                    ai.IsDisabled = true;
                    continue;
                }

                // A reply naming another mnemonic leaves the item untouched: not disabled, and its
                // previous SN is kept.
                if (ai.Mnem != mnem) continue;
                if (!isDisabled) ai.SN = sn3;
                else ai.IsDisabled = true;
            }
            ProgressEnd();
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            foreach (AksAsmItem ai in table)
            {
                if (ai.IsDisabled) continue;
                if (ai.Clb == null) continue;
                // E.g. word 1000 with BeginB 819 and BeginU 0 gives u1 = 181 × KLowPT, negative
                // results being raised to 0.
                double u1 = (raw.SourceWords[ai.ChPos] - ai.Clb.BeginB) * ai.Clb.KLowPT + ai.Clb.BeginU;
                if (u1 < 0) u1 = 0;

                double u2 = (raw.SourceWords[ai.ChPos] - ai.Clb.MiddleB) * ai.Clb.KMiddle + ai.Clb.MiddleU;
                if (u2 < ai.Clb.UpToZero) u2 = (raw.SourceWords[ai.ChPos] - ai.Clb.BeginB) * ai.Clb.KLowPT + ai.Clb.BeginU;

                double u3 = (raw.SourceWords[ai.ChPos] - ai.Clb.MiddleB) * ai.Clb.KHiPT + ai.Clb.MiddleU;
                if (u3 <= ai.Clb.UpToZero) u3 = (raw.SourceWords[ai.ChPos] - ai.Clb.BeginB) * ai.Clb.KLowPT + ai.Clb.BeginU;

                // Names are the tablet name plus a suffix and ChPos as four lowercase hex digits:
                // ChPos 26 on tablet "P" gives "P_a0x001a". Plt must be set and ChPos must lie
                // within SourceWords.
                raw[ai.Plt.Name + "_a0x" + ai.ChPos.ToString("x4")] = u1;
                raw[ai.Plt.Name + "_a1x" + ai.ChPos.ToString("x4")] = u2;
                raw[ai.Plt.Name + "_a2x" + ai.ChPos.ToString("x4")] = u3;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            UserSettings.Current.EnableVideo = false;
            LogData("AksAsm ASM All Enabled");
            // In Work mode, EnableAll blocks for about 22 s before ReadAsm locates the devices in
            // the channel array.
            if (CurDev.WorkMode == WorkMode.Work)
            {
                EnableAll();
                ReadAsm();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StopRegistring()
        {
            OperativeRegistrationRunning = false;
        }

        private PltAsmEntry CreateEmptyEntry(int a, bool b)
        {
            return new PltAsmEntry();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetVersion()
        {
            return typeof(AksAsm.AksAsmConfig).Assembly.GetName().Version.ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void PreparePlanshet(Planshet plt, string mnem, string name, int startCh, int maxTrack)
        {
            AsmEntry asm;
            if (GlobalObjects.AsmList.TryGetValue(mnem, out asm))
            {
                PltAsmEntry p = new PltAsmEntry(asm, plt, name, maxTrack, startCh);
                plt.Table.Add(p);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ShiftAll(Planshet plt, int shift)
        {
            foreach (PltAsmEntry asm in plt.Table)
            {
                asm.S = shift;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Dictionary<int, int> GetItemAdresses(ushort[] d)
        {
            int marker = FindMarker(d, 0);
            int next = FindMarker(d, marker + 1);

            Dictionary<int, int> res = new Dictionary<int, int>();
            // FindMarker returns d.Length when nothing is found, so the loop ends after the last
            // marker pair; an array with fewer than two markers gives an empty result.
            while (next < d.Length)
            {
                int marker1 = (ushort)(d[next] & 0x3fff);
                int marker0 = (d[marker] & 0x3fff);
                // The key is the position of the marker word in the channel array.
                int markerIndex = marker;
                // Counters wrap at 0x4000: 0x3FF5 followed by 0x0008 becomes 0x4008, giving 0x4008
                // − 0x3FF5 − 1 = 18.
                if (marker1 < marker0) marker1 = marker1 + 0x4000;
                int diff = marker1 - marker0 - 1;
                // E.g. a marker 0x8010 at index 5 followed by 0x8023 gives 35 − 16 − 1 = 18, so
                // res[5] = 0x8010; only the counters matter, not how far apart the markers are in
                // the array.
                if (diff == TekChannelsSize) res.Add(markerIndex, d[marker]);
                marker = next;
                next = FindMarker(d, next + 1);
            }
            return res;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int FindMarker(ushort[] d, int start)
        {
            for (int i = start; i < d.Length; i++)
            {
                if (((d[i] & 0xC000) == 0x8000)) return i;
            }
            return d.Length;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DisableModule()
        {
            if (AppPaths.EmulatePts != 0) return;
            try
            {
                ProgressStart(Get("DisableAksAsmProgress", "Отключение АСМ"), Get("WaitSending", "Подождите , идет отправление команды"), 0, 1);
                LogData("---Disable module");
                SendCmd(255 << 8);
                Thread.Sleep(500);
                ProgressEnd();
                ProgressStart(Get("DisableAksAsmProgressBack", "Отключение АСМ"), Get("WaitTelemetryBack", "Подождите, устройства окончательно выключаются"), 0, 1);
                Thread.Sleep(6000);
            }
            finally
            {
                ProgressEnd();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void BeforeGetSerialNumbers()
        {
            DisableModule();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReadAsm()
        {
            ushort[] d;
            int chStart;
            GetChannelsInfo(out d, out chStart);
            AksAsmItem[] spase = FindItems(d);

            foreach (AksAsmItem aa in table)
            {
                foreach (AksAsmItem ai in spase)
                {
                    if (ai.Mnem != aa.Mnem) continue;
                    if (ai.Cycle != aa.Cycle) continue;
                    AddSnItem asn = null;
                    foreach (AddSnItem add in ai.AddSns)
                    {
                        int ch1 = add.Ch.ToInt32();
                        if (ch1 == aa.ChPos)
                        {
                            asn = add;
                            break;
                        }
                    }
                    if (asn != null)
                    {
                        PreparePlanshet(Current.Plt, ai.Mnem, asn.Name, aa.ChPos, aa.WordCount);
                        continue;
                    }
                    PreparePlanshet(Current.Plt, ai.Mnem, ai.Mnem.Trim(), aa.ChPos, aa.WordCount);
                }
            } 
            // ToText(true) walks UpperAdapters, so every found item needs a non-null adapter array
            // here.
            foreach (AksAsmItem ai in spase)
            {
                LogFound(ai.ToText(true));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
            ctrl.uiGrid1.Columns[0].Visibility = System.Windows.Visibility.Hidden;
            LogData("Start record AksAsm ");

            if (Recording)
                return;
            // Recording is set before the null check, so after that warning StartRecord returns at
            // once until StopRecord resets the flag.
            Recording = true;

            if (Current == null || table == null)
            {
                ShowMsg(Get("EquipmentNotSelected", "Телеметрия не отдает признак записи. Запишите включение аппаратуры или проверьте настройку модуля телеметрии."), WinFormsMessageType.Warning);
                return;
            }

            foreach (AksAsmItem ai in table)
            {
                // Every item gets the same fixed ID calibration at each start, replacing any
                // earlier one.
                ai.IdClb = new AKSCalibration("gm4", 0, 6.5535E-05, 4, 3, 2, 5120, 3870, 819, 0, 500, 1000);
            }

            ReadIDs(table);

            if (SendId)
            {
                foreach (PltAsmEntry pa in Current.Plt.Table)
                {
                    if (!pa.RegIsOn) continue;
                    // The stored serial number for the entry defaults to 0; the last table item
                    // with an equal SN wins, because the loop does not break.
                    int sn1 = (TestAppData.TestAppDataDic.Current.GetNumberParam(pa.Name, 0));
                    AksAsmItem item = null;
                    foreach (AksAsmItem ai in table)
                    {
                        if (ai.SN == sn1) item = ai;
                    }

                    ReadContext rc = new ReadContext();
                    if (item != null)
                    {
                        SendCmd(item.IdCmd);
                        OnProgress(string.Format(Get("AksAsmWaitAnswerCommonId", "Ожидание ответа Аппаратуры {0}. SN="), item.Mnem) + item.SN);
                        Sleep(100);
                        try
                        {
                            SendCmdAndWait(item, true);
                        }
                        finally
                        {
                            OnProgress("");
                        }
                        // On a good reply, the tablet's "<Mnem>_SN_Status" becomes "ok" and the ID
                        // is requested once more; otherwise, the status holds the serial number.
                        // Writes go under _locker.
                        if (LastReceiveOK)
                        {
                            lock (_locker)
                            {
                                Current.Plt[item.Mnem + "_SN_Status"] = "ok";
                            }
                            OnProgress(string.Format(Get("AksAsmWaitAnswerCommonIdBeforeQuestion", "Ожидание ответа Аппаратуры {0}. SN="), item.Mnem) + item.SN);
                            SendCmdAndWait(item, true);
                        }
                        else
                        {
                            lock (_locker)
                            {
                                Current.Plt[item.Mnem + "_SN_Status"] = item.SN.ToString();
                            }
                        }
                        OnProgress("");
                    }
                    else
                    {
                        // Clearing LastReceived when no item matched skips the decode below, which
                        // keeps item non-null inside that block.
                        LastReceived = null;
                    }

                    if (LastReceived != null)
                    {
                        string s;
                        try
                        {
                            // The reply is decoded with Windows-1251, NULs become spaces, and the
                            // trimmed text is stored as "<Mnem>_ID".
                            s = Encoding.GetEncoding(1251).GetString(GetBytes(LastReceived));
                            s = s.Replace('\0', ' ');
                            s = s.Trim();
                            rc.Package = s;
                            lock (_locker)
                            {
                                Current.Plt[item.Mnem + "_ID"] = s;
                            }
                        }
                        catch
                        {
                            // A decode failure returns from StartRecord entirely, skipping the
                            // remaining entries and EnableAll.
                            LogData("010 error");
                            return;
                        }
                    }
                    // Plt.Tag holds "name/cmd" pairs separated by ';'; each cmd is requested and
                    // its decoded reply stored under name. This runs once per active entry, and a
                    // null Tag throws.
                    string[] arr2 = Current.Plt.Tag.Split(';');
                    foreach (string ss in arr2)
                    {
                        string[] pp = ss.Split('/');
                        if (pp.Length != 2) continue;
                        Current.Plt[pp[0]] = Encoding.GetEncoding(1251).GetString(GetData(pp[1].ToInt32()));
                    }
                    if (item != null) ReadClbs();
                }
            }

            // Total wait here is about 25 s: 22 s in EnableAll plus 3 s.
            EnableAll();

            Thread.Sleep(3000);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
            ctrl.uiGrid1.Columns[0].Visibility = System.Windows.Visibility.Visible;
            Recording = false;
        }

        static bool enableFailed = false;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EnableAll()
        {
            LogData("AksAsm ASM ALL enable");
            if (AppPaths.EmulatePts != 0) return;

            SendCmd(0x0fff8);
            Thread.Sleep(2000);

            for (int i = 0; i < 2; i++)
            {
                SendCmd(0x0fff8);
                Thread.Sleep(10000);
                enableFailed = false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SendCmd(params int[] words)
        {
            ushort[] res = new ushort[words.Length];
            for (int i = 0; i < words.Length; i++)
                res[i] = (ushort)words[i];
            StateCaption = Get("SendingCmd", "Отпарвление команды");
            LogData("Параметры команды тлм: "+ res.SEP());
            byte[] arr = GetBytes(res);
            LogData("Сама команда тлм: " + arr.SEP());
            LogData(arr.SEP());
            SendData(arr);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdatePercentCheck(string a)
        {
            if (!CommonAsmType || PercentCheckBox.IsChecked == true)
            {
                PercentCheckBox.IsChecked = true;
                return;
            }
            PercentCheckBox.IsChecked = false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void AfterWriteInterval(string fileName, IntervalInfo info, RecSession session)
        {
            if (CurDev.WorkMode == WorkMode.Emulator) return;
            if (!LastReceiveOK) return;
            if (WriteIntervalTelemetry)
            {
                if (writeIntervalNow == false)
                {
                    tmr.Enabled = true;
                }
                else
                {
                    WriteIntervalInfo(info, session);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            foreach (RegChannel c in data)
            {
                if (c.Configuration != null)
                {
                    if (c.Configuration.Tag == RegChnlConfig.TagNoClb)
                    {
                        if (c.BaseAlgorithm != null && string.IsNullOrEmpty(c.BaseAlgorithm.Name))
                        {
                            c.BaseCoeficients = new double[] { 0, 6.5535E-05, 0, 0 };
                            c.AlgorithmParams = new decimal[] { 0, 6.5535E-05m, 0, 0 };
                        }
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AksAsm()
        {
            this.CreateTimer();
        }
    }
}
