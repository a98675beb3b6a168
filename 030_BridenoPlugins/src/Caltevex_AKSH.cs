/*
 * Keeps a stored device mode and builds the display layout from it. The mode is loaded from an XML
 * file on activation, and the layout is rebuilt with one acoustic curve per name in the mode. When
 * the user picks a mode in the settings dialog, the choice is saved, the layout is rebuilt and the
 * mode is sent to the registrator. The mode is also re-sent each time a registrator connects.
 */
using Brideno;
using Brideno.Registration;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Caltevex_AKSH : BasePlugin
    {
        private Caltevex_AKSH_Setings settings = new Caltevex_AKSH_Setings();
        static PluginMenu mSettings = new PluginMenu { Caption = "Логис АКШ (режимы)", Category = PluginMenuCategory.SettingsCommon };

        private string SettingsPath
        {
            get { return Path.Combine(RegPaths.UserDeviceSettingsPath, "Caltevex_AKSH.xml"); }
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // The settings are replaced before NewInstrument runs, so the first layout reflects
            // the stored mode.
            settings = Utils.TryLoadFromXml<Caltevex_AKSH_Setings>(SettingsPath, true);
            NewInstrument();
        }

        public override void RegistratorConnected()
        {
            UploadModeToRegistrator(settings.Mode);
        }

        public override PluginMenu[] GetPluginMenus()
        {
            return new PluginMenu[] { mSettings };
        }

        public override void PluginMenuClick(Brideno.PluginMenu m)
        {
            if (m == mSettings)
            {
                ShowModeSelector();
            }
        }

        private void ShowModeSelector()
        {
            var f = new Caltevex_AKSH_Mode_Selector_Form();
            f.SetMode(settings.Mode);
            if (f.ShowDialog() == DialogResult.OK)
            {
                settings.Mode = f.SelectedMode;
                // The mode is saved first, then the layout is rebuilt, then the mode is uploaded,
                // so the file, the display and the device end up with the same mode.
                settings.SaveAsXml(SettingsPath);
                NewInstrument();
                UploadModeToRegistrator(settings.Mode);
            }
        }

        private void UploadModeToRegistrator(Caltevex_AKSH_Mode a)
        {
            // Only a VulcanRegistrator receives the commands; for any other registrator, or none,
            // nothing is sent.
            VulcanRegistrator r = Registrator.Current as VulcanRegistrator;
            if (r != null)
            {
                r.PerformComand(new RegCommand(string.Format("SYSTEM LOADPARAM {0}", a.Size)), null);
                System.Threading.Thread.Sleep(500);
                r.PerformComand(new RegCommand(string.Format("DEVICE FREQMODE {0}", a.FreqMode)), null);
            }
        }


        private void NewInstrument()
        {
            // Works on a clone of the current planshet, which is sent to the display and then
            // saved.
            Planshet pl = Planshet.CloneXml() as Planshet;
            AddDefaultCurves(pl, settings.Mode);
            SendClearAllData();
            SendNewPlanshet(pl);
            pl.Save();
        }

        private void AddDefaultCurves(Planshet pl, Caltevex_AKSH_Mode a)
        {
            // Line curves are collected before the clear so they survive the rebuild.
            var lines = pl.Curves.Where(c => c is LineCurve).Select(c => (c as LineCurve)).ToList();

            pl.Curves.Clear();
            pl.Roads.Clear();

            // Roads are 4 wide when there are more than four names, otherwise 6.
            decimal delta = a.Names.Length > 4 ? 4 : 6;
            int viewStart = 100;
            int scaleZond = 100;

            // Акустика
            int waveChannel = 34;
            int pointsCount = a.Size;
            int roadWidthStep = 4;
            for (int i = 0; i < a.Names.Length; i++)
            {
                var acNm = a.Names[i];

                Acoustic ac = new Acoustic();
                ac.Road = i + 1;
                // Each curve reads its own block of Size channels starting at 34; with Size 100,
                // curves start at channels 34, 134 and 234.
                ac.WaveStartChannel = waveChannel;
                ac.WaveLengthChannel = pointsCount;
                ac.Delta = roadWidthStep;
                ac.WaveStartMks = scaleZond;
                ac.StartViewMks = viewStart;
                // With Size 100, the view runs from 100 to 100 + 100 × 4 = 500.
                ac.EndViewMks = viewStart + (pointsCount * roadWidthStep);
                ac.Name = acNm;
                ac.Mnemonic = acNm;

                var c = ac as Curve;
                waveChannel += pointsCount;
                pl.Roads.AddRoad(delta);
                pl.Curves.Add(c);
            }

            // One extra road holds all line curves; with three names, four roads exist, so the
            // line curves go on road 4.
            pl.Roads.AddRoad(delta);

            foreach (var ln in lines)
            {
                ln.Road = pl.Roads.Count;
                pl.Curves.Add(ln);
            }

            pl.Roads.OrderRoads();
        }
    }
}
