/*
 * Builds the tablet's acoustic curves for the chosen mode and passes that mode to a connected
 * registrator. Settings and the menu entry are static, so all instances share one mode. Activate
 * loads that mode from an XML file and rebuilds the tablet. Choosing the menu entry opens a mode
 * dialog; on OK the mode is saved, the tablet is rebuilt and the mode is sent. Each registrator
 * connection resends the stored mode.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class AKSH_NW : BasePlugin
    {
        /// <summary>
        /// Shared by all instances and replaced in Activate, so before that it holds the defaults
        /// made in the static constructor.
        /// </summary>
        private static AKSH_NW_Settings m_settings;
        private static PluginMenu menu;

        [DllImport("AKSH_NW.dll", EntryPoint = "aksh_nw", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe int AkshNw(int* intData, short* firstData, short* secondData, float* result, string argument);

        static AKSH_NW()
        {
            m_settings = new AKSH_NW_Settings();
            PluginMenu pluginMenu = new PluginMenu();
            pluginMenu.Caption = "Амплитудная АКШ НЧ+ВЧ";
            pluginMenu.Category = PluginMenuCategory.Settings;
            menu = pluginMenu;
        }

        private static string GetString(int id)
        {
            return (string)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
        }

        private string GetSettingsPath()
        {
            return Path.Combine(RegPaths.UserDeviceSettingsPath, GetString(32930));
        }

        public override void RegistratorConnected()
        {
            SendMode(m_settings.Mode);
        }

        public override PluginMenu[] GetPluginMenus()
        {
            return new PluginMenu[1] { menu };
        }

        public override void PluginMenuClick(PluginMenu m)
        {
            if (m == menu)
            {
                ShowModeSelector();
            }
        }

        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // Whatever the loader returns becomes the shared settings that every later rebuild and
            // send uses.
            m_settings = Utils.TryLoadFromXml<AKSH_NW_Settings>(GetSettingsPath(), true);
            RebuildPlanshet();
        }

        private void SendMode(AKSH_NW_Mode mode)
        {
            // Commands go only to a Vulcan registrator; with any other registrator, or none, the
            // mode is not sent.
            VulcanRegistrator current = Registrator.Current as VulcanRegistrator;
            if (current != null)
            {
                // The command carries the enum value minus one, so a mode whose value is 1 is sent
                // as 0.
                current.PerformComand(new RegCommand(string.Format(GetString(32972), (int)mode - 1)), null);
            }
        }

        private void ShowModeSelector()
        {
            AKSH_NW_Mode_selector_Form aKSH_NW_Mode_selector_Form = new AKSH_NW_Mode_selector_Form();
            aKSH_NW_Mode_selector_Form.SetMode(m_settings.Mode);
            // Cancel or close leaves the settings, file, tablet and device unchanged.
            if (aKSH_NW_Mode_selector_Form.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            m_settings.Mode = aKSH_NW_Mode_selector_Form.SelectedMode;
            m_settings.SaveAsXml(GetSettingsPath());
            RebuildPlanshet();
            SendMode(m_settings.Mode);
        }

        private void RebuildPlanshet()
        {
            // The edits go to a clone of the tablet; old data is cleared before the clone is sent,
            // then the clone is saved.
            Brideno.Registration.Planshet planshet = Planshet.CloneXml() as Brideno.Registration.Planshet;
            FillPlanshet(m_settings.Mode, planshet);
            SendClearAllData();
            SendNewPlanshet(planshet);
            planshet.Save();
        }

        private string[] GetCurveNames(AKSH_NW_Mode mode)
        {
            // The НЧ_ВЧ mode yields eight curves and any other mode four; each name is one format
            // filled with its number, counting from 1.
            int count = (mode == AKSH_NW_Mode.НЧ_ВЧ) ? 8 : 4;
            List<string> list = new List<string>();
            for (int number = 1; number <= count; number++)
            {
                list.Add(string.Format(GetString(33010), number));
            }
            return list.ToArray();
        }

        private void FillPlanshet(AKSH_NW_Mode mode, Brideno.Registration.Planshet planshet)
        {
            // Line curves are set aside so they survive the clearing below and can be put back
            // after the acoustic curves.
            List<Brideno.Registration.LineCurve> list = planshet.Curves.Where((Brideno.Registration.Curve c) => c is Brideno.Registration.LineCurve).Select((Brideno.Registration.Curve c) => c as Brideno.Registration.LineCurve).ToList();
            planshet.Curves.Clear();
            planshet.Roads.Clear();
            string[] names = GetCurveNames(mode);
            int waveLength = 2048;
            // Four curves get roads of width 6, and eight get width 4.
            decimal roadWidth = (names.Length <= 4) ? 6m : 4m;
            int startChannel = 1001;
            int startMks = 0;
            int delta = 2;
            // Each acoustic curve gets its own road, numbered from 1, and a 2048-channel window
            // starting 3000 channels after the previous one: 1001, 4001, 7001 and so on. With
            // delta 2, each view ends at 2048 × 2 = 4096.
            for (int i = 0; i < names.Length; i++)
            {
                string name = names[i];
                Brideno.Registration.Acoustic item = new Brideno.Registration.Acoustic();
                item.Road = i + 1;
                item.WaveStartChannel = startChannel;
                item.WaveLengthChannel = waveLength;
                item.Delta = delta;
                item.WaveStartMks = startMks;
                item.StartViewMks = startMks;
                item.EndViewMks = startMks + waveLength * delta;
                item.Name = name;
                item.Mnemonic = name;
                startChannel += 3000;
                planshet.Roads.AddRoad(roadWidth);
                planshet.Curves.Add(item);
            }
            // One extra road follows the acoustic ones, and every kept line curve is placed on the
            // road numbered by the road count, for example road 5 when there are four acoustic
            // curves.
            planshet.Roads.AddRoad(roadWidth);
            foreach (Brideno.Registration.LineCurve lineCurve in list)
            {
                lineCurve.Road = planshet.Roads.Count;
                planshet.Curves.Add(lineCurve);
            }
            planshet.Roads.OrderRoads();
        }
    }
}  // Namespace
