/*
 * Keeps planshet particles that have a long spectrum and an acoustic with A equal to 1, and
 * records their count in both ta_spec and particleCount. ProcessData then scales each spectrum by
 * the coefficients Analysis.FindKoef derives from its own data, and it sums LineDataNet as 16-bit
 * words.
 */
using System.Linq;
using Brideno.Registration;
using Brideno.Data;
using Brideno;
using Brideno.Helpers;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class GksAsmAutoEntry : AsmAutoDetectEntry
    {
        private int particleCount;
        private int processedCount;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void PrepareAsmPlt( Planshet asmPlt )
        {
            if( feed != null )
            {
                particles = asmPlt.Particles.Where( x => x.Spectr != null && x.Spectr.Where( y => y != null && y.LineData != null && y.LineData.Length > 100 ).Any() ).ToList();
                if( particles.Any() )
                {
                    particles.RemoveAll( x => x.Acoustics == null || !x.Acoustics.Exists( a => a.A == 1 && a.Data != null && a.Data.Length > 0 ) );
                    int n = particles.Count;
                    ta_spec.SpecCount = n;
                    particleCount = n;
                    ta_spec.Fill();
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ProcessData(RegData raw)
        {
            foreach(Spectr spec in raw.spectrs)
            {
                // When FindKoef yields null the line data stays unscaled.
                spec.SpecKoef = Analysis.FindKoef(spec.LineData);
                for(int i = 0; i < spec.LineData.Length; ++i)
                {
                    if (spec.SpecKoef != null)
                    {
                        spec.LineData[i] = spec.LineData[i] * (float)spec.SpecKoef[i];
                    }
                }
                ushort crc_res = 0;
                for(int i = 0; i < spec.LineData.Length; i += 2)
                {
                    // Each pair of bytes is read low byte first, so bytes 0x34 and 0x12 give
                    // 0x1234; the ushort sum wraps modulo 65536, and LineDataNet needs at least as
                    // many bytes as LineData has values, rounded up to an even count.
                    ushort val = (ushort)(spec.LineDataNet[i] + (spec.LineDataNet[i + 1] << 8));
                    crc_res += val;
                }
            }
        }
    }
}
