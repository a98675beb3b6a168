/*
 * Sizes frames for spectra and acoustic waves, and rebuilds a 68-byte header in each spectrum's
 * LineDataNet. PrepareAsmPlt does not filter particles; it counts those already in the inherited
 * list and sets the frame sizes and totals from base fields. ProcessData finds the particle behind
 * each spectrum, reduces its summed lines to 64 bytes plus a checksum, and writes them into
 * LineDataNet. Both MakeWaveProps methods number acoustics from one shared waveIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brideno.Registration;
using System.Windows.Forms;
using Brideno;
using Brideno.Helpers;
using Brideno.Data;

namespace Brideno.Plugins
{
    public class MakAsmAutoEntry : AsmAutoDetectEntry
    {
        public const int WaveOffset = 2;
        public const int FullWaveSize = 950;
        /// <summary>
        /// waveIndex is only ever incremented here, so the numbering carries on across calls of
        /// both MakeWaveProps methods.
        /// </summary>
        private int waveIndex;
        public int FullFrameSize { get; set; }

        public MakAsmAutoEntry()
            : base()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void PrepareAsmPlt(Planshet asmPlt)
        {
            // Reads the particles list as it already stands, so that list must be filled before
            // this runs.
            bool hasSpectrs = particles.Where(x => x.Spectr != null && x.Spectr.Where(y => y != null && y.LineData != null && y.LineData.Length > 100).Any()).Count() > 0;
            if (hasSpectrs)
            {
                ta_spec.SpecCount = particles.Where(x => x.Spectr != null && x.Spectr.Where(y => y != null && y.LineData != null && y.LineData.Length > 100).Any()).Count();
                FrameSize = spectrCount - asmPlt.SkipEnd;
                // With any A equal to 1, the size is 950, doubled when SuPone is nonzero, times
                // waveCount, and doubled again when PhaseSetup exceeds 1: SuPone 1, waveCount 3
                // and PhaseSetup 2 give 11400; otherwise the size is fixed at 640.
                if (particles.Exists(x => x.Acoustics != null && x.Acoustics.Exists(a => a.A == 1)))
                    FullFrameSize = ((asmPlt.SuPone != 0 ? MakAsmAutoEntry.FullWaveSize * 2 : MakAsmAutoEntry.FullWaveSize) * waveCount * (asmPlt.PhaseSetup > 1 ? 2 : 1));
                else
                    FullFrameSize = ((64 * 4 + 64) * 2);
                ta_spec.Fill();
                TotalFrameCount = frameCount;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ProcessData(RegData raw)
        {
            if (raw.spectrs.Length == 0)
                return;

            foreach (Spectr spec in raw.spectrs)
            {
                if (spec.LineData == null)
                {
                    continue;
                }
                // The spectrum's lineCorrector plus lineCounter indexes particles, so the sum must
                // lie within the list.
                Particle particle = particles[spec.lineCorrector + spec.lineCounter];
                spec.SpecKoef = Analysis.FindKoef(particle.Spectr.First(x => x != null && x.LineData != null).LineData);

                      Line[]   Line0                  = new Analysis().ParseDLFWord2(spec.SpecKoef);
                      int[]   fullSpec                 = Line0.Select(l => (int)l.LineData.Sum()).ToArray();
                // Each line's sum becomes four bytes; Array.Copy below throws unless there are at
                // least 16 lines, that is, 64 bytes.
                byte[]   specData=fullSpec.SelectMany(d => BitConverter.GetBytes(d)).ToArray();

                byte[] sp = new byte[128];
                Array.Copy(specData, 0, sp, 0, 64);
                for (int j = 0; j < 64; j += 4)
                {
                    int _1 = (((int)sp[j + 3]) << 24);
                    int _2 = (((int)sp[j + 2]) << 16) & 0xff0000;
                    int _3 = (((int)sp[j + 1]) << 8) & 0xff00;
                    int _4 = (int)sp[j];
                    // Each group of four bytes is read low byte first and divided by 256, and the
                    // byte keeps the low 8 bits: bytes 0x00, 0x05, 0x00, 0x00 give 1280 / 256 = 5;
                    // the other three bytes of the group stay as they were.
                    sp[j] = (byte)((_1 + _2 + _3 + _4) / 256);
                }
                byte chksum = 0;
                for (int j = 0; j < 64; j++)
                    chksum += sp[j + 0];
                for (int j = 64; j < 68; j++)
                    spec.LineDataNet[j] = chksum;
                for (int j = 0; j < 64; j++)
                    spec.LineDataNet[j] = sp[j];


                ushort crc_res = 0;
                for (int j = 0; j < spec.LineData.Length; j += 2)
                {
                    ushort val = (ushort)((spec.LineDataNet[j]) + (spec.LineDataNet[j + 1] << 8));
                    crc_res += val;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MakeWaveProps8Ms(int len, List<Acoustic> list)
        {
            foreach (Acoustic a in list)
            {
                // The post-increment gives each acoustic the current index and advances it for the
                // next one.
                int j = waveIndex++;
                LogValues(a, j);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MakeWaveProps(int len, List<Acoustic> list)
        {
            foreach (Acoustic a in list)
            {
                int j = waveIndex++;
                LogValues(a, j);
            }
        }
    }
}
