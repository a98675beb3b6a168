/*
 * Reads and writes a binary frame file: a header listing named mnemonics, each Float or Int32 with
 * an element count, followed by frames of fixed size equal to the sum of mnemonic sizes. RBFHeader
 * lays the mnemonics out in order to get each byte offset and the frame size. RBF_RW.Load reads
 * the header, cuts the rest of the file into frames, and RBFFrame.ExtractData decodes each into a
 * name-to-value dictionary. Writing runs the other way: values stored with AddData are encoded by
 * MakeFrame in header order, with zero bytes for any mnemonic that has no value, and Write outputs
 * the header and then each frame. A frame is decoded and encoded only against the header passed
 * in, so the two must match.
 */
namespace Brideno
{
    using Brideno.Registration;
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Мнемоника RBF
    /// </summary>
    public class RBFMneminic
    {
        String _Name;
        /// <summary>
        /// One element is the default for the parameterless and two-argument constructors, so
        /// AddMnem without a size makes a scalar.
        /// </summary>
        int _DataSize = 1;
        /// <summary>
        /// Not stored in the file; RBFHeader.UpdateOffsets recomputes it from the mnemonics before
        /// it.
        /// </summary>
        int _Offset;
        RBFMnemonicType _Type;
        public RBFMneminic()
        {
        }
        public RBFMneminic(String name, RBFMnemonicType type)
        {
            _Name = name;
            _Type = type;
            _DataSize = 1;
        }

        public RBFMneminic(String name, RBFMnemonicType type, int dataSize)
        {
            _Name = name;
            _Type = type;
            _DataSize = dataSize;
        }
        /// <summary>
        /// Имя мнемоники
        /// </summary>
        public String Name
        {
            get
            {
                return _Name;
            }

            set
            {
                _Name = value;
            }
        }
        /// <summary>
        /// Количество данных, не обязательно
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
        /// Смещение данных
        /// </summary>
        public int Offset
        {
            get
            {
                return _Offset;
            }

            set
            {
                _Offset = value;
            }
        }
        /// <summary>
        /// Тип данных
        /// </summary>
        public RBFMnemonicType Type
        {
            get
            {
                return _Type;
            }

            set
            {
                _Type = value;
            }
        }
        /// <summary>
        /// Чтение
        /// </summary>
        public static RBFMneminic Deserrialize(Stream s)
        {
            // The reader is not disposed, so the shared stream stays open for the following
            // mnemonics and frames.
            BinaryReader br = new BinaryReader(s);
            RBFMneminic m = new RBFMneminic();

            // Field order must match Serrialize: a BinaryWriter length-prefixed string, an Int32
            // count, and one type byte; the byte is cast without validation.
            m.Name = br.ReadString();
            m.DataSize = br.ReadInt32();
            m.Type = (RBFMnemonicType)br.ReadByte();

            return m;
        }
        /// <summary>
        /// Запись мнемоники
        /// </summary>
        public void Serrialize(BinaryWriter bw)
        {
            bw.Write(Name);
            bw.Write(DataSize);
            bw.Write((byte)Type);
        }
        /// <summary>
        /// Размер данных в байтах
        /// </summary>
        public int DataSizeBytes
        {
            get
            {
                // Float and Int32 elements are both 4 bytes; DataSize 256 gives 1024 bytes.
                return 4 * DataSize;
            }
        }
    }
    /// <summary>
    /// Заголовок RBF файла
    /// </summary>
    public class RBFHeader
    {
        List<RBFMneminic> _Mnemonics = new List<RBFMneminic>();
        public RBFHeader()
        {
        }

