/*
 * Records magnetic detection readings into the session file while the plugin is active. Starting
 * and stopping a recording each write a marker line carrying the device serial. After each channel
 * calculation, a reading is built from the user-selected magnetic channel, channel 3 as depth, and
 * the stored amplitude settings, and it is added to a shared list. Each interval write then emits
 * one line with every reading gathered since the last interval and empties that list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno.Kernel;
using Brideno.Registration;
using GarteDex;
using Brideno.Kernel.IO;

namespace Brideno.Plugins
{
    public class MAK_MP : BasePlugin
    {
        /// <summary>
        /// Gates both ChannelsCalculated and WritingInterval; while it is false, no readings are
        /// added or written.
        /// </summary>
        bool _active = false;

        /// <summary>
        /// Holds readings pending for the next interval line. ChannelsCalculated fills it and
        /// WritingInterval empties it.
        /// </summary>
        List<DepthMT> _mlist = new List<DepthMT>();

        public const string ZonesTagName = "MAK_MP_ZONES";

        public override void StartRecord()
        {
            Kernel.IO.FileManager.WriteLine("$BRD_I " + Str(Kernel.Data.Device.Serial));
        }

        public override void StopRecord()
        {
            Kernel.IO.FileManager.WriteLine("$BRD_E " + Str(Kernel.Data.Device.Serial));
        }

        void WriteError(string er)
        {
            FileManager.WriteLine("$ERR " + er);            
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {            
            if (!_active) return;

            byte g_chan;

            // The channel setting must parse as a byte (0..255). Otherwise an error line is
            // written and no reading is stored.
            if(!byte.TryParse(data.GetUserSetting("channel"), out g_chan)) 
            {
                WriteError("Не задан канал магнитных датчиков");
                return;
            }

            var g = raw.GetChan(g_chan);
            var z = raw.GetChan(3);

            if (g == null)
            {
                WriteError("Компонента " + g_chan + " недоступна");
                return;
            }

            if (z == null)
            {
                WriteError("Канал глубины недоступен");
                return;
            }

            var g_f = data.GetUserSettingDecimal("groundAmp");
            var d_f = data.GetUserSettingDecimal("depthAmp");

            #region  freq dup
            // When the doubling setting is nonzero, Freq is doubled in place on the raw channel
            // objects before the reading is built. This applies only to a channel numbered below 3
            // that is the selected magnetic or depth channel.
            if (data.GetUserSettingDecimal("doubleMagFreq") != 0)
            {
                Array.ForEach(raw.Channels, delegate(ChannelData cd)
                {
                    if (cd.Number < 3 && (cd == g || cd == z)) cd.Freq *= 2;
                });
            }
            #endregion

            // The zone is chosen from the ground amplitude: below 2000 gives 1, 2000 through 3000
            // with both ends included gives 2, and above 3000 gives 3. For example, 3000 gives 2
            // and 3000.5 gives 3.
            var zone = 0;

            if (g_f < 2000)
            {
                zone = 1;
            }
            else if (g_f <= 3000)
            {
                zone = 2;
            }
            else
            {
                zone = 3;
            }

            _mlist.Add(new DepthMT(data, zone, g, z, g_f, d_f));
        }

        /// <summary>
        /// Any "generatorPlugin" value other than 3 deactivates the plugin.
        /// </summary>
        void UpdateActive(RegistredData data, RegData raw)
        {
            _active = data.GetUserSettingDecimal("generatorPlugin") == 3;
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            if (!_active) return;

            // The line holds the interval id, then for each reading the delimiter followed by
            // zone, depth and detection frequency separated by tabs. With no readings, the line
            // holds only the id.
            var line = Str(info.id);

            // Each interval line holds the readings gathered since the previous interval.
            foreach (var d in _mlist)
            {
                line += string.Format("{0}{1}\t{2}\t{3}", 
                    Delimiter, 
                    d.Zone,
                    Str(d.Depth), 
                    Str(d.DetectFrequency));
            }

            Kernel.IO.FileManager.WriteLine(line);
            // Cleared after writing so each reading appears in exactly one interval line.
            _mlist.Clear();
            
        }
    }
}
