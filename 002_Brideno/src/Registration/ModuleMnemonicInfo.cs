/*
 * Holds a module name paired with its mnemonic as two plain read-write properties, with no
 * validation, so either value may be null.
 */
namespace Brideno.Registration
{
    public class ModuleMnemonicInfo
    {
        private string moduleName;

        private string mnemonic;

        /// <summary>
        /// moduleの名前
        /// </summary>
        public string ModuleName { get { return this.moduleName; } set { this.moduleName = value; } }
        /// <summary>
        /// 略名
        /// </summary>
        public string Mnemonic { get { return this.mnemonic; } set { this.mnemonic = value; } }
    }
}
