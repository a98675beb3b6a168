/*
 * Loads channel values from a JSON file picked in a side panel and lets the user add them as
 * plotted curves. GetSidePanelControl must run first, because it creates the shared panel and
 * hooks its add-curves event; until then ChannelsCalculated only calls the base class. Each
 * calculation parses the selected file, shows its text in the panel and stores every channel that
 * has a value. The add-curves handler reuses the last parsed data to build line curves on a new
 * road.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class SafPres : BasePlugin
    {
        /// <summary>
        /// Holds the most recent parse result, which Pan_OnAddCurves reads later; it stays null
        /// until a file has been parsed.
        /// </summary>
        private SafPresData _safData;

        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (pan != null)
            {
                string path = pan.SelectedFile;
                if (path != null && File.Exists(path))
                {
                    // Any exception while reading or parsing is caught and ignored, so channels
                    // stored before the failure keep their new values.
                    try
                    {
                        // The file is read as code page 1251 text before JSON parsing.
                        var js = File.ReadAllText(path, Encoding.GetEncoding(1251));
                        _safData =
                            JsonSerializer.Deserialize<SafPresData>(js);

                        pan.SetSafDataText(_safData.ToString());

                        var cc = _safData.Channels;
                        for (int i = 0; i < cc.Length; i++)
                        {
                            var ch = cc[i];
                            // Channels without a ValueDec are skipped, so they leave any earlier
                            // value under their key unchanged.
                            double? b = ch.ValueDec;
                            if (b != null)
                            {
                                // The key is the fixed prefix plus the mnemonic, lowercased and
                                // trimmed.
                                data.Chanels["HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu." + ch.Mnem.ToLower().Trim()] 
                                    = b.Value;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

            }
            base.ChannelsCalculated(data, raw);
        }


        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            pan = new SafPresControl();
            pan.OnAddCurves += Pan_OnAddCurves;
            return pan;
        }


        [System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Pan_OnAddCurves(object sender, EventArgs e)
        {
            if (_safData != null)
            {
                var planshet = (Planshet)Planshet;

                // The dialog offers only channels whose prefixed name matches no existing curve
                // (case-insensitive), so channels already added are not offered again.
                var dd = new Brideno.ItemsSelectionDlg(
                    _safData.Channels.Select(ch => ch.Name).Where(
                        x => 
                        
                        !planshet.LineCurves.Any(curve =>
                            curve.Name.Equals("HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu." + x, 
                            StringComparison.OrdinalIgnoreCase))
                        
                        ).ToList(), false);
                if (dd.ShowDialog() == DialogResult.OK)
                {
                    List<string> selectedNames = 
                        dd.SelectedItems.Cast<string>().ToList();

                    // After AddRoad the road count is used as the new curves' road number: with 2
                    // roads, the new curves get road 3.
                    planshet.Roads.AddRoad(10M);
                    int i = planshet.Roads.Count;

                    var curves = _safData.Channels.Where(
                        x => selectedNames.Contains(x.Name));

                    foreach (var ch in curves)
                    {
                        Curve curve = new LineCurve();

                        curve.Road = i;

                        curve.Name = "HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu." +
                            ch.Name;
                        curve.Mnemonic = ch.Mnem;
                        curve.Unit = ch.Units;
                        ((LineCurve)curve).Expression =
                            "HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu." + 
                            ch.Mnem.ToLower();

                        // The color comes from the channel's position in the full channel list, so
                        // the third channel always gets color 2, whatever the selection.
                        curve.LineColor = ColorCollection
                            .GetColor(_safData.Channels.ToList().IndexOf(ch));

                        planshet.Curves.Add(curve);
                    }
                    
                    this.SendNewPlanshet(planshet);
                }
            }
        }


        /// <summary>
        /// This field is static, so every instance shares the panel, and each call to
        /// GetSidePanelControl replaces it.
        /// </summary>
        private static SafPresControl pan;
    }
}
