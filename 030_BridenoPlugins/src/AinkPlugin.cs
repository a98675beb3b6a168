/*
 * Reads AINK spectrometer frames, then shows and records their spectra. Incoming frames are only
 * queued by OLD_OnFrameReceived. The timer-driven OLD_OnRedraw does the work: the first time, it
 * reads the device type from ModB and builds the form and spectra; then it drains the queue
 * through ProcessFrame, redraws the curves and writes each spectrum's sum into the Calc buffer.
 * OLD_OnStart only arms that setup through NEED_INIT, and DONT_FILL keeps frames out of the queue
 * until setup has run. The saving calls prepare the spectrum files and the writer, which
 * ProcessFrame appends to while OLD_Saving is true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ZedGraph;

namespace Brideno.Plugins
{
    public class AinkPlugin : BasePlugin
    {
        /// <summary>
        /// Spectra for the detected device, filled in OLD_PrepareForm and walked in the same order
        /// for processing, drawing and Calc output.
        /// </summary>
        List<AinkSpectr> Ains_Sums;
        AinkForm FORM = null;

        AinkPriborType AINK_TYPE;
        private bool NEED_INIT;

        AinkWriter Writer;

        /// <summary>
        /// Frames queued between redraws; OLD_OnRedraw copies the list and clears it.
        /// </summary>
        List<PluginParams> MY_BUF = new List<PluginParams>();
        /// <summary>
        /// True until the first redraw has set up the device; while it is set, incoming frames are
        /// dropped rather than queued.
        /// </summary>
        bool DONT_FILL = true;
        /// <summary>
        /// Accumulation limit: with ShowAccum on, a spectrum's accumulated data is cleared once its
        /// count reaches 20.
        /// </summary>
        int Sp43Size = 20;
        int DataBsize = 0;

        public AinkPlugin()
        {
            Ains_Sums = new List<AinkSpectr>();
            HelpFileName = "Help/Ainks.html";
            OLD_CopyDataB = true;
            OLD_DataBSize = 128;
        }

        public override void OLD_PrepareForm()
        {
            FORM = new AinkForm();
            OLD_MainForm = FORM;
            Name = AINK_TYPE.ToString();
            CreateRecuredFolders();
            int size = 0;

            // Each case picks the writer and spectra of one shared length. АИНК_90 uses two
            // spectra of 48 starting at 1 and 49. АИНК_36 uses three spectra of 21 starting at 43,
            // 22 and 1. АИНК_43 uses two spectra of 20 starting at 1 and 21.
            switch (AINK_TYPE)
            {
                case AinkPriborType.АИНК_90:
                    Writer = new Aink90Writer();
                    size = 48;
                    Ains_Sums.Add(new AinkSpectr("Sum channels", 1, size, Color.Red, "Suml20"));
                    Ains_Sums.Add(new AinkSpectr("Cb137 Spec", 49, size, Color.Green, "Cb137"));
                    break;
                case AinkPriborType.АИНК_36:
                    Writer = new Aink36Writer();
                    size = 21;
                    Ains_Sums.Add(new AinkSpectr("Cb137 Spec", 43, size, Color.Blue, "Suml20"));
                    Ains_Sums.Add(new AinkSpectr("K40 Spec", 22, size, Color.Green, "Cb137"));
                    Ains_Sums.Add(new AinkSpectr("Sum channels", 1, size, Color.Red, "Suml21"));
                    break;
                case AinkPriborType.АИНК_43:
                    Writer = new Aink43Writer();
                    size = 20;
                    Ains_Sums.Add(new AinkSpectr("Sum channels", 1, size, Color.Red, "Suml20"));
                    Ains_Sums.Add(new AinkSpectr("Cb137 Spec", 21, size, Color.Green, "Cb137"));
                    break;
            }
            foreach (var item in Ains_Sums)
            {
                FORM.Graph.AddCurve(item.Name, item.Size, item.Color);
                if (cfg.ShowAccum)
                    FORM.Graph.AddCurve(item.AccumCurveName, item.Size, item.Color);
            }
            // The X axis spans one spectrum length, since every spectrum of a type has the same
            // size.
            FORM.Graph.GraphPane.XAxis.Scale.Max = size;
            base.OLD_PrepareForm();
        }
        public AinkConfig cfg
        {
            get { return (AinkConfig)Config; }
        }

        /// <summary>
        /// Each spectrum reads the frame, accumulates it and, while saving, records it at the
        /// frame's depth. The form then shows the new sums, and only after that does the writer get
        /// the raw frame.
        /// </summary>
        void ProcessFrame(PluginParams a)
        {
            foreach (var item in Ains_Sums)
            {
                item.ReadData(a.DataB);
                item.Accumulate();
                if (cfg.ShowAccum && item.AccumCount >= Sp43Size)
                    item.ClearAccumulated();
                if (OLD_Saving)
                    item.RecordSpectr(a.Param.Depth_CM);
            }
            FORM.SetSum(Ains_Sums);
            if (OLD_Saving)
                Writer.AddData(a);
        }

        private void InitDevice(PluginParams a)
        {
            base.OLD_OnStart(a);
            OLD_PrepareForm();
            OLD_MainForm.Show();
        }

        public override void OLD_OnStop(PluginParams prm)
        {
            try
            {
                base.OLD_OnStop(prm);
                cfg.Save(OLD_ConfigFileName);
            }
            catch (Exception e) { throw e; }
        }


        /// <summary>
        /// A missing or unreadable config file falls back to a default AinkConfig.
        /// </summary>
        public override void OLD_Initalize()
        {
            base.OLD_Initalize();
            try
            { Config = PluginConfig.FromFile(OLD_ConfigFileName, typeof(AinkConfig)); }
            catch { Config = new AinkConfig(); }
        }


        /// <summary>
        /// Setup waits for the next redraw, because that is where the device type is read from
        /// ModB.
        /// </summary>
        public override void OLD_OnStart(PluginParams prm)
        {
            NEED_INIT = true;
        }

        public override void OLD_OnStartSaving(PluginParams prm)
        {
            base.OLD_OnStartSaving(prm);
            // The spectrum files and the writer file share one dated folder and base name.
            // Spectrum files end in each spectrum's extension, and the writer file ends in the
            // device name.
            string today = OLD_WorkPath + StringExtentions.GetDateString(true);
            Directory.CreateDirectory(today);

            foreach (var item in Ains_Sums)
            {
                item.FileName = today + "ReportsAinkAB.ss" + item.FileExtantion;
                item.StartRecord();
            }

            Writer.Clear();
            Writer.AddHeaderString("<AINK_AB_TYPE=" + Name);
            Writer.AddHeaderString("Начата запись АВ");
            Writer.AddHeaderString("SAVE_START_TIME=");
            Writer.AddHeaderString("Записаны координаты поиска АВ");
            Writer.FileName = today + "ReportsAinkAB.ss" + Name;
            // Set last, so ProcessFrame records nothing before the file names and header are in
            // place.
            OLD_Saving = true;
        }

        public override void OLD_OnStopSaving(PluginParams prm)
        {
            base.OLD_OnStopSaving(prm);
            // Cleared before the files are closed, so a later redraw does not append to them.
            OLD_Saving = false;
            foreach (var item in Ains_Sums)
                item.StopRecord();
            Writer.Write();
        }

        public override void OLD_OnTimer(PluginParams prm)
        {
            base.OLD_OnTimer(prm);
            OLD_OnRedraw(prm);
        }
        public override void OLD_OnFrameReceived(PluginParams prm)
        {
            DataBsize = prm.Param.Depth_CM;
            if (DONT_FILL)
                return;
            if (ErorOccured)
                return;
            // Sends the form the last two entries of DataB, given the 128-value size set in the
            // constructor.
            OLD_SetFormParamInvoked(new int[] { prm.DataB[126], prm.DataB[127] });
            MY_BUF.Add(prm);
        }
        public unsafe override void OLD_OnRedraw(PluginParams prm)
        {
            if (ErorOccured)
                return;
            int* TT1 = (int*)(void*)(IntPtr)prm.ModB;
            if (!NEED_INIT)
                return;
            if (DONT_FILL)
            {
                // The first int at ModB gives the device type; any unknown value falls back to
                // АИНК_90.
                AINK_TYPE = (AinkPriborType)(*TT1);
                switch (AINK_TYPE)
                {
                    case AinkPriborType.АИНК_90:
                    case AinkPriborType.АИНК_43:
                    case AinkPriborType.АИНК_36:
                        break;
                    default:
                        AINK_TYPE = AinkPriborType.АИНК_90;
                        break;
                }
                InitDevice(prm);
                DONT_FILL = false;
            }
            // Works on a copy and clears the queue, so frames queued afterwards wait for the next
            // redraw.
            PluginParams[] MyBufAdd = MY_BUF.ToArray();
            MY_BUF.Clear();
            for (int r = 0; r < MyBufAdd.Length; r++)
            {
                var item = MyBufAdd[r];
                ProcessFrame(item);
            }
            IntPtr Data = prm.Calc;
            float* Xys = (float*)Data.ToPointer();
            int j = 0;
            foreach (var item in Ains_Sums)
            {
                FORM.Graph.DrawCurve(item.Name, item.Data);
                FORM.Graph.DrawCurve(item.AccumCurveName, item.AccumData);
                FORM.Graph.UpdateCurves();

                // Sums go into Calc from index 10 in spectrum order; for АИНК_36 they fill indices
                // 10, 11 and 12.
                Xys[10 + j] = item.GetSum();
                j++;
            }
        }
    }
}
