/*
 * Keeps items of T in a temporary file: each added item is serialized to the end of one shared
 * stream and indexed by insertion order. Each DataItem remembers its file offset and holds the
 * object only through a weak reference, so a read returns the live object if it still exists and
 * otherwise deserializes it from disk. Reads and writes move the same stream position, and after
 * Close the file and its data are gone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;


namespace Brideno
{
    public class DataContainer<T>
    {
        /// <summary>
        /// Путь к файлу базы данных
        /// </summary>
        private string m_fileName;
        private FileStream m_fileStream;

        /// <summary>
        /// Индекы данных в базе данных
        /// </summary>
        private Dictionary<int, DataItem> m_dictionary;

        /// <summary>
        /// Количество датафреймов в файле
        /// </summary>
        private int m_Count;

        private Delegate.DisposableDelegate m_use;

        /// <summary>
        /// One stored item: its offset in the file plus a weak handle to the deserialized object.
        /// </summary>
        private class DataItem
        {
            private static BinaryFormatter m_formatter = new BinaryFormatter();
            public long start { get; set; }
            private System.WeakReference reference;
            Delegate.DisposableDelegate m_use;
            public DataItem(Stream stream, T t, Delegate.DisposableDelegate del)
            {
                m_use = del;
                reference = new WeakReference(null);
                // Writing before setting the target means the new object is served from memory
                // until the garbage collector reclaims it.
                Write(t, stream);
                reference.Target = t;
            }
            public T GetData(Stream stream)
            {
                object target = reference.Target;
                if (target == null)
                {
                    target = Read(stream);
                    reference.Target = target;
                }
                // The delegate, if present, runs on every retrieval, whether the data came from
                // memory or from disk.
                if (m_use != null)
                    m_use();
                return (T)target;
            }
            private void Write(T data, Stream stream)
            {
                // A read may have left the position mid-file, so without this seek a new write
                // could overwrite earlier items.
                stream.Seek(0, SeekOrigin.End);
                start = stream.Position;
                m_formatter.Serialize(stream, data);
            }
            private T Read(Stream stream)
            {
                stream.Position = start;
                return (T)m_formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Количество данных в базе
        /// </summary>
        public int DataCount
        {
            get
            {
                return m_dictionary.Count;
            }
        }

        public int Count
        {
            get
            {
                return m_Count;
            }
        }

        /// <summary>
        /// Конструктор для данных
        /// </summary>
        public DataContainer()
        {
            m_dictionary = new Dictionary<int, DataItem>();
            m_fileName = Path.GetTempFileName();
            // DeleteOnClose removes the temp file when the stream closes, and FileShare.None keeps
            // other handles from opening it.
            m_fileStream = new FileStream(m_fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
        }

        /// <summary>
        /// Добавляет данные в конец БД
        /// </summary>
        /// <param name="data">Данные для вставки в БД</param>
        public void AddData(T data)
        {
            // The key equals the current count, so keys run 0, 1, 2… and the third item added gets
            // index 2.
            m_dictionary.Add(m_dictionary.Count, new DataItem(m_fileStream, data, m_use));
        }

        /// <summary>
        /// Извлекает из БД данные по индексу
        /// </summary>
        /// <param name="index">Индекс запрашиваемых данных</param>
        /// <returns>Запрошенные данные</returns>
        public T GetData(int index)
        {
            // An index that was never added throws KeyNotFoundException from the dictionary.
            return m_dictionary[index].GetData(m_fileStream);
        }

        public void Close()
        {
            m_fileStream.Close();
        }
    }
}
