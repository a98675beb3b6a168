/*
 * Subclass that adds nothing, so it behaves exactly as AKC_GGKLP under its own type name.
 */
using System.Windows.Forms;

using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Brideno.Plugins;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class AKC_NPF : AKC_GGKLP
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AKC_NPF()
        {
        }
    }
}
