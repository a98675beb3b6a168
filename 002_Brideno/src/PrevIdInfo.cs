using System;
using MongoDB.Bson.Serialization.Attributes;
using System.Text.Json;
using System.IO;
using System.Collections.Generic;

namespace Brideno
{
    [Serializable]
    public class PrevIdInfo
    {

        Dictionary<string, string> er;

        public PrevIdInfo()
        {
            er = new Dictionary<string, string>();
        }

        /// <summary>
        /// The first value stored for a key wins. Later calls return it whatever curValue is, so
        /// one reading stays fixed across runs.
        /// </summary>
        public static string TryGetPrevID( string key, string curValue, string path)
        {
            
            string fp=null;
            PrevIdInfo pidI;
            path = Path.Combine(path, "CyleNor.Service.Daemon");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            DirectoryInfo di = new DirectoryInfo(path);
            // Marks the folder hidden on every call, including when it already existed.
            if ((di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
            {
                di.Attributes |= FileAttributes.Hidden;
            };
            fp = Path.Combine(path, "prev_info");

            pidI = FromFile(fp);
            // A missing or unreadable file starts an empty set, which the save below then
            // overwrites.
            if (pidI == null)
                pidI = new PrevIdInfo();

            if ((pidI.Data.ContainsKey(key)))
                return pidI.Data[key];

            pidI.Data.Add(key, curValue);
            // Save ignores write failures, so the current value is still returned when nothing is
            // stored.
            pidI.Save(fp);
            return curValue;
        }



        public void Save(string fileName)
        {
            try
            {
                File.WriteAllText(fileName, JsonSerializer.Serialize(Data));
            }
            catch { }
            // не удалось - никак не обрабатываем

        }
        /// <summary>
        /// Returns null for a missing file, bad JSON or a JSON null; callers must handle that.
        /// </summary>
        public static PrevIdInfo FromFile(string fileName)
        {
            PrevIdInfo pidI = null;
            try
            {
                if (File.Exists(fileName))
                {
                    var data = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(fileName));
                    if (data != null)
                        pidI = new PrevIdInfo { Data = data };
                }
            }
            catch { }
            return pidI;
        }
        public Dictionary<string, string> Data { get => er; set => er = value; }
    }
}
