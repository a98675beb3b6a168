using System.IO;
using System.Xml.Serialization;

namespace Brideno.Registration
{
    /// <summary>
    /// XML file serialization of settings objects (Reg3Config saves, loads and clones itself through it).
    /// </summary>
    public static class SerializationHelper
    {
        public static void Serialize<T>(string fileName, T obj)
        {
            using (var s = File.Create(fileName))
                new XmlSerializer(typeof(T)).Serialize(s, obj);
        }

        public static T Deserialize<T>(string fileName)
        {
            using (var s = File.OpenRead(fileName))
                return (T)new XmlSerializer(typeof(T)).Deserialize(s);
        }

        public static T DeepClone<T>(T obj)
        {
            var ser = new XmlSerializer(typeof(T));
            using (var ms = new MemoryStream())
            {
                ser.Serialize(ms, obj);
                ms.Position = 0;
                return (T)ser.Deserialize(ms);
            }
        }
    }
}
