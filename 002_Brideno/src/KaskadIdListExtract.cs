/*
 * Builds a text report that groups tablet XML files by command id. Extract loads every file in
 * RegPaths.PlanshPath that matches the name pattern and takes its Kaskad item. It merges the
 * item's mnemonics and halved byte size into one container per IDCmd, then prints each group.
 * GetMnem tests four-character windows of a name against a regex.
 */
using Brideno.Plugins;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Brideno
{
    public abstract class KaskadIdListExtract
    {
        private static Regex MotorWaterRegex = new Regex(@"M[\s_]?#?У\d{4}[\s_]{0,3}\dM[\s_]?\d{4}");

        /// <summary>
        /// Per-id accumulator: Descriptors and DataSize keep distinct values in first-seen order,
        /// while Mnems gets every tablet name, duplicates included.
        /// </summary>
        private class DataContainer
        {
            public List<string> Mnems;
            public List<string> Descriptors;
            public List<int> DataSize;

            public DataContainer()
            {
                Mnems = new List<string>();
                Descriptors = new List<string>();
                DataSize = new List<int>();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Extract()
        {
            string[] files = Directory.GetFiles(Path.Combine($@"{RegPaths.PlanshPath}") , "ПЛ * *.xml");
            Dictionary<int, DataContainer> containers = new Dictionary<int, DataContainer>();
            for (int i = 0; i < files.Length; i++)
            {
                Planshet planshet = Planshet.FromFile(files[i]);
                KaskadAsmUniversalItemParam item = planshet.KaskadItemParam;
                GetMnem(item?.Name);
                // Files without a Kaskad item or with IDCmd 0 add nothing to the report.
                if (item == null) continue;
                if (item.IDCmd == 0) continue;
                item.Name = planshet.Name;
                int id = item.IDCmd;
                if (!containers.ContainsKey(id)) containers[id] = new DataContainer();
                DataContainer container = containers[id];
                foreach (string mnem in item.Mnems.ToList())
                {
                    if (!container.Descriptors.Contains(mnem))
                        container.Descriptors.Add(mnem);
                }
                container.Mnems.Add(item.Name);
                // Sizes are stored as IdSizeBytes / 2 with integer division, e.g. 10 bytes gives 5
                // and 7 gives 3.
                if (!container.DataSize.Contains(item.IdSizeBytes / 2))
                    container.DataSize.Add(item.IdSizeBytes / 2);

            }
            StringBuilder sb = new StringBuilder();
            // Each group prints as an IDCmd_ header, one line per distinct descriptor, a
            // tab-separated line of sizes, then a blank line.
            foreach (int id in containers.Keys)
            {
                if (id != 0)
                {
                    sb.AppendLine($"IDCmd_{id}");
                    foreach (string mnem in containers[id].Descriptors)
                    {
                        sb.AppendLine(mnem);
                    }

                    sb.AppendLine(string.Join("\t", containers[id].DataSize));
                }
                sb.AppendLine();
            }
           
            return sb.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetMnem(string arg)
        {
            if (arg == null)
                return null;
            int i = 0;
            string res = null;
            // Windows start at 0 through Length - 4, so a six-character name is tested at 0, 1 and
            // 2; names shorter than four characters return null.
            while (i < arg.Length - 3)
            {
                res = arg.Substring(i, 4);
                if (MotorWaterRegex.IsMatch(res))
                    return res;
                i++;
            }
            return null;
        }
    }
}
