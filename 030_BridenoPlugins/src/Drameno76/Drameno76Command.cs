/*
 * Holds one command's settings: name, function code, block address and a table of named integer
 * values. Sending first notifies OnSend subscribers. Then, for a value found in the table, it
 * packs code and address into one number and passes a formatted register command to Registrator.
 */
using System;
using System.Collections.Generic;

namespace Brideno.Plugins.Drameno76
{
    /// <summary>
    /// Carries the sent value string to OnSend handlers; it stays null when the parameterless Send
    /// is used.
    /// </summary>
    public class Drameno76CommandEventArgd : EventArgs
    {
        public string Value { get; set; }
    }

    public class Drameno76Command
    {
        int defaultValue;
        bool disableOnStartRegistring;
        string name;
        Dictionary<string, int> values;
        int code;
        int adress;

        /// <summary>
        /// Действие по умолчанию - по одному значению из Values
        /// </summary>
        public int DefaultValue
        {
            get
            {
                return defaultValue;
            }

            set
            {
                defaultValue = value;
            }
        }

        public bool DisableOnStartRegistring
        {
            get
            {
                return disableOnStartRegistring;
            }

            set
            {
                disableOnStartRegistring = value;
            }
        }
        /// <summary>
        /// Название команды
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }
        /// <summary>
        /// Список значений команды
        /// </summary>
        public Dictionary<string, int> Values
        {
            get
            {
                return values;
            }

            set
            {
                values = value;
            }
        }
        /// <summary>
        /// Код функции в блоке ПС76
        /// </summary>
        public int Code
        {
            get
            {
                return code;
            }

            set
            {
                code = value;
            }
        }
        /// <summary>
        /// Адрес блока ПС76
        /// </summary>
        public int Adress
        {
            get
            {
                return adress;
            }

            set
            {
                adress = value;
            }
        }


        public event EventHandler<Drameno76CommandEventArgd> OnSend;
        /// <summary>
        /// Only raises OnSend with a null Value; no register command is built.
        /// </summary>
        public void Send()
        {
            if (OnSend != null)
            {
                OnSend(this, new Drameno76CommandEventArgd());
            }
        }
        /// <summary>
        /// Subscribers are notified first, whether or not the value is known to Values.
        /// </summary>
        public void Send(string value)
        {
            if (OnSend != null)
            {
                OnSend(this, new Drameno76CommandEventArgd() { Value = value });
            }

            // When Values is null or lacks the key, only the event fires; a null value with Values
            // set throws ArgumentNullException from ContainsKey.
            if ((Values != null) && (this.Values.ContainsKey(value)))
            {
                // Shift binds tighter than OR, so Code fills the low bits and Adress sits eight
                // bits up: Code 5, Adress 3 gives 5 | 768 = 773; a Code above 255 overlaps the
                // address bits.
                int length = this.Code | this.Adress << 8;

                // With those numbers and a value mapped to 1, the command text is "02/wd~773/1".
                Registrator.SendRegComand(new RegCommand(string.Format("02/wd~{0}/{1}", length, this.Values[value])), this);
            }
        }
    }
}
