/*
 * Settings for an automatic tester, kept in a config object derived from XmlSerrializedObject. It
 * holds two boolean flags and a collection of items. Each item has a data size, an assembly entry
 * and a receive-error flag. The DisplayName attributes give the properties their captions, and the
 * config class is given the PropertySorter type converter.
 */
using System.ComponentModel;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class Lannolix2AutoTesterItem
    {
        private int _DataSize;
        private PltAsmEntry _AsmEntry;
        private bool _Err;

        public Lannolix2AutoTesterItem() : base()
        {
            // Items start with a data size of 256, and the setter accepts any value without a
            // range check.
            _DataSize = 256;
        }

        /// <summary>
        /// Размер данных.
        /// </summary>
        public int DataSize
        {
            get
            {
                return _DataSize;
            }
            set
            {
                _DataSize = value;
            }
        }

        /// <summary>
        /// Запись о СО.
        /// </summary>
        public PltAsmEntry AsmEntry
        {
            get
            {
                return _AsmEntry;
            }

            set
            {
                _AsmEntry = value;
            }
        }

        /// <summary>
        /// Ошибка приема.
        /// </summary>
        [DisplayName("Ошибка приема")]
        public bool Err
        {
            get
            {
                return _Err;
            }

            set
            {
                _Err = value;
            }
        }

        /// <summary>
        /// Описание.
        /// </summary>
        public override string ToString()
        {
            // An item is described by the name of its entry's Planshet when AsmEntry is set;
            // otherwise it falls back to object.ToString, which gives the type name.
            if (AsmEntry is object)
                return AsmEntry.Planshet.Name;
            return base.ToString();
        }
    }

    [TypeConverter(typeof(PropertySorter))]
    public class Lannolix2AutoTesterConfig : XmlSerrializedObject
    {
        /// <summary>
        /// This field backs the MtError property, despite its name.
        /// </summary>
        private bool Status;
        private bool _TableMode;
        private Lannolix2AutoTesterItems _Items;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public Lannolix2AutoTesterConfig() : base()
        {
            // The constructor creates an empty collection so that a new config has non-null Items,
            // but the setter can still assign null.
            Items = new Lannolix2AutoTesterItems();
        }

        /// <summary>
        /// Returns a new config with default values, not a copy of this one.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return new Lannolix2AutoTesterConfig();
        }

        /// <summary>
        /// Ошибка приема.
        /// </summary>
        [DisplayName("Ошибка приема")]
        public bool MtError
        {
            get
            {
                return Status;
            }

            set
            {
                Status = value;
            }
        }

        /// <summary>
        /// Режим таблицы.
        /// </summary>
        [DisplayName("Режим таблицы")]
        public bool TableMode
        {
            get
            {
                return _TableMode;
            }

            set
            {
                _TableMode = value;
            }
        }

        /// <summary>
        /// Состав сборки.
        /// </summary>
        [DisplayName("Состав сборки")]
        public Lannolix2AutoTesterItems Items
        {
            get
            {
                return _Items;
            }

            set
            {
                _Items = value;
            }
        }
    }
}
