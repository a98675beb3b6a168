using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Brideno.Registration
{
    /// <summary>
    /// Фрагмент сборки, который представляет модуль с данными
    /// </summary>
    public class PltAsmEntry : AsmEntry
    {
        private ChanelInfoCollection datChans = new ChanelInfoCollection();
        private bool setOnNewTrack = true;
        /// <summary>
        /// Unset by default, so GetName throws until a Planshet is assigned.
        /// </summary>
        private Planshet planshet;
        private int adress = 0;
        private string dllName = "";
        private int index;
        /// <summary>
        /// Unset by default; the parameter getters treat null as having no parameters.
        /// </summary>
        private string add;
        private string desc;

        public PltAsmEntry()
        {
            desc = "";
        }

        public override string GetName()
        {
            return Planshet.Name;
        }

        /// <summary>
        /// Каналы данных модуля
        /// </summary>
        [GDisplayName("Каналы данных")]
        [Description("Эти каналы будут добавлены в файл прибора после формиравания сборки, в случае, если данный модуль входит в сборку")]
        public ChanelInfoCollection Channels { get { return datChans; } set { if (datChans == value) return; datChans = value; } }

        /// <summary>
        /// След. планшет на новой дорожке
        /// </summary>
        [GDisplayName("След. планшет на новой дорожке")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool SetOnNewTrack { get { return setOnNewTrack; } set { if (setOnNewTrack == value) return; setOnNewTrack = value; } }

        /// <summary>
        /// Планшет
        /// </summary>
        [GDisplayName("Планшет")]
        public Planshet Planshet { get { return planshet; } set { if (planshet == value) return; planshet = value; } }

        /// <summary>
        /// Адрес прибора
        /// </summary>
        [GDisplayName("Адрес прибора")]
        public int Adress { get { return adress; } set { if (adress == value) return; adress = value; } }

        /// <summary>
        /// Библиотека (например MicAcq.dll)
        /// </summary>
        [GDisplayName("Библиотека")]
        public string Lib { get { return dllName; } set { if (dllName == value) return; dllName = value; } }

        /// <summary>
        /// Положение в сборке (если отрицательное то не задано и индекс будет рассчитан автоматически)
        /// </summary>
        [GDisplayName("Индекс положения в сборке")]
        public int PositionIndex { get { return index; } set { if (index == value) return; index = value; } }

        /// <summary>
        /// Дополнительные параметры
        /// </summary>
        [GDisplayName("Дополнительные параметры")]
        public string AdditionalParams { get { return add; } set { if (add == value) return; add = value; } }

        /// <summary>
        /// Описание
        /// </summary>
        [GDisplayName("Описание")]
        [TypeConverter(typeof(LargeStringTypeConverter))]
        public string Desciption { get { return desc; } set { if (desc == value) return; desc = value; } }

        /// <summary>
        /// Получить строчные параметры модуля в виде словаря
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetStringParams()
        {
            // Keys and values are lower-cased and keys are trimmed, so lookups must use lower-case
            // names; e.g. "Rate = 10;Mode=X" gives {"rate":" 10", "mode":"x"}.
            Dictionary<string, string> Params = new Dictionary<string, string>();

            if (AdditionalParams != null)
            {
                string[] segs;

                // Empty segments from doubled or trailing ';' are dropped.
                segs = AdditionalParams.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var s in segs)
                {
                    // Empty pieces are removed, so "a==1" still yields two parts; a segment with
                    // an empty key or value, or with two '=' between non-empty text, is skipped.
                    var ss = s.ToLower().Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    // Adding a key that repeats after lower-casing and trimming throws.
                    if (ss.Length == 2)
                        Params.Add(ss[0].Trim(), ss[1]);
                }
            }

            return Params;
        }

        /// <summary>
        /// Получить числовые параметры модуля в виде словаря
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, int> GetIntParams()
        {
            Dictionary<string, int> Params = new Dictionary<string, int>();
            int value = 0;

            var sParams = GetStringParams();
            foreach(var name in sParams.Keys)
            {
                // Values that are not whole numbers are left out silently; int.TryParse accepts
                // the leading space that is kept in values.
                if (int.TryParse(sParams[name], out value))
                    Params.Add(name, value);
            }

            return Params;
        }

        /// <summary>
        /// Получить конкретный целочисленный параметр с обработкой по умолчанию, если параметра нет в словаре
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetIntParam(string name, int def)
        {
            // Re-parses AdditionalParams on every call; names are matched lower-cased, as parsed.
            var Params = GetIntParams();
            name = name.ToLower();

            if (!Params.ContainsKey(name))
                return def;

            return Params[name];
        }

        /// <summary>
        /// Получить конкретный строковый параметр с обработкой по умолчанию, если параметра нет в словаре
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetStringParam(string name, string def)
        {
            // The name must be lower-case to match; the returned value keeps any surrounding
            // spaces.
            var Params = GetStringParams();

            if (!Params.ContainsKey(name))
                return def;

            return Params[name];
        }

    }
}
