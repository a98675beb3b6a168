using Brideno.Controls;
using Brideno.Controls.Registrators;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// Параметры чтения блока: адрес, скорость, время замера и число замеров.
    /// </summary>
    /// <remarks>
    /// Конструктор по умолчанию инициализирует имя модуля, смещение серийного номера ([SN_Shift])
    /// и задаёт одно измерение ([ZondCount] = 1).
    /// </remarks>
    public class ReceiveInfo
    {
        /// <summary>
        /// Имя модуля 
        /// </summary>
        private string m_Name;

        /// <summary>
        /// Адрес модуля.
        /// </summary>
        private uint m_Adress;

        /// <summary>
        /// Скорость обмена с модулем.
        /// </summary>
        private uint m_Speed;

        /// <summary>
        /// Время замера.
        /// </summary>
        private ushort m_Time;

        /// <summary>
        /// Число датчиков.
        /// </summary>
        private byte m_ZondCount;

        /// <summary>
        /// Смещение начала блока данных.
        /// </summary>
        private ushort m_DataOffset;

        /// <summary>
        /// Адрес идентификации модуля.
        /// </summary>
        private uint m_IDAdress;

        /// <summary>
        /// Смещение серийного номера.
        /// </summary>
        private int m_SN_Shift;

        /// <summary>
        /// Если [true] - байты серийного номера идут в обратном порядке.
        /// </summary>
        private bool m_SN_Swap;

        /// <summary>
        /// Если [true] — серийный номер передаётся в 7-битном формате.
        /// </summary>
        private bool m_SN7bit;

        /// <summary>
        /// Если [true] — прибор передаёт имя идентификации.
        /// </summary>
        private bool m_ID_Name;

        /// <summary>
        /// Размер сериализованного представления параметров в байтах.
        /// </summary>
        public const int FrameSize = 16;

        /// <summary>
        /// Возвращает краткое текстовое представление объекта — имя модуля.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Возвращает подробное описание параметров чтения: адрес, скорость, время и число датчиков.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ToDescString()
        {
            // The address is printed in hexadecimal upper case, for example 0x1A2B becomes "1A2B";
            // speed, time and sensor count are printed in decimal, in that order.
            return "Адрес: " + Convert.ToString(this.Adress, 16).ToUpper() + ", " + this.Speed.ToString() + ", " + this.Time.ToString() + ", " + ZondCount.ToString();
        }
        /// <summary>
        /// Возвращает строку из адреса для обращения, скорости и времени.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ToAuthString()
        {
            // The address here is ReadIDAdress in decimal, not Adress in hex, so it can differ
            // from the address shown by ToDescString.
            return ReadIDAdress.ToString() + ", " + Speed.ToString() + ", " + Time.ToString();
        }

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ReceiveInfo()
        {
            // SN_Shift and ZondCount start at 1 and every other field starts at zero or false, so
            // FromByteArray keeps these defaults for the fields it does not read.
            Name = "Модуль";
            SN_Shift = 1;
            ZondCount = 1;
        }

        /// <summary>
        /// Возвращает адрес, которым следует пользоваться для обращения к прибору.
        /// </summary>
        /// <remarks>
        /// По умолчанию — основной адрес [Adress], но если задан идентификационный
        /// адрес [IDAdress] и он отличается, возвращается [IDAdress].
        /// </remarks>
        [System.ComponentModel.BrowsableAttribute(false)]
        public uint ReadIDAdress
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // An IDAdress of zero means no identification address is set; an IDAdress equal to
                // Adress also falls through, so both cases return Adress.
                if (IDAdress != 0)
                    if (IDAdress != Adress)
                        return IDAdress;
                return Adress;
            }
        }

        /// <summary>
        /// Имя модуля для отображения в списке и конфигурации.
        /// </summary>
        [GDisplayName("Название модуля")]
        public string Name
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_Name;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Assigning an equal value returns early; no change notification is raised either
                // way, so the check only avoids a redundant store.
                if (m_Name == value)
                    return;
                m_Name = value;
            }
        }

        /// <summary>
        /// Адрес модуля.
        /// </summary>
        [TypeConverter(typeof(UInt32HexTypeConverter))]
        [GDisplayName("Адрес")]
        public uint Adress
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_Adress;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (m_Adress == value)
                    return;
                m_Adress = value;
            }
        }

        /// <summary>
        ///  Скорость обмена.
        /// </summary>
        [GDisplayName("Скорость ")]
        public uint Speed
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_Speed;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (m_Speed == value)
                    return;
                m_Speed = value;
            }
        }

        /// <summary>
        /// Время замера.
        /// </summary>
        [GDisplayName("Время")]
        public ushort Time
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_Time;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (m_Time == value)
                    return;
                m_Time = value;
            }
        }

        /// <summary>
        /// Число датчиков.
        /// </summary>
        [GDisplayName("Число датчиков")]
        public byte ZondCount
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_ZondCount;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (m_ZondCount == value)
                    return;
                m_ZondCount = value;
            }
        }

        /// <summary>
        /// Смещение начала блока данных.
        /// </summary>
        [GDisplayName("Смещение данных")]
        public ushort DataOffset
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_DataOffset;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (m_DataOffset == value)
                    return;
                m_DataOffset = value;
            }
        }

        /// <summary>
        /// Адрес идентификации модуля.
        /// </summary>
        [GDisplayName("Адрес идентификации")]
        [TypeConverter(typeof(UInt32HexTypeConverter))]
        public uint IDAdress
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_IDAdress;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (m_IDAdress == value)
                    return;
                m_IDAdress = value;
            }
        }

        /// <summary>
        /// Смещение серийного номера.
        /// </summary>
        [GDisplayName("Смещение серийного номера")]
        public int SN_Shift
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_SN_Shift;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (m_SN_Shift == value)
                    return;
                m_SN_Shift = value;
            }
        }

        /// <summary>
        /// Если [true] - байты серийного номера идут в обратном порядке.
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Обратный порядок байт в серийном номере")]
        public bool SN_Swap
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_SN_Swap;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (m_SN_Swap == value)
                    return;
                m_SN_Swap = value;
            }
        }

        /// <summary>
        /// Если [true] — серийный номер передаётся в 7-битном формате.
        /// </summary>
        [GDisplayName("Серийный номер в 7-битном формате")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool SN7bit
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_SN7bit;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (m_SN7bit == value)
                    return;
                m_SN7bit = value;
            }
        }

        /// <summary>
        /// Если [true] — прибор передаёт имя идентификации.
        /// </summary>
        [GDisplayName("Прибор передает имя идентификации")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool ID_Name
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_ID_Name;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (m_ID_Name == value)
                    return;
                m_ID_Name = value;
            }
        }

        /// <summary>
        /// Преобразует параметры в байтовый массив фиксированной длины [FrameSize].
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] ToByteArray()
        {
            // The layout is Adress (4 bytes), Speed (4), Time (2), ZondCount (1), DataOffset (2),
            // 13 bytes in all, little-endian as BinaryWriter writes them; bytes 13 to 15 stay
            // zero.
            byte[] res = new byte[FrameSize];
            // The writer wraps the fixed array, so the array keeps FrameSize bytes whatever is
            // written; writing past byte 15 would throw, not grow it.
            var wr = new System.IO.BinaryWriter(new System.IO.MemoryStream(res));
            // IDAdress, SN_Shift, SN_Swap, SN7bit, ID_Name and Name are not written, so a round
            // trip through bytes loses them.
            wr.Write(m_Adress);
            wr.Write(m_Speed);
            wr.Write(Time);
            wr.Write(m_ZondCount);
            wr.Write(m_DataOffset);
            return res;
        }

        /// <summary>
        /// Создаёт объект [ReceiveInfo] из байтового массива.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ReceiveInfo FromByteArray(byte[] buf)
        {
            // The fields are read in the same order and widths as ToByteArray writes them; a
            // buffer shorter than 13 bytes throws EndOfStreamException.
            var r = new System.IO.BinaryReader(new System.IO.MemoryStream(buf));
            // The other fields keep the constructor defaults, for example Name is "Модуль" and
            // SN_Shift is 1.
            return new ReceiveInfo
            {
                Adress = r.ReadUInt32(),
                Speed = r.ReadUInt32(),
                Time = r.ReadUInt16(),
                ZondCount = r.ReadByte(),
                DataOffset = r.ReadUInt16()
            };
        }
    }


    /// <summary>
    /// Коллекция объектов <see cref="ReceiveInfo"/>.
    /// </summary>
    [TypeConverter(typeof(ItemsListArrayConvertor))]
    public class ReceiveInfoCollection : List<ReceiveInfo>, IItemsCollection
    {
        /// <summary>
        /// Максимальное количество объектов в одном бинарном наборе.
        /// </summary>
        public const int MaxFrames = 4;
        /// <summary>
        /// Общий размер сериализованных данных: 
        /// 1 байт — количество объектов + [MaxFrames] * [ReceiveInfo.FrameSize].
        /// </summary>
        public const int TotalSizeBytes = 65; //1+[MaxFrames]*[ReceiveInfo.FrameSize]

        #region Overrides of Object

        /// <summary>
        /// Возвращает краткое текстовое представление коллекции с описанием каждого элемента.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Each element is written as "[description] " with a trailing space, and an empty
            // collection gives an empty string.
            string res = "";
            foreach (var info in this)
            {
                res += "[" + info.ToDescString() + "] ";
            }
            return res;
        }

        #endregion

        /// <summary>
        /// Создаёт коллекцию из байтового массива, сформированного <see cref="ToByteArray"/>.
        /// Если количество элементов больше [MaxFrames], возвращается пустая коллекция.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ReceiveInfoCollection FromByteArray(byte[] buf)
        {
            var res = new ReceiveInfoCollection();

            // The layout is one count byte, then count blocks of FrameSize bytes each; padding
            // after the last used block is never read.
            var r = new System.IO.BinaryReader(new System.IO.MemoryStream(buf));
            //Количество элементов
            int size = r.ReadByte();
            // A count above MaxFrames is taken as invalid, and the whole result is empty rather
            // than cut down to four.
            if (size > MaxFrames) return res;
            for (int i = 0; i < size; i++)
            {
                // Each element takes exactly FrameSize bytes. If the buffer runs out, ReadBytes
                // returns fewer bytes and the element's parse then throws.
                res.Add(ReceiveInfo.FromByteArray(r.ReadBytes(ReceiveInfo.FrameSize)));
            }
            return res;
        }

        /// <summary>
        /// Сериализует коллекцию в байтовый массив фиксированной длины
        /// ([TotalSizeBytes]). Первый байт — количество элементов, далее
        /// подряд идут сериализованные [ReceiveInfo].
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] ToByteArray()
        {
            // The result is always 65 bytes, 1 + 4 * 16. Unused element slots stay zero, so a
            // short list still fills the whole block.
            byte[] res = new byte[TotalSizeBytes];
            var wr = new System.IO.BinaryWriter(new System.IO.MemoryStream(res));
            // The count is cast to a byte, and more than MaxFrames elements overflow the 65-byte
            // array while writing, which throws NotSupportedException.
            wr.Write((byte)this.Count);
            foreach (var info in this)
            {
                // Element i starts at offset 1 + 16 * i, for example the third element starts at
                // 33.
                wr.Write(info.ToByteArray());
            }
            return res;
        }

        #region IItemsCollection

        /// <summary>
        /// Коллекция не поддерживает произвольные типы данных.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool DataTypeSupported(Type type)
        {
            //Коллекции не поддерживают произвольные типы
            return false;
        }

        /// <summary>
        /// Возвращает список элементов коллекции.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList GetList()
        {
            // The collection itself is returned, not a copy, so changes to the list change this
            // collection.
            return this;
        }

        /// <summary>
        /// Возвращает саму коллекцию.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IItemsCollection Clone()
        {
            // No copy is made, so the caller gets this same instance.
            return this;
        }

        /// <summary>
        /// Создаёт новый объект <see cref="ReceiveInfo"/> для добавления в коллекцию.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object NewItem()
        {
            return new ReceiveInfo();
        }

        /// <summary>
        /// Имя коллекции для отображения в интерфейсе.
        /// </summary>
        public string CollectionName => "Группа";

        /// <summary>
        /// Вызывается при изменении любого свойства; действий не выполняет.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SomePropertyChanged()
        {
        }

        /// <summary>
        /// Ищет элемент коллекции по имени.
        /// </summary>
        /// <returns>Найденный <see cref="ReceiveInfo"/> или <see langword="null"/>.</returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object GetItem(string name)
        {
            foreach (var info in this)
            {
                // The names are compared with ordinal string equality, and the first match in list
                // order wins.
                if (info.Name == name)
                    return info;
            }
            return null;
        }

        #endregion

    }

    /// <summary>
    /// Дополнительный конвертер свойств <see cref="DateTime"/>,
    /// показывающий данные в виде даты + время.
    /// </summary>
    public class DateTimeConverterSecs : DateTimeConverter
    {
        /// <summary>
        /// Преобразует значение <see cref="DateTime"/> в строку вида
        /// «дата, время» с секундами.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Only a DateTime converted to a string takes this path; every other conversion goes
            // to the base DateTimeConverter.
            if (destinationType == typeof(string) && value is DateTime)
            {
                var dt = (DateTime)value;
                // The short date and long time come from the current thread culture, not from the
                // culture argument.
                return dt.ToShortDateString() + ", " + dt.ToLongTimeString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
