/*
 * Converts a legacy INI-style device config into a PriborConfig. Single keys set the library
 * entry, cycle time, acoustic mode and start parameters. The DeviceType key, or older separate
 * keys when it is absent, chooses the driver names. Channels and commands come from the same file
 * through their own FromOldCfg readers. FillV3Data reads a second driver file for power values,
 * gains, thresholds, B-module parameters, commands and relays.
 */
namespace Brideno
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public static class PriborConfigExtentions
    {
        public static PriborConfig FromOldConfig(string fileName)
        {
            var workDir = Path.GetDirectoryName(fileName);
            INIData ini = new INIData(fileName);
            PriborConfig cfg = new PriborConfig();
            using (StreamReader sr = new StreamReader(fileName))
            {
                List<string> lines = new List<string>();
                while (true)
                {
                    var ln = sr.ReadLine();
                    if (ln == null)
                        break;
                    if (ln.Length > 0)
                    {
                        if (!ln.StartsWith("\\"))
                        {
                            if (!ln.StartsWith("/"))
                            {
                                lines.Add(ln);
                            }
                        }
                    }
                }
            }
            if (ini.GetValue("NameLib").Trim().Length > 0)
            {
                cfg.Libs = new string[1];
                // The entry has the form "DLL : name : type"; for example, NameLib a.dll and
                // TypeLib T give "DLL : a.dll : T".
                cfg.Libs[0] = "DLL : " + ini.GetValue("NameLib") + " : " + ini.GetValue("TypeLib");
            }
            if (ini.GetValue("Okno").Trim().Length > 0)
            {
                var okno = 100;
                // DeviceCicle changes only when Okno parses as an integer.
                if (int.TryParse(ini.GetValue("Okno").Trim(), out okno))
                {
                    cfg.DeviceCicle = okno;
                }
            }
            // Any non-empty Akustika value selects acoustic mode.
            if (ini.GetValue("Akustika").Trim().Length > 0)
            {
                cfg.V3Mode = VulkanMode.Acoustic;
            }

            // Keys Prm0 to Prm127 in [Param] are appended as "PrmN = value;". For example, Prm0=1
            // and Prm5=7 append "Prm0 = 1;Prm5 = 7;".
            for (int i = 0; i < 128; i++)
            {
                var v = ini.GetValue("[Param]", "Prm" + i).Trim();
                if (v.Length > 0)
                {
                    cfg.GektorStartParam += "Prm" + i + " = " + v + ";";
                }
            }
            if (ini.GetValue("DeviceType").Length > 0)
            {
                var devType = ini.GetValue("DeviceType");
                // Only "Gektor" and "Vulkan" are handled; any other DeviceType sets neither
                // driver.
                if (devType == "Gektor")
                {
                    cfg.GektorDriver = ini.GetValue("DriverName");
                }
                else if (devType == "Vulkan")
                {
                    // The driver file name is taken relative to the folder of the config file.
                    FillV3Data(cfg, workDir + "\\" + ini.GetValue("DriverName"));
                  
                }
            }
            else
            {
                cfg.GektorDriver = ini.GetValue("Gektor");
                var v3 = ini.GetValue("V3");
                // In the older layout, the V3 driver is read only if the named file exists next to
                // the config.
                if (v3 != "" && File.Exists(workDir + "\\" + v3))
                {
                    FillV3Data(cfg, workDir + "\\" + v3);
                }
                cfg.Spectr3Driver = ini.GetValue("Spectr");
                cfg.Spectr6Driver = ini.GetValue("Spectr6");
            }
            cfg.Chanels = ChanelInfoCollection.FromOldCfg(fileName);
            cfg.GektorCommands = PriborCommandCollecton.FromOldCfg(fileName);
            return cfg;
        }
        public static void FillV3Data(this PriborConfig cfg, string v3drv)
        {
            INIData iniv3 = new INIData(v3drv);
            cfg.V3DriverB = iniv3.GetValue("[File]", "ModulB");
            // Both J and U must parse, or an exception is thrown. J may already be stored in
            // _VulkanI when U fails.
            if (!(int.TryParse(iniv3.GetValue("[Param]", "J"), out cfg._VulkanI)
                && int.TryParse(iniv3.GetValue("[Param]", "U"), out cfg._VulkanU)))
            {
                throw new Exception("Невозможно считать параметры питания");
            }
            cfg.Gains = iniv3.GetGains();
            cfg.Porogs = iniv3.GetPorogs();

            var modB = iniv3.GetGroup("[ParamB]");
            if (modB != null)
            {
                foreach (var r in modB.Records)
                {
                    // Every non-remark record whose name starts with "prm" in any case is read as
                    // hex, with "$" accepted as a prefix, for example "$1F" gives 31. Each such
                    // record overwrites V3StartParam, so the last one wins, cut to a short.
                    if (!r.Remark && r.Name.ToLower().StartsWith("prm"))
                    {
                        string str = r.Value.Replace("$", "0x");
                        var paramB = Convert.ToInt32(str, 16);
                        cfg.V3StartParam = (short)paramB;
                    }
                }
            }
            cfg.VulcanCommands = PriborCommandCollecton.FromOldCfg(v3drv);
            cfg.Rele = iniv3.GetRele();
        }
    }
}
