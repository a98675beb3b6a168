/*
 * Lays out two wave channels of an assembled planshet from the frame size and patches one word of
 * each frame. PrepareAsmPlt derives a per-wave length from FullFrameSize (600 by default) and
 * RealStartWord. MakeWaveProps then places the acoustics named for wave 1 and wave 2 one after the
 * other behind StartWord. ProcessData clears the word at StartWord + 4 unless the high byte of
 * word 16 is 254.
 */
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Plugins
{
    public class MakAsmAutoEntry : AsmAutoDetectEntry
    {
        private int _fullFrameSize;

        public const int WaveOffset = 2;

        public const int FullWaveSize = 950;

        public int FullFrameSize
        {
            get => _fullFrameSize;
            set => _fullFrameSize = value;
        }

        public MakAsmAutoEntry()
        {
            FullFrameSize = 600;
        }

        public override void PrepareAsmPlt(Brideno.Registration.Planshet asmPlt)
        {
            // Halves the words left after RealStartWord and two more, rounding up: with
            // FullFrameSize 600 and RealStartWord 0, (600 - 0 - 2 + 1) / 2 = 299 words per wave.
            int waveLength = (FullFrameSize - RealStartWord - 2 + 1) / 2;

            // A non-positive length falls back to 2 and anything above FullWaveSize is capped at
            // 950, so the length passed on is always positive and at most 950.
            if (waveLength <= 0)
            {
                waveLength = 2;
            }

            if (waveLength > FullWaveSize)
            {
                waveLength = FullWaveSize;
            }

            MakeWaveProps(waveLength, asmPlt.Acoustics);
        }

        public override void ProcessData(RegData raw)
        {
            if (raw.DataB[16] >> 8 != 254)
            {
                raw.DataB[StartWord + 4] = 0;
            }
        }

        public void MakeWaveProps8Ms(int len, List<Brideno.Registration.Acoustic> list)
        {
            // Unlike MakeWaveProps, both waves get the same start, StartWord + 2, and a doubled
            // length of len * 2 channels, with the view end stretched to match.
            for (int i = 0; i < 2; i++)
            {
                // Matching is a lowercase substring test on Name, so every acoustic whose name
                // contains the wave text is updated.
                foreach (Brideno.Registration.Acoustic item in from acoustic in list
                                                              where acoustic.Name.ToLower().Contains("волна " + (i + 1))
                                                              select acoustic)
                {
                    item.WaveStartChannel = StartWord + 2;
                    item.WaveLengthChannel = len * 2;
                    item.EndViewMks = (int)(item.StartViewMks + item.Delta * item.WaveLengthChannel);
                }
            }
        }

        public void MakeWaveProps(int len, List<Brideno.Registration.Acoustic> list)
        {
            for (int i = 0; i < 2; i++)
            {
                foreach (Brideno.Registration.Acoustic item in from acoustic in list
                                                              where acoustic.Name.ToLower().Contains("волна " + (i + 1))
                                                              select acoustic)
                {
                    // Wave 1 starts at StartWord + 3 and wave 2 starts len words later; with len
                    // 299, wave 2 starts at StartWord + 302. EndViewMks spans len steps of Delta
                    // from StartViewMks.
                    item.WaveStartChannel = StartWord + 2 + len * i + 1;
                    item.WaveLengthChannel = len;
                    item.EndViewMks = (int)(item.StartViewMks + item.Delta * len);
                }
            }
        }
    }
}
