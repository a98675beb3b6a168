/*
 * For each spectrum of the entry's own planshet, adds StartWord to the SpectrStart of the
 * same-named spectrum in the planshet passed in.
 */
using System.Linq;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class CombiGKSAsmAutoEntry : AsmAutoDetectEntry
    {
        public override void PrepareAsmPlt(Planshet asmPlt)
        {
            // With no entry or planshet attached, asmPlt stays unchanged; a name listed twice here
            // shifts its match twice.
            if (PltEntry != null && PltEntry.Planshet != null)
                foreach (var sp in PltEntry.Planshet.Spectrs)
                {
                    // Only the first same-named spectrum in asmPlt is shifted.
                    var spc = asmPlt.Spectrs.FirstOrDefault(a => a.Name == sp.Name);
                    if (spc != null)
                        spc.SpectrStart += StartWord;
                }
        }
    }
}
