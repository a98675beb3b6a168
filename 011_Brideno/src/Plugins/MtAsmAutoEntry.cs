/*
 * Passes both of its constructors straight through to AsmAutoDetectEntry and overrides ReceiveErr,
 * so that any received data is answered with true; everything else is inherited unchanged.
 */
using Brideno.Registration;
using Brideno.Data;
using Brideno;
using Brideno.Helpers;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MtAsmAutoEntry : AsmAutoDetectEntry
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MtAsmAutoEntry()
            : base()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MtAsmAutoEntry(int adr, int len, bool ok, PltAsmEntry plt)
            : base(adr, len, ok, plt)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool ReceiveErr( RegistredData d)
        {
            // The argument is never read, so even a null value gets true.
            return true;
        }
    }
}