        /// <summary>
        /// Запись данных
        /// </summary>
        public void Serrialize(Stream s)
        {
            // Offsets are refreshed even though only the count and each mnemonic's name, size and
            // type are written.
            UpdateOffsets();
            BinaryWriter bw = new BinaryWriter(s);
            bw.Write(Mnemonics.Count);
            foreach (var item in Mnemonics)
            {
                item.Serrialize(bw);
            }
        }
        /// <summary>
        /// Чтение
        /// </summary>
        public static RBFHeader Deserrialize(Stream s)
        {
            RBFHeader h = new RBFHeader();
            BinaryReader br = new BinaryReader(s);
            // The count is read from the file; zero or a negative value gives a header with no
            // mnemonics.
            int count1 = br.ReadInt32();

            for (int i = 0; i < count1; i++)
            {
                h.Mnemonics.Add(RBFMneminic.Deserrialize(s));
            }
            // Offsets are not in the file, so they are rebuilt from sizes in list order.
            h.UpdateOffsets();
            return h;
        }
        /// <summary>
        /// Обновление смещение для каждой мнемоники
        /// </summary>
        void UpdateOffsets()
        {
            // With A Float of size 1, B Float of size 256 and C Int32 of size 1, the offsets are
            // 0, 4 and 1028.
            int off = 0;
            foreach (var item in Mnemonics)
            {
                item.Offset = off;
                off += item.DataSizeBytes;
            }
        }
        /// <summary>
        /// Перечень мнемоник
        /// </summary>
        public List<RBFMneminic> Mnemonics
        {
            get
            {
                return _Mnemonics;
            }

            set
            {
                _Mnemonics = value;
            }
        }
        /// <summary>
        /// Размер данных в байтах
        /// </summary>
        public int DataSizeBytes
        {
            get
            {
                // Recomputed on every read, so mnemonics added later or a replaced list are
                // reflected.
                UpdateOffsets();
                //если нет мнемоник
                if (Mnemonics.Count == 0)
                {
                    return 0;
                }
                // The last offset plus the last size gives the frame length, 1028 + 4 = 1032 in
                // the example above.
                return Mnemonics[Mnemonics.Count - 1].Offset + Mnemonics[Mnemonics.Count - 1].DataSizeBytes;
            }
        }
        /// <summary>
        /// Добавить мнемонику
        /// </summary>
        public void AddMnem(String name, RBFMnemonicType type)
        {
            this.Mnemonics.Add(new RBFMneminic(name, type));
        }
        /// <summary>
        /// Добавить мнемонику
        /// </summary>
        public void AddMnem(String name, RBFMnemonicType type, int dataSize)
        {
            this.Mnemonics.Add(new RBFMneminic(name, type, dataSize));
        }
    }
    /// <summary>
    /// Кадр RBF файла
    /// </summary>
    public class RBFFrame
    {
        /// <summary>
        /// Holds a boxed float or int for size-1 mnemonics and float[] or int[] for larger ones;
        /// duplicate header names make Dictionary.Add throw in ExtractData.
        /// </summary>
        Dictionary<String, Object> Mnemonics = new Dictionary<string, object>();
        byte[] _Data;

        public byte[] Data
        {
            get
            {
                return _Data;
            }

            set
            {
                _Data = value;
            }
        }

        public void ExtractData(RBFHeader h)
        {
            // Cleared so values from an earlier decode do not survive.
            Mnemonics.Clear();
            // Values are read one after another in header order; the Offset values are not
            // consulted.
            BinaryReader br = new BinaryReader(new MemoryStream(Data));
            foreach (var m in h.Mnemonics)
            {
                // Size 1 is decoded as a scalar, larger sizes as an array, and a size of zero or
                // less reads nothing.
                if (m.DataSize == 1)
                {
                    switch (m.Type)
                    {
                        case RBFMnemonicType.Float:
                            float f = br.ReadSingle();
                            Mnemonics.Add(m.Name, f);
                            break;

                        case RBFMnemonicType.Int32:
                            int i1 = br.ReadInt32();
                            Mnemonics.Add(m.Name, i1);
                            break;
                    }
                }
                else
                    if (m.DataSize > 1)
                {
                    switch (m.Type)
                    {
                        case RBFMnemonicType.Float:
                            float[] f = new float[m.DataSize];
                            for (int i = 0; i < m.DataSize; i++)
                            {
                                f[i] = br.ReadSingle();
                            }
                            Mnemonics.Add(m.Name, f);
                            break;

                        case RBFMnemonicType.Int32:
                            int[] i1 = new int[m.DataSize];
                            for (int i = 0; i < m.DataSize; i++)
                            {
                                i1[i] = br.ReadInt32();
                            }
                            Mnemonics.Add(m.Name, i1);
                            break;
                    }
                }
            }
        }

        public float GetFloat(String name)
        {
            // Only a boxed float matches, so an Int32 mnemonic or an array throws here.
            if (Mnemonics.ContainsKey(name) == true && Mnemonics[name] is float)
            {
                return (float)Mnemonics[name];
            }
            throw new Exception("Мнемоника не найдена или имеет неверный формат: " + name);
        }

        public float[] GetFloatArray(String name)
        {
            if (Mnemonics.ContainsKey(name) == true && Mnemonics[name] is float[])
            {
                return (float[])Mnemonics[name];
            }
            throw new Exception("Мнемоника не найдена или имеет неверный формат: " + name);
        }

        /// <summary>
        /// Replaces any existing value; the type is checked only later, by WriteValue during
        /// MakeFrame.
        /// </summary>
        public void AddData(String name, Object data)
        {
            if (Mnemonics.ContainsKey(name) == true)
            {
                Mnemonics[name] = data;
            }
            else
            {
                Mnemonics.Add(name, data);
            }
        }

