/*
 * Defines the self-test steps of a Horiz registrator and runs one step at a time. GetTests builds
 * the fixed list; each entry holds a command number, a description, a hardware node, texts for
 * pass and fail, and a wait time in milliseconds. RunTest sends "check N" to the device, waits the
 * configured time in 100 ms ticks while reporting progress to the item control, then reads one
 * reply and matches it against the command number. Cancel only sets a flag that the wait loop
 * polls, so it has effect only on entries that allow cancelling and only while RunTest is waiting.
 */
using System;
using System.Collections.Generic;

namespace Brideno.Registrators.Horiz
{
    public class HorizSelfTestEntry
    {
        /// <summary>
        /// Set by Cancel and polled once per 100 ms tick in RunTest; RunTest clears it when it
        /// starts.
        /// </summary>
        private bool Canceling = false;
        /// <summary>
        /// Raw device reply from the last run that finished its full wait; the cancel path leaves
        /// it unchanged. Protected so derived entries can read it.
        /// </summary>
        protected string LastAns = "";

        public HorizSelfTestEntry()
        {

        }

        /// <summary>
        /// Node first, then the description, so an entry with node "A" and description "B" shows as
        /// "A: B".
        /// </summary>
        public override string ToString()
        {
            return Node + ": " + Desc;
        }

        /// <summary>
        /// Builds a new array on every call, so each caller gets fresh entries with their own
        /// ResultOK and cancel state. Command numbers go 1 to 11, then 13, followed by three
        /// derived entries. Entries built with the five-argument constructor wait 3000 ms; only
        /// entry 6 accepts Cancel.
        /// </summary>
        public static HorizSelfTestEntry[] GetTests()
        {
            return new List<HorizSelfTestEntry>()
            {
                new HorizSelfTestEntry(1,"Поверка хода часов",                                      "RTC, часы",       "Часы идут нормально",
                                                                                                                                "Часы не идут. Регистрация невозможна",
                                                                                                                                15000),
                new HorizSelfTestEntry(2,"Установка будильника, проверка срабатывания",             "RTC, будильник",   "Срабатывание будильника произошло через заданное время",
                                                                                                                                "Срабатывание будильника не произошло. Регистрация невозможна",
                                                                                                                                15000),
                new HorizSelfTestEntry(3,"Проверка пользовательской памяти",                        "RTC, память",      "Память в рабочем состоянии",
                                                                                                                                "Выявлены ошибки памяти. Регистрация невозможна."),
                new HorizSelfTestEntry(4,"Троекратная инициализация карты",                         "Flash, подключение","Подключение к карте установлено, карта инициализирована.",
                                                                                                                                "Не удалось установить связь с картой памяти. Регистрация невозможна."),
                new HorizSelfTestEntry(5,"Получение данных карты памяти, чтение регистра CSD",      "Flash, регистры",  "Данные получены",
                                                                                                                                "Не удалось получить данные. Регистрация невозможна."),
                new HorizSelfTestEntry(6,"выборочная проверка памяти по псевдослучайным адресам (4 мин.)","Flash, память","Память в рабочем состоянии",
                                                                                                                                "Выявлены ошибки в работе памяти. Регистрация невозможна",
                                                                                                                                240000)
                 {CancelingSupported = true},
                new HorizSelfTestEntry(7,"проверка функций приёмо - передачи (связь с прибором).",  "Интерфейс RS-485", "Передача-приём без ошибок",
                                                                                                                                "Выявлены ошибки приёмо-передачи. Возможна регистрация только данных самого регистратора."),
                new HorizSelfTestEntry(8,"Цикл запись-чтение-совпадение до 30% памяти, псевдослучайные адреса",
                                                                                                    "Память FRAM1",     "Память в рабочем состоянии",
                                                                                                                                "Выявлены ошибки памяти. Не гарантируется регистрация в аварийных ситуациях (потеря питания)."),
                new HorizSelfTestEntry(9,"Цикл запись-чтение-совпадение до 30% памяти, псевдослучайные адреса",
                                                                                                    "Память FRAM2",     "Память в рабочем состоянии",
                                                                                                                                "Выявлены ошибки памяти. Не гарантируется регистрация в аварийных ситуациях (потеря питания)."),
                new HorizSelfTestEntry(10,"Цикл запись-чтение-совпадение до 30% памяти, псевдослучайные адреса",
                                                                                                    "Память FRAM3",     "Память в рабочем состоянии",
                                                                                                                                "Выявлены ошибки памяти. Не гарантируется регистрация в аварийных ситуациях (потеря питания)."),
                new HorizSelfTestEntry(11,"Цикл запись-чтение-совпадение до 30% памяти, псевдослучайные адреса",
                                                                                                    "Память FRAM4",     "Память в рабочем состоянии",
                                                                                                                                "Выявлены ошибки памяти. Не гарантируется регистрация в аварийных ситуациях (потеря питания)."),

                new HorizSelfTestEntry(13,"Оценка напряжения при закрытом и открытом ключе",        "Питание прибора, VT7", "Напряжения в допустимом диапазоне",
                                                                                                                                "Слишком большое напряжение при закрытом ключе, или слишком малое/большое при открытом. "),
                new HorizSelfTestEntryTok(),
                new HorizSelfTestEntryUSurf(),
                new HorizSelfTestEntryUbat()

            }.ToArray();
        }

