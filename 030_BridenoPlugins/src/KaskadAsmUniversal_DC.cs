/*
 * Variant of KaskadAsmUniversal that overrides only its driver name and library descriptor,
 * inheriting all other behaviour.
 */
namespace Brideno.Plugins
{
    public class KaskadAsmUniversal_DC : KaskadAsmUniversal
    {
        #region Для производного класса
        protected override string BaseDriver { get { return "kaskad_universal_dc"; } }
        protected override string[] BaseLib { get { return new string[] { "Brideno : Plugins.KaskadAsmUniversal_DC : 0" }; } }
        #endregion
    }
}
