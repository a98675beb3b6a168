/*
 * Holds the settings of a custom data format: an enabled flag, a file extension that starts as
 * ".uff", a collection of entries describing a record, and a record mode. The display name and
 * type converter attributes control how these settings appear in a property editor. CurrentFile
 * and CurrentFileStream refer to the file being written.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace  Brideno.Registration
{
    [GDisplayName("Индивидуальный формат данных")]
    public class UserFormat : GlobalizedObject
    {
        public string CurrentFile;

        /// <summary>
        /// A FileStream cannot be written by XmlSerializer, so excluding it keeps the object
        /// serializable.
        /// </summary>
        [XmlIgnore]
        public FileStream CurrentFileStream;

        private bool enabled;

        private string extantion;

        private UserFormatEntryCollection entries;

        private UserDataRocordMode recMode;

        [GDisplayName("Включено")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool Enabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.enabled;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Assigns only when the value differs; an equal value is left untouched.
                if (this.enabled != value)
                {
                    this.enabled = value;
                }
            }
        }

        [GDisplayName("Расширение")]
        public string Extantion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.extantion;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (this.extantion != value)
                {
                    this.extantion = value;
                }
            }
        }

        [GDisplayName("Формат кадра")]
        public UserFormatEntryCollection Entries
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Starts as the empty collection made by the constructor, so it is non-null until
                // a setter stores null.
                return this.entries;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (this.entries != value)
                {
                    this.entries = value;
                }
            }
        }

        [GDisplayName("Режим записи")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public UserDataRocordMode RecMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.recMode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (this.recMode != value)
                {
                    this.recMode = value;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            if (this.Enabled)
            {
                // Both branches return the same localized label, built by Loc from the bracketed
                // text and key.
                return "(ФФД)".Loc("ОфициальныйФФД");
            }
            return "(ФФД)".Loc("ОфициальныйФФД");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserFormat()
        {
            // The extension keeps its leading dot.
            this.extantion = ".uff";
            this.entries = new UserFormatEntryCollection();
        }
    }
}