        /// <summary>
        /// Written only at the end of a run that was not cancelled; a cancelled run keeps the
        /// previous value.
        /// </summary>
        public bool ResultOK
        {
            get; set;
        }

        /// <summary>
        /// Virtual so derived entries can run their own sequence. Returns the same text it passes
        /// to the control's SetRes.
        /// </summary>
        public virtual async System.Threading.Tasks.Task<string> RunTest(HorizRegistrator horiz, ISelfTextItemControl c)
        {
            // Clears a cancel request left over from an earlier run, which would otherwise abort
            // this one on its first tick.
            Canceling = false;

            horiz.SendStringToReg($"check {Cmd}");
            // The wait is split into 100 ms ticks. For example, a Delay of 15000 gives 150 ticks,
            // and progress runs 0, 0, 1, … 99, never reaching 100 inside the loop. A Delay below
            // 100 gives zero ticks, so the reply is read straight away.
            int dCnt = Delay / 100;
            for (int i = 0; i < dCnt; i++)
            {
                c.SetProgress(i * 100 / dCnt);
                await System.Threading.Tasks.Task.Delay(100);
                // Lets the UI process input between ticks; this is how a Cancel issued from the UI
                // can set the flag while the loop runs.
                await GlobalUI.UI.DoEventsAsync();

                if (Canceling) //-----------Canceling
                {
                    // Sends "break" up to three times, waiting 500 ms after each. It stops early
                    // once the reply is exactly "ok", with no command number.
                    for (int t=0;t<3;t++)
                    {
                       horiz.SendStringToReg("break");
                       await System.Threading.Tasks.Task.Delay(500);
                       if (horiz.GetSelfTestItemResult()=="ok")
                             break;
                       await System.Threading.Tasks.Task.Delay(100);
                      }//for (int t=0;t<3;t++)

                    // Returns without touching LastAns or ResultOK.
                    c.SetRes("Проверка отменена", false);
                    return "Проверка отменена";
                }//-----------Canceling
            }

            // The reply is read once after the whole wait. It must equal "ok" or "no" followed by
            // this entry's number. For Cmd 6, "ok6" passes and "no6" fails; any other reply,
            // including one meant for another command, is treated as no answer.
            string ss = horiz.GetSelfTestItemResult();
            bool TestOk = false;
            string s1;
            if (ss == "ok" + Cmd)
            {
                s1 = OK_Text;
                TestOk = true;
            }
            else
            if (ss == "no" + Cmd)
            {
                s1 = ERR_Text;
            }
            else
            {
                s1 = "Нет ответа от регистратора";
            }

            c.SetRes(s1, TestOk);

            LastAns = ss;
            ResultOK = TestOk;
            return s1;
        }


        /// <summary>
        /// Uses the default 3000 ms wait, which is 30 progress ticks.
        /// </summary>
        public HorizSelfTestEntry(int cmd, string desc,string node, string ok, string err)
        {
            this.Cmd = cmd;
            this.Desc = desc;
            this.Node = node;
            this.OK_Text = ok;
            this.ERR_Text = err;
            Delay = 3000;
        }

        /// <summary>
        /// Does nothing unless CancelingSupported is set, so other entries always wait their full
        /// Delay.
        /// </summary>
        public void Cancel()
        {
            if (CancelingSupported)
                Canceling = true;
        }

        public HorizSelfTestEntry(int cmd, string desc, string node, string ok, string err,int delay)
        {
            this.Cmd = cmd;
            this.Desc = desc;
            this.Node = node;
            this.OK_Text = ok;
            this.ERR_Text = err;
            this.Delay = delay;
        }

        public bool CancelingSupported
        {
            get;set;
        }

        public string Desc { get; set; }
        public int Cmd { get; set; }
        public string Node { get; set; }
        public string OK_Text { get; set; }
        public string ERR_Text { get; set; }

        /// <summary>
        /// Wait in milliseconds between sending the check command and reading the result.
        /// </summary>
        public int Delay { get; set; }
    }
}
