/*
 * Stores one named value as its full type name plus JSON text, and writes or reads those three
 * strings in a fixed order through a binary stream. GetObject turns the pair back into an object.
 */
using System;
using System.Linq;

namespace Brideno
{
    public class JsonSettingsItem
    {
        public JsonSettingsItem()
        {

        }

        public JsonSettingsItem(string key, object val)
        {
            Key = key;
            // val must be non-null because its runtime type is recorded. The name has no assembly
            // part, which is why GetObject also searches the loaded assemblies.
            TypeName = val.GetType().FullName;
            JsonData = System.Text.Json.JsonSerializer.Serialize(val);
        }
        public string Key { get; set; }
        public string JsonData { get; set; }

        public string TypeName { get; set; }

        /// <summary>
        /// TypeName is resolved by Type.GetType, else in the loaded assemblies; on any failure it
        /// logs and returns null.
        /// </summary>
        public object GetObject()
        {
            try
            {                
                // If no type is found, Deserialize receives a null type and throws, and the catch
                // turns that into a null result.
                var type = Type.GetType(TypeName) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(TypeName)).FirstOrDefault(t => t != null);
                return System.Text.Json.JsonSerializer.Deserialize(JsonData, type);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "GetObject JsonSerializer.Deserialize(JsonData, type);");
            }
            return null;
        }

        public void Write(System.IO.Stream stream)
        {
            var bw = new System.IO.BinaryWriter(stream);
            // Strings are written length-prefixed in the order Key, TypeName, JsonData, matching
            // Read; none of them may be null.
            bw.Write(Key);
            bw.Write(TypeName);
            bw.Write(JsonData);
        }

        public static JsonSettingsItem Read(System.IO.Stream stream)
        {
            var r = new System.IO.BinaryReader(stream);
            return new JsonSettingsItem
            {
                Key = r.ReadString(),
                TypeName = r.ReadString(),
                JsonData = r.ReadString()
            };
        }
    }
}
