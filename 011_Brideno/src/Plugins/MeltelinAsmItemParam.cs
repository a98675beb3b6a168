/*
 * Holds the exchange settings of one acquisition item, edited through a property grid via its
 * display attributes. The settings are frequency, request code, reply byte count, poll time,
 * acoustic word count and open/close channel names. Derived properties turn the reply byte count
 * into word counts, and ToString with GetDesc builds a one-line summary. The control-command
 * methods only set the public flags Opening, Closing and StopngMotor.
 */
using System;
using System.ComponentModel;
using Brideno.Plugins.Meltelin;
using System.Xml.Serialization;
using System.Drawing.Design;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class MeltelinAsmItemParam : IHasName
    {
        private string m_name;
        private int m_freq, m_requestCode, m_btCount, m_time;
        private int m_AcWordCount;
        private bool m_OpenClose;
        private string m_openCloseLevChanel;
        private string m_openCloseMotorChanel;
        private string m_openCloseKZChanel;
        private string m_errChanel;

        /// <summary>
        /// Zero means the item is not a set-parameters item; any other value makes GetDesc report
        /// it ahead of every other case.
        /// </summary>
        public int SetParamCode = 0;
        public bool Opening;
        public bool Closing;
        public bool StopngMotor;
        public int AcGainCode = 255;

        /// <summary>
        /// ReadOnly only blocks editing in the property grid; the setter stays public for code.
        /// </summary>
        [ReadOnly(true), GDisplayName("Название")]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        [Description("0 - частота по умолчанию"), GDisplayName("Тактовая частота передачи, кГц")]
        public int Freq
        {
            get { return m_freq; }
            set { m_freq = value; }
        }

        [TypeConverter(typeof(IntHexTypeConverter)), GDisplayName("Код команды запроса данных")]
        public int RequestCode
        {
            get { return m_requestCode; }
            set { m_requestCode = value; }
        }

        [GDisplayName("Кол-во байт в ответе")]
        public int ByteCount
        {
            get { return m_btCount; }
            set { m_btCount = value; }
        }

        [GDisplayName("Длительность опроса, мс")]
        public int Time
        {
            get { return m_time; }
            set { m_time = value; }
        }

        [GDisplayName("Количество слов акустики")]
        public int AcWordCount
        {
            get { return m_AcWordCount; }
            set { m_AcWordCount = value; }
        }

        [TypeConverter(typeof(BooleanTypeConverter)), GDisplayName("Открытие/Закрытие рычагов")]
        public bool OpenClose
        {
            get { return m_OpenClose; }
            set { m_OpenClose = value; }
        }

        [GDisplayName("Канал состояния рычагов")]
        public string OpenCloseLevChanel
        {
            get { return m_openCloseLevChanel; }
            set { m_openCloseLevChanel = value; }
        }

        [GDisplayName("Канал состояния двигателя")]
        public string OpenCloseMotorChanel
        {
            get { return m_openCloseMotorChanel; }
            set { m_openCloseMotorChanel = value; }
        }

        [GDisplayName("Канал состояния КЗ")]
        public string OpenCloseKZChanel
        {
            get { return m_openCloseKZChanel; }
            set { m_openCloseKZChanel = value; }
        }

        [GDisplayName("Канал приема")]
        public string ErrChanel
        {
            get { return m_errChanel; }
            set { m_errChanel = value; }
        }

        /// <summary>
        /// RequestCode prints in decimal here, unlike the hex in GetDesc, and Time, AcWordCount and
        /// the channel names are left out.
        /// </summary>
        public string GetPrmString()
        {
            return "Name " + Name +
                    " Freq " + Freq +
                    " ReqCode " + RequestCode +
                    " SetCode " + SetParamCode +
                    " Bytes " + ByteCount;
        }

        [Browsable(false)]
        public int WordCount
        {
            // Always adds two words, whether or not the item is acoustic; e.g. 10 bytes gives 5 +
            // 2 = 7, and 11 bytes also gives 7 because integer division drops the odd byte.
            get { return m_btCount / sizeof(short) + 2; }
        }

        [Browsable(false)]
        public int FrameSizeWords
        {
            get
            {
                int frameSizeWords = m_btCount / sizeof(short);

                // The two extra words apply only to acoustic items; e.g. 10 bytes gives 5 with
                // AcWordCount 0 and 7 otherwise.
                if (m_AcWordCount != 0) frameSizeWords += 2;

                return frameSizeWords;
            }
        }

        [Browsable(false)]
        public bool IsAcoustic
        {
            get { return m_AcWordCount != 0; }
        }

        public override string ToString()
        {
            string tmp;

            // A zero frequency is shown as the default rather than as 0 kHz.
            if (m_freq == 0) tmp = "FREQ(default) ";
            else tmp = "FREQ(" + m_freq + "kHz) ";

            return m_name + " " + tmp + GetDesc();
        }

        private string GetDesc()
        {
            // A nonzero SetParamCode wins over OpenClose, and the request summary is built only
            // when both are unset; e.g. code 0x1A, 8 bytes and time 0 give "Код 1A Слов 4 время
            // 400мс", since zero time is displayed as 400.
            if (SetParamCode != 0) return "SET PARAMS: " + SetParamCode;
            else if (m_OpenClose) return "OPEN & CLOSE";
            else
                return
                    "Код " + string.Format("{0:X}", m_requestCode) +
                    " Слов " + m_btCount /sizeof(Int16) +
                    " время " + ((m_time == 0) ? 400: m_time) + "мс";
        }

        #region Команды управления

        /// <summary>
        /// Open and Close each set exactly one direction flag and leave StopngMotor true; StopMotor
        /// is the only method that clears StopngMotor, and ResetOpenClose clears both directions
        /// while keeping it true.
        /// </summary>
        public void Open()
        {
            Opening = true;
            Closing = false;
            StopngMotor = true;
        }

        public void Close()
        {
            Opening = false;
            Closing = true;
            StopngMotor = true;
        }

        public void StopMotor()
        {
            Opening = false;
            Closing = false;
            StopngMotor = false;
        }

        public void ResetOpenClose()
        {
            Opening = false;
            Closing = false;
            StopngMotor = true;
        }
        #endregion
    }
}
