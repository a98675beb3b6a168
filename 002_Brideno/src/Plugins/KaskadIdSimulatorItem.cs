/*
 * Holds one simulated tool's address, name, number and mnemonics, and saves it as XML in a folder
 * under the application path, with a file name built from Name.
 */
using System.Collections.Generic;
using System.IO;

namespace Brideno.Plugins
{
    public class KaskadIdSimulatorItem
    {
        public int ToolAdr { get; set; }

        public string Name { get; set; }

        public string Mnem { get; set; }

        public string Num { get; set; }

        public List<string> Mnems { get; set; }

        string SavePath => Path.Combine($"{RegPaths.App}", "KaskadIdSimulateSates");

        public string FileName => Path.Combine($@"{SavePath}", $"{Name}xml");

        public void Save()
        {
            // The folder is created on every save, so the target directory exists before SaveAsXml
            // runs.
            Directory.CreateDirectory(SavePath);
            this.SaveAsXml(FileName);
        }
    }
}
