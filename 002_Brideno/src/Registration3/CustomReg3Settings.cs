/*
 * Applies site-specific configuration at start-up. Each concrete CustomReg3Settings subclass in
 * this assembly is created by reflection. When its named ini file exists in the application
 * folder, its Apply method changes global configuration. The file's presence is the switch: the
 * QUAREVAN variant ignores the contents, while the ZENRARA variant reads keys from the file
 * through GetIniParams.
 */
using Brideno;
using Brideno.Standard.KIP;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Registration3
{
    public abstract class CustomReg3Settings
    {
        public abstract string IniFile { get; }
        public abstract void Apply(string ini);

        public static void ApplyCustomSettings()
        {
            var asm = Assembly.GetAssembly(typeof(CustomReg3Settings));            
            // GetTypes returns types in no guaranteed order. So when several ini files exist,
            // later Apply calls overwrite any settings they share with earlier ones.
            foreach (var t in asm.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(CustomReg3Settings))))
            {            
                // CreateInstance needs a public parameterless constructor; abstract subclasses
                // cannot be instantiated and are passed over.
                if (t.IsAbstract)
                    continue;
                var sett = asm.CreateInstance(t.FullName) as CustomReg3Settings;              
                if (sett != null)
                {
                    string ini = Path.Combine(RegPaths.App, sett.IniFile);
                    if (File.Exists(ini))
                    {
                        // Exceptions from Apply are swallowed, so a failing Apply leaves in place
                        // whatever it set before the failure.
                        try { sett.Apply(ini); } catch { }                        
                    }
                }
            }
        }

        /// <summary>
        /// Each line splits at its first '=', so values may contain '='. Keys are trimmed and
        /// lower-cased, the first occurrence wins, and lines without '=', such as section headers,
        /// are ignored.
        /// </summary>
        protected Dictionary<string, string> GetIniParams(string ini)
        {
            var dict = new Dictionary<string, string>();
            foreach (var s in File.ReadAllLines(ini))
            {                
                var _s = s.Split(new[] { '=' }, 2);
                if (_s.Length == 2)
                {
                    var name = _s[0].Trim().ToLower();
                    if (!dict.ContainsKey(name))
                    {                        
                        dict.Add(name, _s[1].Trim());
                    }
                }                
            }
            return dict;
        }
    }

    public class QUAREVANCustomReg3Settings : CustomReg3Settings
    {
        public override string IniFile => "QUAREVAN.ini";

        public override void Apply(string ini)
        {                        
            // Everything below runs regardless of the ini file's contents.
            SendToKIP_QUAREVAN.SetQUAREVANSettings();
            

            CommonCurvesExtentions.Current.OnFirstTrack = true;
            var list = CommonCurvesExtentions.Current.CurvesList;
            // Clears the shared common-curve list, leaving a single tension curve.
            list.Clear();
            list.Add(new Brideno.Registration.LineCurve() { Name = "Натяжение (общ)", Mnemonic = "RTEN", Expression = "k_tense / 1000", Unit = "T", Road = 1 });

            string l1 = "Brideno: Plugins.SendToKip_QUAREVAN : 0";
            string l2 = "Brideno: Plugins.IndicatorInterface : tense_curve = Натяж";


            Reg3Config.Instance.CommonLibs = new string[] { l1, l2 };
            Reg3Config.Instance.DepthWarnindsList = "50; 40; 30; 20; 10; 9; 8; 7; 6; 5; 4; 3; 2; 1; 0";

            Reg3Config.Instance.TenseWarning = true;
            Reg3Config.Instance.ShowCommentAtStopRecord = true;
            Reg3Config.Instance.TimeAsDepthCurveInLAS = true;
            Reg3Config.Instance.MakeINIForLAS = false;
        }
    }

    public class ZENRARACustomReg3Settings : CustomReg3Settings
    {
        public override string IniFile => "ZENRARA.ini";
        public override void Apply(string ini)
        {
            // These two flags are set whenever the file exists, whatever keys it has.
            ToolRuningHours.SaveToolRuningToKip = true;
            Reg3Config.Instance.CheckClbDatesOnStart = true;
            var ps = GetIniParams(ini);
            // Only the exact value "1" enables the list; "true" does not.
            if (ps.ContainsKey("pltlist") && ps["pltlist"] == "1")
            {
                PltList.PltListEnabled = true;
                PltList.Load();
            }
            if (ps.ContainsKey("ip"))
            {
                var a = ps["ip"];
                // The address goes both to the config and to the user setting read under the
                // update form's key.
                Reg3Config.Instance.UpdateServerAdress = a;
                UserSettings.Set("Reg3FullUpdateForm_Internet", a);
            }
            if (ps.ContainsKey("immspeed"))
            {
                var a = ps["immspeed"];

                // An unparsable speed is ignored, and the previous value stays.
                decimal spd;
                if (decimal.TryParse(a.NormDecimal(), out spd))
                {
                    Reg3Config.Instance.ImDepthSpeed = spd;
                }
            }
            if (ps.ContainsKey("showwellinfo"))
            {
                var a = ps["showwellinfo"];
                bool l;
                // Boolean.TryParse accepts "true" or "false" in any case, but not "1"; other
                // values are ignored.
                if (Boolean.TryParse(a, out l))
                {
                    Reg3Config.Instance.ShowWellInfoOnStart = l;
                }

            }
            if (ps.ContainsKey("clearkipmask"))
            {
                var a = ps["clearkipmask"];
                bool l;
                if (Boolean.TryParse(a, out l))
                {
                    // Only true clears the mask; false leaves the current mask as it is.
                    if (l)
                    {
                        Reg3Config.Instance.KipFileNameMask = "";
                    }                    
                }
            }

        }
    }
}
