/*
 * Collects spectra passed to Add, tracking the first and last depth, then on Stop resamples them
 * onto an evenly spaced depth grid and writes them as LIS frames. Start must run first: it opens
 * the writer, loads the layout template named by LisTemplate and clears earlier spectra. Each
 * frame is a fixed-size byte block whose fields sit at offsets looked up by mnemonic in the
 * template.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brideno;

namespace Brideno.Plugins
{
    public class LISRecorder

    {
        string lisTemplate;
        public string LisTemplate
        {
            get { return lisTemplate; }
            set { lisTemplate = value; }

        }
        LISReader template;
        List<RegistedSpectrs> ls;
        LISWriter lw;
        /// <summary>
        /// Raised by 10000 before each frame, so the first frame gets 110000 in CADR; Start does
        /// not reset it, so it keeps rising across recordings.
        /// </summary>
        int tonageStep = 100000;
        public float STIM;
        int Stop_Depth = 0, Start_depth = 0;
        public int Step = 10;
        /// <summary>
        /// While true, the next Add sets both start and stop depth to that spectrum's depth.
        /// </summary>
        bool initialized = true;

        public void Start(string fileName)

        {
            lw = new LISWriter(fileName);
            PrepareTemplate();
            ls.Clear();
            Start_depth = Stop_Depth = 0;
            initialized = true;
        }

        /// <summary>
        /// Linear scan for the smallest absolute depth difference; the strict comparison keeps the
        /// earlier entry on ties. An empty list makes ls[0] throw.
        /// </summary>
        RegistedSpectrs FindBestShot(int depth)
        {
            int pos = 0;
            int distant = int.MaxValue;
            for (int i = 0; i < ls.Count; i++)
            {
                int d1 = Math.Abs(depth - ls[i].Depth_CM);
                if (d1 < distant)
                {
                    pos = i;
                    distant = d1;
                }
            }
            return ls[pos];
        }

        byte[] MakeFrame(int depth)
        {
            BinaryWriter bw;

            tonageStep += 10000;
            byte[] block128 = new byte[lw.Block64Data.DataSize];
            MemoryStream ms = new MemoryStream(block128);
            bw=new BinaryWriter(ms);
            // Each field is written at its template offset; integers are byte-swapped with
            // LIS.Swap and floats converted with IEEEfloat2LIS.
            ms.Seek(template.GetMnemonicPosition("SPEC"),SeekOrigin.Begin );
            byte[] spect = FindBestShot(depth).GetBytes();
            ms.Write(spect,0,spect.Length);
            ms.Seek(template.GetMnemonicPosition("DEPT"),SeekOrigin.Begin );
            bw.Write(Brideno.LIS.Swap(depth));
            ms.Seek(template.GetMnemonicPosition("CADR"),SeekOrigin.Begin );
            bw.Write(Brideno.LIS.Swap(tonageStep));
            ms.Seek(template.GetMnemonicPosition("STIM"),SeekOrigin.Begin);
            bw.Write(Brideno.LIS.IEEEfloat2LIS(100.0f));
            ms.Seek(template.GetMnemonicPosition("Tonage"), SeekOrigin.Begin);
            bw.Write(Brideno.LIS.IEEEfloat2LIS(STIM));
            return block128;
        }

        public void Stop()
        {
            // With no spectra, or all at one depth, nothing is written.
            if (Start_depth != Stop_Depth)
            {
                // Example: start 1000, stop 1105, Step 10 gives 105/10+1 = 11 frames, matching the
                // loop's depths 1000 to 1100.
                int totalframes = Math.Abs(Stop_Depth - Start_depth) / Step + 1;
                int points = lw.Block64Data.DataSize;
                byte[] block = new byte[totalframes * points];
                BinaryWriter bw = new BinaryWriter((Stream)new MemoryStream(block));
                lw.StartDepth = Start_depth;
                if (Start_depth < Stop_Depth)
                {
                    // UpDown is 255 when depth increases and 1 when it decreases.
                    lw.Block64Data.UpDown = 255;
                    for (int i = Start_depth; i <= Stop_Depth; i += Step)
                    {
                        bw.Write(MakeFrame(i));
                    }
                }
                else
                {
                    lw.Block64Data.UpDown = 1;
                    for (int i = Start_depth; i >= Stop_Depth; i -= Step)
                    {
                        bw.Write(MakeFrame(i));
                    }
                }
                lw.DataToWrite = block;
                lw.WriteLIS();
            }
        }

        public void Add(RegistedSpectrs s)
        {
            if (initialized)
            {
                Start_depth = s.Depth_CM;
                Stop_Depth = s.Depth_CM;
            }
            else
            {
                Stop_Depth = s.Depth_CM;
            }
            // Later calls only move Stop_Depth, so the direction comes from the first and last
            // spectrum, not the minimum and maximum.
            initialized = false;
            ls.Add(s);

        }

        void PrepareTemplate()
        {
            template = new LISReader(LisTemplate);
            template.Scan();

            // Needs lw, which is why Start creates the writer before calling this.
            lw.Block128Data = template.Block128Data;
            lw.Block64Data = template.Block64Data;
            lw.Block64Data.CadreStep = Step;
            lw.Block64Data.CadreStepUnits = "m";
        }
        /// <summary>
        /// Stop needs lw and template, which only Start creates.
        /// </summary>
        public LISRecorder()
        {
            ls = new List<RegistedSpectrs>();
        }

    }
}
