/*
 * CustomReg3Settings.ApplyCustomSettings finds and creates this class through reflection when
 * ZenraraCustomSetting.ini exists in the application folder. Apply writes into shared static and
 * singleton configuration. It first sets two flags unconditionally. It then changes a setting only
 * when its key is present and its value passes the checks below.
 */
using Brideno;

namespace Registration3
{
    public class ZENRARACustomReg3Settings : CustomReg3Settings
    {
        public override string IniFile
        {
            get
            {
                return "ZenraraCustomSetting.ini";
            }
        }
        /// <summary>
        /// Метод для применения считанных настроек
        /// </summary>
        public override void Apply(string ini)
        {
            // These two flags are set whenever the ini file exists, even if it holds no recognised
            // keys.
            ToolRuningHours.SaveToolRuningToKip = true;
            Reg3Config.Instance.CheckClbDatesOnStart = true;

            var iniParams = GetIniParams(ini);

            if (iniParams.ContainsKey("load_plt_list"))
            {
                // Only the exact text "1" enables the list; values such as "true" leave it
                // untouched.
                if (iniParams["load_plt_list"] == "1")
                {
                    PltList.PltListEnabled = true;
                    PltList.Load();
                }
            }

            if (iniParams.ContainsKey("serveripadr"))
            {
                var server = iniParams["serveripadr"];
                Reg3Config.Instance.UpdateServerAdress = server;
                // The same address goes both to the running config and to the user settings under
                // ip_server.
                UserSettings.Set("ip_server", server);
            }

            if (iniParams.ContainsKey("impeth"))
            {
                var imepth = iniParams["impeth"];
                decimal val = decimal.MaxValue;

                // The text passes through NormDecimal before parsing; if parsing fails,
                // ImDepthSpeed keeps its previous value.
                if (decimal.TryParse(Brideno.Utils.NormDecimal(imepth), out val))
                    Reg3Config.Instance.ImDepthSpeed = val;
            }

            if (iniParams.ContainsKey("allowshowpopupautoupdate"))
            {
                var allowshowpopupautoupdateString = iniParams["allowshowpopupautoupdate"];
                var allowshowpopupautoupdate = false;
                // bool.TryParse accepts only "true" or "false", ignoring case, so "1" leaves
                // ShowWellInfoOnStart unchanged.
                if (bool.TryParse(allowshowpopupautoupdateString, out allowshowpopupautoupdate))
                    Reg3Config.Instance.ShowWellInfoOnStart = allowshowpopupautoupdate;
            }

            if (iniParams.ContainsKey("maskname"))
            {
                var masknameString = iniParams["maskname"];
                var maskname = false;
                // Only a parsed true clears KipFileNameMask to an empty string; false or
                // unparseable text keeps the current mask.
                if (bool.TryParse(masknameString, out maskname) && maskname)
                    Reg3Config.Instance.KipFileNameMask = "";
            }
        }
    }
}
