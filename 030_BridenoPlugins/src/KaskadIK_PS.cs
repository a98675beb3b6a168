/*
 * Behaves as KaskadIK but addresses the tool at 24624.
 */
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
namespace Brideno.Plugins 
{
    public class KaskadIK_PS : KaskadIK
    {
        public override int ToolAdress => 24624;
    }
}
