using System;
using System.Collections.Generic;
using System.ComponentModel;
using Brideno.Planshets;

namespace Brideno.Registration
{
    /// <summary>
    /// Планшет на сборке
    /// </summary>
    public class PltAsmEntry : AsmEntry
    {
        //Индекс положения в сборке
        [GDisplayName("Индекс положения в сборке")]
        public int PositionIndex { get; set; }

        //Перечень параметров конфигурации
        [GDisplayName("Дополнительные параметры")]
        public string AdditionalParams { get; set; }

        //Список каналов данных
        [Description("Эти каналы будут добавлены в файл прибора после формиравания сборки, в случае, если данный модуль входит в сборку")]
        [GDisplayName("Каналы данных")]
        public ChanelInfoCollection Channels { get; set; }

        //Задание. При формировании из этого модуля на сборке, если данный флаг установлен, то следующий планшет будет установлен на новой дорожке. В противном случае следующий планшет на этой дорожке.
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("След. планшет на новой дорожке")]
        public bool SetOnNewTrack { get; set; }

        //Планшет модуля
        [GDisplayName("Планшет")]
        public Planshet Planshet { get; set; }

        //Адрес модуля
        [GDisplayName("Адрес прибора")]
        public int Adress { get; set; }

        //Библиотека
        [GDisplayName("Библиотека")]
        public string Lib { get; set; }

        /// <summary>
        /// Получить дополнительные строковые параметры прибора
        /// </summary>
        public Dictionary<string, string> GetStringParams()
        {
            // Always a new empty dictionary, so the lookups below fall back to their defaults.
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Получить дополнительные целочисленные параметры прибора
        /// </summary>
        public Dictionary<string, int> GetIntParams()
        {
            // Always a new empty dictionary; AdditionalParams is not read here.
            return new Dictionary<string, int>();
        }

        /// <summary>
        /// Получить параметр integer
        /// </summary>
        public int GetIntParam(string name, int def)
        {
            // Builds the dictionary again on every call; with the empty result above, this always
            // returns def.
            Dictionary<string, int> ip = GetIntParams();
            if (ip.ContainsKey(name))
                return ip[name];
            else
                return def;
        }

        /// <summary>
        /// Получить параметр string
        /// </summary>
        public string GetStringParam(string name, string def)
        {
            // Same pattern as GetIntParam: ContainsKey guards the indexer, which would throw on a
            // missing key, so def is returned instead.
            Dictionary<string, string> ip = GetStringParams();
            if (ip.ContainsKey(name))
                return ip[name];
            else
                return def;
        }

        //Имя сборки/прибора
        public override string GetName()
        {
            // A null Planshet or Planshet.Name would throw here; the catch logs it and returns a
            // fixed text, so ToString and the grid never fail on a half-filled entry.
            try
            {
                // A null Lib is formatted as an empty string, giving "name, lib=".
                return Planshet.Name.ToString() + string.Format(", lib={0}", Lib);
            }
            catch (Exception ex) { Log.Write(ex); return "Ошибка"; }
        }
    }
}
