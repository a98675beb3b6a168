/*
 * Builds a PriborConfig from an older INI-style configuration file. FromOldConfig reads the
 * top-level keys for the library path, cycle, emulation mode, start parameters and driver names.
 * When a V3 driver file is named, it calls FillV3Data, which parses that second INI file. Channels
 * and Gektor commands are then loaded from the original file by their own collection parsers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;


namespace Brideno
{
    public static class PriborConfigExtentions
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PriborConfig FromOldConfig(string fileName)
        {
            string path = Path.GetDirectoryName(fileName);
            INIData data = new INIData(fileName);
            PriborConfig r = new PriborConfig();
            using (var sr = new StreamReader(fileName))
            {
                List<String> s = new List<string>();
			    String line;		
			    while((line = sr.ReadLine()) != null)
			    {
			       if(line.Length>0)
			       if(!line.StartsWith("\\") && !line.StartsWith("[]"))
			       {
			          s.Add(line);
			       }
			    }
            }

            if (data.GetValue("gektor_dll_path").Trim().Length > 0)
            {
                // Builds one relative library path of the form "Gektor\<path>\<name>". It is set
                // only when the path key is not blank.
                r.Libs = new string[] { "Gektor\\" + data.GetValue("gektor_dll_path") + "\\" + data.GetValue("gektor_dll_name") };
            }

            if (data.GetValue("gektor_cicle").Trim().Length > 0)
            {
                int cicle;
                // A non-numeric cycle value leaves DeviceCicle unchanged rather than failing.
                if (int.TryParse(data.GetValue("gektor_cicle").Trim(), out cicle))
                {
                    r.DeviceCicle = cicle;
                }
            }

            // Any non-blank value, including "0", switches to emulation mode.
            if (data.GetValue("v3_emul").Trim().Length > 0)
            {
                r.V3Mode = VulkanMode.v3Emu;
            }

            // Scans keys gektor_param0 to gektor_param127 in section SPECTR_V3. Each non-blank key
            // appends "name value ", so gektor_param3=5 adds "gektor_param3 5 ".
            for (int i = 0; i < 128; i++)
            {
                string pValue = data.GetValue("SPECTR_V3", "gektor_param" + i.ToString()).Trim();
                if (pValue.Length > 0)
                {
                    r.GektorStartParam += "gektor_param" + i.ToString() + " " + pValue + " ";
                }
            }

            string v6Driver = data.GetValue("V6Driver");
            // A non-empty V6Driver selects the newer key layout. Values other than the two handled
            // ones leave every driver field unset.
            if (v6Driver.Length > 0)
            {
                if (v6Driver == "gektor_driver")
                {
                    r.GektorDriver = data.GetValue("V3Driver");
                }
                else if (v6Driver == "v6_")
                {
                    r.FillV3Data(path + "\\" + data.GetValue("V3Driver"));
                }
            }
            else
            {
                r.GektorDriver = data.GetValue("gektor_driver");
                var driver = data.GetValue("V3_driver");
                // The driver file is resolved relative to the main config's directory and is read
                // only when it exists there.
                if (driver != "" && File.Exists(path + "\\" + driver))
                {
                    r.FillV3Data(path + "\\" + driver);
                }
                r.Spectr3Driver = data.GetValue("spectr3_driver");
                r.Spectr6Driver = data.GetValue("spectr6_driver");
            }

            r.Chanels = ChanelInfoCollection.FromOldCfg(fileName);
            r.GektorCommands = PriborCommandCollecton.FromOldCfg(fileName);
            return r;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillV3Data(this PriborConfig cfg, string v3drv)
        {
            var data = new INIData(v3drv);
            cfg.V3DriverB = data.GetValue("DRIVER", "NAME");
            // Both values are parsed straight into the config's fields. A missing or non-numeric
            // value throws, with the parameter name as the message rather than the path.
            if (!int.TryParse(data.GetValue("SPECTR_V3", "SPECTRS"), out cfg._VulkanI))
            {
                throw new Exception(nameof(v3drv));
            }
            if (!int.TryParse(data.GetValue("SPECTR_V3", "MODE"), out cfg._VulkanU))
            {
                throw new Exception(nameof(v3drv));
            }
            cfg.Gains = data.GetGains();
            cfg.Porogs = data.GetPorogs();
            var group = (INIGroup)data.GetGroup("PARAMETRS");
            if (group != null)
            {
                var enumer = group.Records.GetEnumerator();
                try
                {
                    while(enumer.MoveNext())
                    {
                       var rec = enumer.Current;
                       if(rec.Remark)
                       {
                          continue;
                       }
                       var name = rec.Name.ToLower();
                       // Remark records are skipped, and names match case-insensitively. The value
                       // is read as hex with an optional "0x", so "0x1F" gives 31, then truncated
                       // to short. If several records match, the last one wins.
                       if(name.StartsWith("startparam"))
                       {
                          var val = Convert.ToInt32(rec.Value.Replace("0x", ""), 16);
                          cfg.V3StartParam = (short)val;
                       }
                    }
                }
                finally
                {
                    // Disposing in finally releases the enumerator even when hex parsing throws.
                    enumer.Dispose();
                }
            }
            // These commands come from the driver file and are kept apart from GektorCommands,
            // which are read from the main file.
            cfg.VulcanCommands = PriborCommandCollecton.FromOldCfg(v3drv);
            cfg.Rele = data.GetRele();
        }
    }
}
