using System.IO.Ports;
using Brideno.Standard;
using static Brideno.Standard.CommonFunctions;
using Brideno;

namespace Brideno.Plugins
{
    public class KspimAsmUniversal : KaskadAsmUniversal
    {
        private static KspimAsmUniversal _instance = null;  //статическое поле для хранения экземпляра класса

        /// <summary>
        /// The cascade unit's own driver; the base class supplies all other behaviour.
        /// </summary>
        protected override string BaseDriver { get; } = _("EboxKSPIM"); // каскадное устройство KSPIM
        /// <summary>
        /// Драйвера, которые надо подгружать автоматически, вместе с плагином
        /// </summary>
        protected override string[] BaseLib { get; } = new[] { _("EboxASMUniversal") };

        /// <summary>
        /// Names the settings panel shown for this unit.
        /// </summary>
        protected override string PrmPanelName { get; } = _("KSPIM_Parameters");

        public KspimAsmUniversal() : base()
        {
        }            
    } // End of class
} // End of namespace
