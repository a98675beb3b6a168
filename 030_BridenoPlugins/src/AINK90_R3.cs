/*
 * Turns raw device frames into on-screen spectra and, while recording, into spectrum files and a
 * raw data file in a folder named by date. StartRegistring reads the model from the last stored
 * frame, then builds the spectra, the writer and the static graph form. RegDataReceived drops
 * frames until that has happened. StartRecord depends on the writer and spectra that
 * StartRegistring set up, and StopRecord flushes them. The form is static, so every instance of
 * the plugin shares it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Brideno;
using System.IO;

namespace Brideno.Plugins
{
    public class AINK90_R3 : BasePlugin
    {
        /// <summary>
        /// Refilled for the detected model on each StartRegistring, in the order the form and the
        /// Aink.N channels use.
        /// </summary>
        List<AinkSpectr> spectrs;

        private AinkPriborType priborType;
        private AinkWriter writer;
        private bool recording;
        /// <summary>
        /// Frame limit for the accumulated spectra: when ShowAccum is on, they are cleared once
        /// this many frames have been summed.
        /// </summary>
        private int accumCount;
        private bool started;

        /// <summary>
        /// Last frame that carried new data; it is stored even before start so getPriborType can
        /// read the model from it.
        /// </summary>
        private RegData data;

        public AinkConfig cfg
        {
            // Loads the settings on first use and caches them in Config; if loading throws,
            // defaults are used and later saved over the file by StopRegistring.
            get
            {
                if (Config == null)
                {
                    try
                    {
                        Config = PluginConfig.FromFile(SettingsFile, typeof(AinkConfig));
                    }
                    catch
                    {
                        Config = new AinkConfig();
                    }
                }
                return (AinkConfig)Config;
            }
        }

        private string SettingsFile => RegPaths.UserDeviceSettingsPath + "AINK90_R3";

        private static AinkForm form;

        public AINK90_R3()
        {
            spectrs = new List<AinkSpectr>();
            accumCount = 20;
        }

        /// <summary>
        /// The first data byte selects the model; any value other than the three known models falls
        /// back to АИНК_90, so priborType never ends as None here.
        /// </summary>
        private void getPriborType()
        {
            // With no frame received yet, the previous value is kept and still goes through the
            // fallback below.
            if (data != null)
                priborType = (AinkPriborType)data.DataB[0];
            if (priborType == AinkPriborType.АИНК_36) return;
            if (priborType == AinkPriborType.АИНК_43) return;
            if (priborType == AinkPriborType.АИНК_90) return;
            priborType = AinkPriborType.АИНК_90;
        }

        public override void StopRegistring()
        {
            cfg.Save(SettingsFile);
            started = false;
            if (form != null)
            {
                form.RealClose = true;
                form.Close();
            }
        }

        public override void StartRegistring()
        {
            getPriborType();

            // A form left from an earlier start is closed with RealClose set, as in
            // StopRegistring, before the static field is replaced.
            if (form != null && !form.IsDisposed)
            {
                form.RealClose = true;
                form.Close();
            }

            spectrs.Clear();

            if (priborType == AinkPriborType.None)
            {
                MessageBox.Show("Не удалось определить тип прибора", "AINK");
                return;
            }

            form = new AinkForm();
            Name = priborType.ToString();
            form.Text = Name;
            form.SetCaption(Name);
            CreateRecuredFolders();

            int channelsCount = 0;

            AinkPriborType pt = priborType;

            // channelsCount and the second AinkSpectr argument place the spectra next to each
            // other: for АИНК_36 the starts 1, 22 and 43 each step by 21, and for АИНК_90 they are
            // 1 and 49, 48 apart.
            if (pt == AinkPriborType.АИНК_36)
            {
                writer = new Aink36Writer();
                channelsCount = 21;

                spectrs.Add(new AinkSpectr("Th", 43, channelsCount, Color.Blue, "ImpK"));
                spectrs.Add(new AinkSpectr("U", 22, channelsCount, Color.Green, "EtaU"));
                spectrs.Add(new AinkSpectr("Tch", 1, channelsCount, Color.Red, "ImpTch"));
            }
            else if (pt == AinkPriborType.АИНК_43)
            {
                writer = new Aink43Writer();
                channelsCount = 20;

                spectrs.Add(new AinkSpectr("K", 1, channelsCount, Color.Red, "ImpK"));
                spectrs.Add(new AinkSpectr("Eta", 21, channelsCount, Color.Green, "EtaU"));
            }
            else if (pt == AinkPriborType.АИНК_90)
            {
                writer = new Aink90Writer();
                channelsCount = 48;

                spectrs.Add(new AinkSpectr("K", 1, channelsCount, Color.Red, "ImpK"));
                spectrs.Add(new AinkSpectr("Eta", 49, channelsCount, Color.Green, "EtaU"));
            }

            foreach (var s in spectrs)
            {
                form.Graph.AddCurve(s.Name, s.Size, s.Color);
                if (cfg.ShowAccum)
                    form.Graph.AddCurve(s.AccumCurveName, s.Size, s.Color);
            }

            // The X axis spans one spectrum's channel count, since every curve of a model has that
            // size.
            form.Graph.GraphPane.XAxis.Scale.Max = channelsCount;

            form.Show();
            started = true;
        }

        public override void StartRecord()
        {
            // Each spectrum file and the writer's file go into this one folder.
            string filename = RegPaths.RecordedDataPath + "Aink_" + StringExtentions.GetDateString(true);

            Directory.CreateDirectory(filename);

            foreach (var s in spectrs)
            {
                s.FileName = filename + "/Spectr." + s.FileExtantion;
                s.StartRecord();
            }

            // Clearing first keeps rows from an earlier recording out, and the header lines go in
            // before any data row.
            writer.Clear();
            writer.AddHeaderString("Прибор: " + Name);
            writer.AddHeaderString("start;");
            writer.AddHeaderString("spectrs;");
            writer.AddHeaderString("data;");
            writer.FileName = filename + "/" + Name;

            recording = true;
        }

        public override void StopRecord()
        {
            // Cleared before the files are finished so later frames stop adding rows.
            recording = false;

            foreach (var s in spectrs)
                s.StopRecord();

            writer.Write();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Channels are numbered from 1 in spectrs order; for АИНК_43, Aink.1 gets the K sum
            // and Aink.2 the Eta sum.
            for (int i = 0; i < spectrs.Count; i++)
                Utils.Set(data.Chanels, "Aink." + (i + 1).ToString(), spectrs[i].GetSum());
        }

        public override void RegDataReceived(RegData raw)
        {
            if (!raw.HasNewData)
                return;

            data = raw;

            int i = 0, depth;

            // The int copy of the frame is what the form, the spectra and the writer all read.
            int[] b = new int[raw.DataB.Length];
            for (i = 0; i < raw.DataB.Length; i++)
                b[i] = raw.DataB[i];

            if (!started)
            {
                return;
            }

            // Bytes 126 and 127 are passed to the form unchanged.
            form.SetParams(b[126], b[127]);

            depth = raw.DepthCM;
            // The raw data file and the spectra both get the depth minus the Nabeg offset when
            // correction is on.
            if (recording && Registrator.CurrentConnected && Registrator.Current.MMCorrectionEnabled)
                depth -= raw.Nabeg;

            foreach (var s in spectrs)
            {
                s.ReadData(b);
                s.Accumulate();

                // With the limit of 20, the accumulated spectrum is cleared on the frame where
                // AccumCount reaches 20, and summing then starts over.
                if (cfg.ShowAccum && s.AccumCount >= accumCount)
                    s.ClearAccumulated();

                // Each spectrum row and the writer row for this frame get the same depth value.
                if (recording)
                    s.RecordSpectr(depth);
            }

            form.SetSum(spectrs);

            if (recording)
            {
                writer.AddData(b, depth);
            }

            foreach (var s in spectrs)
            {
                form.Graph.DrawCurve(s.Name, s.Data);
                form.Graph.DrawCurve(s.AccumCurveName, s.AccumData);
                form.Graph.UpdateCurves();
            }
        }
    }
}
