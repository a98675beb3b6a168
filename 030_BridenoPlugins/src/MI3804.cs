/*
 * Loads correction data from a user-chosen .cor file into one shared calculator, then feeds it raw
 * samples and calculated channels. Every data handler returns early until CorretsLoaded is true,
 * so nothing is processed before a successful load.
 */
using System;
using System.Windows.Forms;
using Brideno;
using System.Runtime.CompilerServices;
using System.IO;

namespace Brideno.Plugins
{
    public class MI3804:BasePlugin
    {
        /// <summary>
        /// One calculator shared by all instances, created in the static constructor.
        /// </summary>
        private static MI3804Calc calculator;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MI3804()
        {}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = "Файл коррекций(*.cor)|*.cor";
            if (openFileDlg.ShowDialog() != DialogResult.OK)
                return;
            try
            {
                // Passes the path without its extension: C:\d\a.cor becomes C:\d\a.
                string str = Path.Combine(Path.GetDirectoryName(openFileDlg.FileName), Path.GetFileNameWithoutExtension(openFileDlg.FileName));
                calculator.LoadCorrect(str);
            }
            catch (Exception ex)
            {
                // Any load exception becomes an error message instead of propagating.
                SentTextMessage("MI3804", "Не удалось загрузить корректировки:" + ex.Message, NotifyIconType.Error);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            if (!raw.HasNewData)
                return;
            if (!calculator.CorretsLoaded)
                return;
            if (raw.DataB.Length > 10)
            {
                // Requires more than 10 bytes; Data[1..9] receive DataB[0..8] and Data[0] stays 0.
                double[] Data = new double[10];
                for (int index = 1; index < 10; ++index)
                    Data[index] = raw.DataB[index - 1];
                try
                {
                    // Exceptions from Calc are discarded, producing no message.
                    calculator.Calc(Data);
                }
                catch
                {
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (calculator.CorretsLoaded)
                calculator.SetChannels(data.Chanels);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static MI3804()
        {
            calculator = new MI3804Calc();
        }
    }
}
