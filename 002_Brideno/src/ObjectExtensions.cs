/*
 * Helpers built on XmlSerializer, System.Text.Json and SHA256. They compare two objects by their
 * serialized XML bytes, deep-clone through an XML round trip, save and load XML or JSON files, and
 * hash a file or a byte array into a hex string. Both hash methods share one SHA256 instance held
 * in a static field and created on first use. The Try loaders fall back to a new instance or to
 * default(T) when the file is missing or loading throws.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using System.Linq;

namespace Brideno
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Created lazily by whichever ComputeHash overload runs first, then reused by every later
        /// call.
        /// </summary>
        private static SHA256 s256 = null;

        public static bool XmlObjectsEquals(object o1, object o2)
        {
            try
            {

                // Two nulls are equal, and a null o1 with a non-null o2 is not. A null o2 with a
                // non-null o1 makes GetType throw, and the catch returns false.
                if (o1 == null) return (o2 == null);
                if (o1.GetType() != o2.GetType()) return false;
                // One serializer for the shared runtime type writes both objects. Equality then
                // means byte-identical XML output.
                var xs = new XmlSerializer(o1.GetType());
                var s1 = new MemoryStream();
                var s2 = new MemoryStream();
                xs.Serialize(s1, o1);
                xs.Serialize(s2, o2);

                var b1 = s1.ToArray();
                var b2 = s2.ToArray();

                if (b1.Length != b2.Length) return false;

                for (int i = 0; i < b1.Length; i++)
                {
                    if (b1[i] != b2[i]) return false;
                }
                return true;
            }
            catch
            {
                // Any failure, such as a type XmlSerializer cannot handle, counts as not equal.
                return false;
            }
        }

        public static string ComputeHash(string fileName)
        {
            FileStream fs = null;
            try
            {
                if (s256 == null) s256 = new SHA256Managed();
                // FileShare.Read lets other readers keep the file open during hashing. The finally
                // block disposes the stream even when opening or hashing throws.
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                var buf = s256.ComputeHash(fs);

                var s = new StringBuilder();

                for (int i = 0; i < buf.Length; i++)
                {
                    // Each byte becomes four uppercase hex digits, so 0x1F gives "001F" and the 32
                    // hash bytes give 128 characters.
                    s.Append(buf[i].ToString("X4"));
                }

                return s.ToString();
            }
            finally
            {
                fs?.Dispose();
            }

        }

        public static string ComputeHash(byte[] data)
        {
            
                if (s256 == null) s256 = new SHA256Managed();
                
                // Uses the same shared instance and the same four-digits-per-byte formatting as
                // the file overload.
                var buf = s256.ComputeHash(data);

                var s = new StringBuilder();

                for (int i = 0; i < buf.Length; i++)
                {
                    s.Append(buf[i].ToString("X4"));
                }

                return s.ToString();
           
        }

        public static void SaveAsJson(this object o, string fileName)
        {
            File.WriteAllText(fileName, System.Text.Json.JsonSerializer.Serialize(o));
        }
        public static T LoadFromJson<T>(string fileName)
        {
            return System.Text.Json.JsonSerializer.Deserialize<T>(File.ReadAllText(fileName));
        }

        /// <summary>
        /// A read or parse exception is swallowed. Falling through gives a new T from its
        /// parameterless constructor when createNewIfFail is set, otherwise default(T).
        /// </summary>
        public static T TryLoadFromJson<T>(this string fileName, bool createNewIfFail = false)
        {
            if (File.Exists(fileName))
            {
                try
                {
                    return LoadFromJson<T>(fileName);
                }
                catch { }
            }

            if (createNewIfFail)
                return (T)Activator.CreateInstance(typeof(T));
            else
                return default(T);
        }

        public static object CloneXml(this object o)
        {
            var ser = new XmlSerializer(o.GetType());
            var stream = new MemoryStream();
            ser.Serialize(stream, o);
            // Rewinding makes Deserialize read from the start of what was just written, producing
            // a separate object graph of the same runtime type.
            stream.Position = 0;
            return ser.Deserialize(stream);
        }

        public static T CloneXml<T>(this object o)
        {
            // A clone that is not a T throws InvalidCastException.
            return (T)o.CloneXml();
        }

        public static void SaveAsXml(this object o, Stream s)
        {
            var ser = new XmlSerializer(o.GetType());

            ser.Serialize(s, o);
        }

        public static void SaveAsXml(this object o, string fileName)
        {
            // Serializing into memory first means a serialization error throws before the file is
            // touched.
            var s = new MemoryStream();
            o.SaveAsXml(s);
            File.WriteAllBytes(fileName, s.ToArray());
        }
        public static T LoadFromXml<T>(Stream s)
        {

            var ser = new XmlSerializer(typeof(T));

            var o = ser.Deserialize(s);
            // A null or non-T result falls through to the generic exception.
            if (o != null && o is T) return (T)o;

            throw new Exception($"load error");
        }

        /// <summary>
        /// Reads an XML-serialized object from the file this names.
        /// </summary>
        public static T FromFile<T>(this string fileName) => XmlSerrializedObject.FromFile<T>(fileName);

        public static T LoadFromXml<T>(string fileName)
        {

            // The whole file is read into memory, so the file is closed before deserialization
            // starts.
            return LoadFromXml<T>(new MemoryStream(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Follows the same fallback rules as TryLoadFromJson, but reads XML.
        /// </summary>
        public static T TryLoadFromXml<T>(this string fileName, bool createNewIfFail = false)
        {
            if (File.Exists(fileName))
            {
                try
                {
                    return LoadFromXml<T>(fileName);
                }
                catch { }
            }

            if (createNewIfFail)
                return (T)Activator.CreateInstance(typeof(T));
            else
                return default(T);
        }
    }
}
