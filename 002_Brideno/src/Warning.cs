/*
 * Warning describes a named event whose Condition expression is evaluated against current channel
 * values, together with an on/off switch, a message, a sound file and a flag limiting it to
 * registration time. Its properties are laid out in the property grid in a fixed order.
 * WarningCollection is a plain list of warnings that supplies items and a display name to the
 * grid's collection editor.
 */
using Brideno.Parser;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brideno
{
    [TypeConverter(typeof(PropertySorter))]
    public class Warning : GlobalizedObject
    {
        string error = "";
        /// <summary>
        /// Holds the message of the last failed evaluation; XmlIgnore keeps it out of saved files.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string Error
        {
            get { return error; }
            set { error = value; }
        }

        string name = "Событие";
        [GDisplayName("Event Name", "Имя события")]
        [PropertyOrder(10)]        
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
            }
        }

        bool active = true;
        [GDisplayName("Включено")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(20)]
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        string cond = "";
        [GDisplayName("Условие")]        
        [PropertyOrder(30)]
        public string Condition
        {
            get { return cond; }
            set
            {
                cond = value;
            }
        }

        string message = "";        
        [PropertyOrder(40)]
        [GDisplayName("Сообщение")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Backs OnlyWhenRegistring, so a new event defaults to firing only during registration.
        /// </summary>
        bool init = true;        
        [GDisplayName("Только во время регистрации")]
        [PropertyOrder(50)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool OnlyWhenRegistring
        {
            get { return init; }
            set { init = value; }
        }

        string playSound = "";
        [FileSearсh(Path = @"Sounds\", Ext = ".wav", ShowExt = true)]        
        [GDisplayName("Звуковой сигнал")]
        [PropertyOrder(60)]
        public string PlaySound
        {
            get { return playSound; }
            set
            {
                playSound = value;
            }
        }

        /// <summary>
        /// One parser instance is shared by every Warning.
        /// </summary>
        static ExpressionParser exp1 = new ExpressionParser();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsOccur(Dictionary<string, double> data)
        {
            double result = 0.0;
            error = "";
            try
            {
                result = exp1.Parse(Condition, data);
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return result == 1.0;
        }

        public override string ToString()
        {
            return Name;
        }
    }
    [TypeConverter(typeof(ItemsListArrayConvertor))]
    public class WarningCollection : List<Warning>, IItemsCollection
    {
        #region IItemsCollection Members
        
        public bool DataTypeSupported(System.Type type)
        {
            // Accepts exactly the Warning type; a subclass fails the equality test.
            return (type == typeof(Warning));
        }

        public System.Collections.IList GetList()
        {
            return this;
        }

        public IItemsCollection Clone()
        {
            return this;
        }

        /// <summary>
        /// Adds a warning with its defaults: active, registration-only, the default name and empty
        /// condition and message.
        /// </summary>
        public object NewItem()
        {
            return new Warning();
        }

        /// <summary>
        /// Display name passed through Loc, with the English text as the alternative.
        /// </summary>
        public string CollectionName => "События".Loc("Events");

        public void SomePropertyChanged()
        {
        }

        public object GetItem(string name)
        {
            return null;
        }
        #endregion
    }
}
