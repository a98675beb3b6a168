/*
 * Plugin for an acoustic device that rescales raw acoustic samples on arrival and fills in any
 * acoustic channels missing from a calculated frame with their last known data. RegDataReceived
 * rescales the raw buffer before ChannelsCalculated sees the frame. PrevAcData holds the latest
 * array per channel name and is cleared at each start or stop of registering or recording, so gaps
 * are never filled from an earlier session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class AKC_NPF_AK : BasePlugin
    {
        protected int Adress = 7;
        protected Dictionary<string, ushort[]> PrevAcData = new Dictionary<string, ushort[]>();

        protected virtual string GetWave1Name()
        {
            return "л•щч";
        }

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // If the value is not a valid integer, TryParse leaves Adress at 0, not at the default
            // 7.
            if( ArgParams.ContainsKey( "adress" ) )
                int.TryParse(ArgParams["adress"], out Adress);
        }

        public override object GetAcControl(Object param)
        {
            return null;
        }

        public override object GetSidePanelControl()
        {
            AKC_NPF_AK_Control ctrl = new AKC_NPF_AK_Control();
            ctrl.Adress = Adress;
            return ctrl;
        }

        /// <summary>
        /// Rescales in place only the samples in the wave channel range of the first acoustic;
        /// other acoustics are assumed to share that layout.
        /// </summary>
        public static void ShiftData(ushort[] d, Registration.Planshet plt)
        {
            if (plt.Acoustics.Count <= 0)
                return;
            Registration.Acoustic ak = plt.Acoustics[0];                  //если есть хоть одна акустика, то у всех остальных все аналогично
            int chEnd = ak.WaveStartChannel + ak.WaveLengthChannel;

            for (int ch = ak.WaveStartChannel; ch < chEnd; ch++)
            {
                // Channel numbers are 1-based, so channel 1 maps to index 0; channels beyond the
                // buffer are skipped.
                int idx = ch - 1;
                if (!(idx >= 0 && idx < d.Length))
                    continue;
                // The arithmetic is done in int and the cast wraps: 2048 gives 4, while 2046 gives
                // -4, stored as 65532.
                d[idx] = (ushort)((d[idx]-2047)*4);         //сначала уходим в минус, а потом умножаем
            }
        }

        public override void StartRegistring()
        {
            PrevAcData.Clear();
        }

        public override void StopRegistring()
        {
            PrevAcData.Clear();
        }

        public override void StartRecord()
        {
            PrevAcData.Clear();
        }

        public override void StopRecord()
        {
            PrevAcData.Clear();
        }

        public override void RegDataReceived(RegData raw)
        {
            ShiftData(raw.DataB, Planshet);
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Stores the array itself for each channel, replacing any earlier entry, so the last
            // frame to carry a channel wins.
            foreach( string chName in data.AcData.Keys )
            {
                if (!PrevAcData.ContainsKey(chName))
                    PrevAcData.Add(chName, data.AcData[chName]);
                else
                    PrevAcData[chName] = data.AcData[chName];
            }

            // A channel absent from this frame gets the array stored from the most recent frame
            // that had it.
            foreach (string chName in PrevAcData.Keys)
            {
                if (!data.AcData.ContainsKey(chName))
                    data.AcData.Add(chName, PrevAcData[chName]);
            }
        }
    }
}
