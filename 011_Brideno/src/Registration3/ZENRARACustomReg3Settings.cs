/*
 * Applies settings from zenrara.ini. It first turns on two fixed flags, then copies the values of
 * the keys it knows into Reg3Config, UserSettings and PltList. A setting stays unchanged when its
 * key is missing or its value does not parse.
 */
using Brideno;

namespace Registration3
{
    public class ZENRARACustomReg3Settings : CustomReg3Settings
    {
        public override string IniFile { get { return "zenrara.ini"; } }

        public override void Apply(string ini)
        {
            // Both flags are set whenever zenrara.ini exists, whatever the file contains.
            Brideno.ToolRuningHours.SaveToolRuningToKip = true;
            Brideno.Reg3Config.Instance.CheckClbDatesOnStart = true;

            var param = this.GetIniParams(ini);

            if (param.ContainsKey("pltlist_enabled"))
            {
                // Only the exact value "1" enables the list; any other value leaves PltList as it
                // was.
                if (param["pltlist_enabled"] == "1")
                {
                    PltList.PltListEnabled = true;
                    PltList.Load();
                }
            }

            if (param.ContainsKey(Store.Cristin.Servers.MFU))
            {
                string adress = param[Store.Cristin.Servers.MFU];

                Brideno.Reg3Config.Instance.UpdateServerAdress = adress;
                Brideno.UserSettings.Set(Store.Cristin.Servers.MFU, adress);
            }

            if (param.ContainsKey(Store.Cristin.ImDepthSpeed))
            {
                decimal value = 0;
                // NormDecimal is applied before parsing; a value that still fails to parse leaves
                // ImDepthSpeed unchanged.
                if (decimal.TryParse(param[Store.Cristin.ImDepthSpeed].NormDecimal(), out value))
                {
                    Brideno.Reg3Config.Instance.ImDepthSpeed = value;
                }
            }

            if (param.ContainsKey("showwellinfo"))
            {
                bool value = false;
                // bool.TryParse accepts only "true" or "false" in any case, so "1" is ignored
                // here.
                if (bool.TryParse(param["showwellinfo"], out value))
                {
                    Brideno.Reg3Config.Instance.ShowWellInfoOnStart = value;
                }
            }

            if (param.ContainsKey(Store.Cristin.Files.CreateKipFiles))
            {
                bool value = false;
                // Only a parsed true clears the mask; false or an unparsable value leaves it as it
                // is.
                if (bool.TryParse(param[Store.Cristin.Files.CreateKipFiles], out value) && value)
                {
                    Brideno.Reg3Config.Instance.KipFileNameMask = "";
                }
            }
        }
    }
}
