using Brideno.Registration;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    /// <summary>
    /// ПЗУ прибора
    /// </summary>
    public class Drameno_AKC_44C : Drameno_Akc73
    {

        /// <summary>
        /// Inherits all block handling of Drameno_Akc73 and changes only the name.
        /// </summary>
        public override string DevName => "АКС-44 (20026)";

        public Drameno_AKC_44C()
        {
        }
    }
}
