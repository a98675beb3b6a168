/*
 * Keeps a growing list of T values in a temporary file rather than in memory, and gives them back
 * by index. AddData writes each value at the file's end and records its start offset in a DataItem
 * under the next free index. GetData passes the same shared stream back to that item so it can
 * seek and read. The serializer is chosen once in the constructor and used by every item.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;

namespace Brideno
{
    public class DataContainer<T>
    {
        /// <summary>
        /// One stored value: the offset where its bytes begin, the serializer that wrote them, and
        /// a weak link to the last object seen.
        /// </summary>
        class DataItem
        {
            SerializerKind Serializer;
            WeakReference LastAccessedObject;
            long Position;
            static BinaryFormatter Stuff;

            public long pos
            {
                get => Position;
                set
                {
                    Position = value;
                }
            }

            /// <summary>
            /// Seeks to the end first, so Position is the new value's start offset and earlier
            /// items' bytes are never overwritten.
            /// </summary>
            public DataItem(Stream stream, T item, SerializerKind serializer)
            {
                this.Serializer = serializer;
                stream.Seek(0, SeekOrigin.End);
                Position = stream.Position;
                try
                {
                    Serrialize(item, stream);
                }
                catch (Exception ex)
                {
                    string s = "Семериализация данных " + typeof(T).Name + ". " + ex.Message;
                    if (ex.InnerException != null)
                        s += ". " + ex.InnerException.Message;
                    throw new SerializationException(s, ex);
                }
                // The cache is set only after a successful write; a failure is rethrown as
                // SerializationException carrying the inner exception's message too.
                LastAccessedObject = new WeakReference(item);
            }

            public T GetItem(Stream stream)
            {
                // The cached object is returned while something else still holds it; once it has
                // been collected, the value is read from the file again.
                if (LastAccessedObject.IsAlive)
                {
                    object res = LastAccessedObject.Target;
                    if (res != null)
                        return (T)res;
                }
                stream.Seek(pos, SeekOrigin.Begin);
                T item;
                try
                {
                    item = Deserrialize(stream);
                }
                catch (Exception ex)
                {
                    string s = "Десериализация данных " + typeof(T).Name + ". " + ex.Message;
                    if (ex.InnerException != null)
                        s += ". " + ex.InnerException.Message;
                    throw new SerializationException(s, ex);
                }
                // Caches the freshly read object, so a repeat call skips the read while the object
                // is still alive.
                LastAccessedObject.Target = item;
                return item;
            }

            void Serrialize(T item, Stream stream)
            {
                if (Serializer == SerializerKind.BinaryFormatter)
                {
                    // A byte[] is stored as an Int32 length followed by the bytes, so a 3-byte
                    // array takes 7 bytes.
                    if (typeof(T) == typeof(byte[]))
                    {
                        byte[] b = item as byte[];
                        // The writer is left undisposed, because disposing it would also close the
                        // shared stream.
                        BinaryWriter writer = new BinaryWriter(stream);
                        writer.Write(b.Length);
                        writer.Write(b);
                    }
                    else
                        Stuff.Serialize(stream, item);
                }
                else
                    if (Serializer == SerializerKind.Manual)
                    ((IMSerrializable)item).Serrialize(stream);
            }

            /// <summary>
            /// The Manual kind rebuilds the value through T's constructor that takes the stream,
            /// reading from the current position.
            /// </summary>
            T Deserrialize(Stream stream)
            {
                if (Serializer == SerializerKind.BinaryFormatter)
                {
                    if (typeof(T) == typeof(byte[]))
                    {
                        BinaryReader reader = new BinaryReader(stream);
                        int length = reader.ReadInt32();
                        return (T)(object)reader.ReadBytes(length);
                    }
                    else
                        return (T)Stuff.Deserialize(stream);
                }
                else
                    if (Serializer == SerializerKind.Manual)
                    return (T)Activator.CreateInstance(typeof(T), stream);
                else
                    throw new Exception(Serializer.ToString() + " here is not implemented");
            }

            /// <summary>
            /// Each closed type T gets one formatter, shared by all of its items.
            /// </summary>
            static DataItem()
            {
                Stuff = new BinaryFormatter();
            }
        }

        Dictionary<int, DataItem> Items;
        int _Count;
        string FilePath;
        FileStream Stream;
        SerializerKind Serializer;
        public int DataCount => _Count;
        public int Count => DataCount;

        public DataContainer()
        {
            Items = new Dictionary<int, DataItem>();
            // create file
            FilePath = Path.GetTempFileName();
            Stream = new FileStream(FilePath, FileMode.Create);
            Type type = typeof(T);
            // Only a public instance constructor with exactly one Stream parameter matches.
            ConstructorInfo constr = type.GetConstructor(new Type[] { typeof(Stream) });
            bool isSerrializable = false;
            Type[] interfaces = type.GetInterfaces();
            for (int i = 0; i < interfaces.Length; i++)
                if (interfaces[i] == typeof(IMSerrializable))
                    isSerrializable = true;
            // Manual needs both the interface and the constructor; if either is missing, values go
            // through BinaryFormatter.
            if (isSerrializable && constr != null)
                Serializer = SerializerKind.Manual;
            else
                Serializer = SerializerKind.BinaryFormatter;
        }

        public void AddData(T data)
        {
            // The key is the count before adding, so indexes run from 0 to Count-1 in the order
            // values were added; GetData with any other index throws KeyNotFoundException.
            Items.Add(DataCount, new DataItem(Stream, data, Serializer));
            _Count++;
        }

        public T GetData(int index)
        {
            return Items[index].GetItem(Stream);
        }

        /// <summary>
        /// Closes the stream and deletes the temporary file, so it must be the last call;
        /// afterwards Stream is null.
        /// </summary>
        public void Close()
        {
            if (Stream != null)
                Stream.Close();
            Stream = null;
            if (FilePath != null)
                if (File.Exists(FilePath))
                    File.Delete(FilePath);
        }
    }
}