        void WriteValue(RBFMneminic m, BinaryWriter bw, Object data)
        {
            if (m.DataSize <= 0)
            {
                throw new Exception("Размер данных меньше или равен 0: " + m.Name);
            }

            if (m.DataSize == 1)
            {
                switch (m.Type)
                {
                    case RBFMnemonicType.Float:
                        // The value must be exactly a boxed float; a boxed double or int fails
                        // even though it could be converted.
                        if (data is float)
                        {
                            bw.Write((float)data);
                        }
                        else
                        {
                            throw new Exception("Неверный формат: " + m.Name);
                        }
                        break;

                    case RBFMnemonicType.Int32:
                        if (data is int)
                        {
                            bw.Write((int)data);
                        }
                        else
                        {
                            throw new Exception("Неверный формат: " + m.Name);
                        }
                        break;
                }
            }
            else
            {
                // Any array is accepted and each element goes through Convert, so an int[] can
                // fill a Float mnemonic; a.Length elements are written.
                if (data is Array)
                {
                    Array a = (Array)data;
                    switch (m.Type)
                    {
                        case RBFMnemonicType.Float:
                            for (int i = 0; i < a.Length; i++)
                            {
                                bw.Write(Convert.ToSingle(a.GetValue(i)));
                            }
                            break;

                        case RBFMnemonicType.Int32:
                            for (int i = 0; i < a.Length; i++)
                            {
                                bw.Write(Convert.ToInt32(a.GetValue(i)));
                            }
                            break;
                    }
                }
                else
                {
                    throw new Exception("Данные не являются массивом: " + m.Name);
                }
            }
        }

        public void MakeFrame(RBFHeader head)
        {
            // The buffer is exactly the frame length and cannot grow, so the stream cannot get
            // past the frame size.
            MemoryStream ms = new MemoryStream(new byte[head.DataSizeBytes]);
            BinaryWriter bw = new BinaryWriter(ms);
            foreach (var m in head.Mnemonics)
            {
                if (Mnemonics.ContainsKey(m.Name) == true)
                {
                    WriteValue(m, bw, Mnemonics[m.Name]);
                }
                else
                {
                    // A mnemonic with no value is written as zeros of its full size, so the
                    // mnemonics after it keep their offsets.
                    bw.Write(new byte[m.DataSizeBytes]);
                }
            }
            // ToArray returns the whole fixed buffer, including any zero bytes not written.
            Data = ms.ToArray();
        }
    }
    /// <summary>
    /// Чтение/запись RBF
    /// </summary>
    public class RBF_RW
    {
        #region Поля
        RBFHeader _Header = new RBFHeader();
        List<RBFFrame> _Frames = new List<RBFFrame>();
        #endregion //Поля

        #region Конструкторы
        public RBF_RW()
        {
        }

        /// <summary>
        /// Loads at once; file and format errors propagate from the constructor.
        /// </summary>
        public RBF_RW(string fileName)
        {
            this.Load(fileName);
        }
        #endregion //Конструкторы

        #region Свойства
        public RBFHeader Header
        {
            get
            {
                return _Header;
            }

            set
            {
                _Header = value;
            }
        }

        public List<RBFFrame> Frames
        {
            get
            {
                return _Frames;
            }

            set
            {
                _Frames = value;
            }
        }
        #endregion //Свойства

        #region Методы
        public void Load(String fileName)
        {
            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // Frames are cleared before the header is parsed, so a failed load leaves the list
                // empty.
                this.Frames.Clear();
                this.Header = RBFHeader.Deserrialize(fs);
                // The bytes after the header are cut into frames of DataSizeBytes; the count Read
                // returns is not checked, so a short last chunk leaves zeros at the end of that
                // frame.
                while (fs.Position < fs.Length)
                {
                    RBFFrame f = new RBFFrame();
                    f.Data = new byte[this.Header.DataSizeBytes];
                    fs.Read(f.Data, 0, this.Header.DataSizeBytes);
                    // Decoding right away fills the dictionary that MakeFrame uses, so a loaded
                    // file can be written back unchanged.
                    f.ExtractData(Header);
                    Frames.Add(f);
                }
            }
        }

        public void Write(String fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                this.Header.Serrialize(fs);
                foreach (var item in Frames)
                {
                    // Each frame is re-encoded from its dictionary, so bytes assigned directly to
                    // Data are replaced.
                    item.MakeFrame(Header);
                    fs.Write(item.Data, 0, item.Data.Length);
                }
            }
        }
        #endregion //Методы
    }
}
