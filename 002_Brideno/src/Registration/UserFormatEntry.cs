/*
 * Describes one value in a custom record: the name of its data source, the kind of source, and the
 * format the value is written in. A new entry starts with the name "NewUserEntry", a Curve source
 * and Float format. Each setter assigns only when the new value differs from the current one.
 * ToString returns the source name, so lists and editors label each entry by it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace  Brideno.Registration
{
    public class UserFormatEntry : GlobalizedObject
    {
        private string sourseName;

        private ValueSourseType sourseType;

        private ValueFormat format;

        [GDisplayName("Имя источника")]
        public string SourseName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.sourseName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (this.sourseName != value)
                {
                    this.sourseName = value;
                }
            }
        }

        [TypeConverter(typeof(EnumTypeConverter))]
        [GDisplayName("Тип источника данных")]
        public ValueSourseType SourseType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.sourseType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (this.sourseType != value)
                {
                    this.sourseType = value;
                }
            }
        }

        [TypeConverter(typeof(EnumTypeConverter))]
        [GDisplayName("Формат записи")]
        public ValueFormat Format
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.format;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (this.format != value)
                {
                    this.format = value;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Returns null when SourseName has been set to null.
            return this.SourseName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserFormatEntry()
        {
            this.sourseName = "NewUserEntry";
            this.sourseType = ValueSourseType.Curve;
            this.format = ValueFormat.Float;
        }
    }
}
