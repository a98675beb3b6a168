using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{


    /// <summary>
    /// Фильтр для отображения полей элемента коллекции
    /// </summary>
    public class Lannolix2AutoTesterItem
    {
        private int dataSize = 0;
        public int DataSize
        {
            get { return dataSize; }
            set { dataSize = value; }
        }

        private PltAsmEntry asmEntry = null;
        public PltAsmEntry AsmEntry
        {
            get { return asmEntry; }
            set { asmEntry = value; }
        }

        private bool err_mt = true;
        [DisplayName("Ошибка приема")]
        public bool Err { get { return this.err_mt; } set { this.err_mt = value; } }

        // Методы
        public override string ToString()
        {
            // Throws when no assembly entry has been assigned, which is the default for a new
            // item.
            return asmEntry.Name;
        }
    }

    /// <summary>
    /// Конфигурация тестера потоковых стендов Lannolix 2
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class Lannolix2AutoTesterConfig : XmlSerrializedObject
    {
        /// <summary>
        /// Receive-error checking is on by default, the same default as for each item.
        /// </summary>
        private bool err_mt = true;
        [DisplayName("Ошибка приема")]
        public bool MtError { get { return this.err_mt; } set { this.err_mt = value; } }

        private bool mode = true;
        [DisplayName("Режим таблицы")]
        public bool TableMode { get { return this.mode; } set { this.mode = value; } }

        /// <summary>
        /// Null until assigned, so code reading Items must handle an absent collection.
        /// </summary>
        private Lannolix2AutoTesterItems items = null;
        [DisplayName("Состав сборки")]
        public Lannolix2AutoTesterItems Items { get { return this.items; } set { this.items = value; } }

        ///
        /// интерфейс XMLSerrializedObject
        ///
        public override string FileFilter { get { return null; } }
        public override string DefaultDir { get { return null; } }
        /// <summary>
        /// Returns null, so no new configuration of this kind is produced through this call.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return null;
        }
        public override string EditorCaption { get { return "Конфигурация стенда"; } }

    }
}
