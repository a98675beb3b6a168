using System;

namespace Brideno
{
    /// <summary>
    /// Атрибут для указания ресурсных строк с локализоваными именами для «true» и «false»
    /// </summary>
    public class BooleanConverterNamesAttribute : Attribute
    {
        private string yes_;
        private string no_;
        private string engYes_;
        private string engNo_;

        /// <summary>
        /// Возвращает локализованные имена для «true» и «false»
        /// </summary>
        /// <param name="val">Значение</param>
        /// <returns>Локализованное имя</returns>
        public string GetValue(bool val)
        {
            // Returns the stored text for the flag; it is not looked up as a resource here.
            if (val)
                return Yes;

            return No;
        }

        /// <summary>
        /// Ресурсная строка в которой содержится дескриптор для идентификации
        /// "true" константы на текущем языке
        /// </summary>
        public string Yes
        {
            get { return yes_; }
            set { yes_ = value; }
        }

        /// <summary>
        /// Ресурсная строка в которой содержится дескриптор для идентификации
        /// "false" константы на текущем языке
        /// </summary>
        public string No
        {
            get { return no_; }
            set { no_ = value; }
        }

        /// <summary>
        /// Ресурсная строка в которой содержится дескриптор для идентификации
        /// "true" константы на английском языке
        /// </summary>
        public string EngYes
        {
            get { return engYes_; }
            set { engYes_ = value; }
        }

        /// <summary>
        /// Ресурсная строка в которой содержится дескриптор для идентификации
        /// "false" константы на английском языке
        /// </summary>
        public string EngNo
        {
            get { return engNo_; }
            set { engNo_ = value; }
        }

        /// <summary>
        /// Создает объект из ресурсных строк
        /// </summary>
        /// <param name="yes">Ресурсная строка, содержащая дескриптор для «yes» константы</param>
        /// <param name="no">Ресурсная строка, содержащая дескриптор для  «no» константы</param>
        public BooleanConverterNamesAttribute(string yes, string no)
        {
            // This form fixes the English names to "yes" and "no", so a converter still accepts
            // those words whatever the localized names are.
            Yes = yes;
            No = no;

            EngYes = "yes";
            EngNo = "no";
        }

        /// <summary>
        /// Создает объект из ресурсных строк
        /// </summary>
        /// <param name="yes">Ресурсная строка, содержащая дескриптор для «yes» константы</param>
        /// <param name="no">Ресурсная строка, содержащая дескриптор для  «no» константы</param>
        /// <param name="engYes">Ресурсная строка, содержащая дескриптор для «yes» константы на английском языке</param>
        /// <param name="engNo">Ресурсная строка, содержащая дескриптор для  «no» константы на английском языке</param>
        public BooleanConverterNamesAttribute(string yes, string no, string engYes, string engNo)
        {
            // This form lets the English names be supplied too; null leaves only the localized
            // names matching in BooleanTypeConverter.
            Yes = yes;
            No = no;

            EngYes = engYes;
            EngNo = engNo;
        }
    }
}
