using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Brideno.Plugins
{
    public class KaskadAutoDetectHelper
    {
        static Regex MnemRegex = new Regex("[a-zA-Z0-9]{4}"); //4 символа в мнемонике

        /// <summary>
        /// Выбрать все параметры из папки
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public static List<KaskadAsmUniversalItemParam> GetParams(string folder)
        {
            var res = new List<KaskadAsmUniversalItemParam>();
            // Only top-level *.planshet files are read; templates without a Kaskad parameter are
            // skipped, and each kept one takes its template's name.
            foreach (var fname in System.IO.Directory.GetFiles(Path.Combine((new[] { folder })), "*.planshet"))
            {
                var plt = Planshet.FromFile(fname);
                var kap = plt.KaskadItemParam;
                if (kap != null)
                {
                    kap.Name = plt.Name;
                    res.Add(kap);
                }
            }

            return res;
        }

        /// <summary>
        /// Получить ID для узла обработки
        /// в качестве ID принимается код команды 
        /// и размер в ppol
        /// уникализируются только коды команды и ppol
        /// </summary>
        /// <param name="prms"></param>
        /// <returns></returns>
        public static List<KaskadAsmUniversalItemParam> GetIDs(List<KaskadAsmUniversalItemParam> prms)
        {
            Dictionary<string, KaskadAsmUniversalItemParam> dic = new Dictionary<string, KaskadAsmUniversalItemParam>();
            foreach (var prm in prms)
            {
                var ncmd = prm.IDCmd;
                var nsize = prm.IdSizeBytes / 2;

                // Key is command code plus size in 16-bit words, e.g. IDCmd 5 with 80 bytes gives
                // "5-40". The first parameter per key wins; code 0 or sizes over 132 bytes are
                // never kept.
                string key = $"{ncmd}-{nsize}";

                if (!dic.ContainsKey(key))
                    if ((ncmd != 0) && (prm.IdSizeBytes <= 132))
                        dic.Add(key, prm);
            }
            return dic.Values.ToList();
        }

        /// <summary>
        /// Needs data to hold at least idSize/2 words. Words are written little-endian, so the four
        /// characters at byte 36 are words 18 and 19; idSize below 40 returns null.
        /// </summary>
        public static string ReadMnem(ushort[] data, int idSize)
        {
            var ms = new MemoryStream();
            BinaryReader br = new BinaryReader(ms);
            BinaryWriter bw = new BinaryWriter(ms);

            //все значения кладем в поток
            for (int i = 0; i < idSize / 2; i++)
            {
                bw.Write(data[i]); // битые данные тоже в поток
            }

            int msiSize = 36; //по идее начало мнемоники

            if (ms.Length >= msiSize + 4) //в значении есть место для ожидаемой мнемоники
            {
                ms.Position = msiSize;
                var mnem = Encoding.ASCII.GetString(br.ReadBytes(4)).ToUpper();
                // Matches only four upper-cased Latin letters or digits; otherwise null.
                if (MnemRegex.IsMatch(mnem))
                    return mnem;
            }
            return null;
        }
    }
}
