/*
 * Holds the exchange parameters and the overall polling cycle, in milliseconds, as one
 * XML-serializable settings object.
 */
namespace Brideno.Plugins
{
    public class KaskadAsmUniversalParams : XmlSerrializedObject
    {
        [GDisplayName("Параметры обмена")]
        public KaskadAsmUniversalAsmItemParams AsmItemParams { get; set; }
        
        [GDisplayName("Общий цикл опроса, мс")]
        public int Cycle { get; set; }
        
        /// <summary>
        /// A fresh instance starts with an exchange block rather than null.
        /// </summary>
        public KaskadAsmUniversalParams()
        {
            this.AsmItemParams = new KaskadAsmUniversalAsmItemParams();
        }

        /// <summary>
        /// Returns a default instance built by the constructor above.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return new KaskadAsmUniversalParams();
        }
    }
}
