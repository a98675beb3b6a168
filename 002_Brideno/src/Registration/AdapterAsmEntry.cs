/*
 * Describes an adapter piece of an assembly. It adds only an editable name, preset by the
 * constructor, and reports that name as its entry name.
 */
namespace Brideno.Registration
{
    /// <summary>
    /// Фрагмент сборки, предсавляющий адаптер
    /// </summary>
    public class AdapterAsmEntry : AsmEntry
    {
        private string name;

        public AdapterAsmEntry()
        {
            this.Name = "Адаптер";
        }
       
        /// <summary>
        /// Название
        /// </summary>
        [GDisplayName("Название")]
        public string Name { get { return name; } set { if (name == value) return; name = value; } }

        /// <summary>
        /// Returns the current Name, so ToString inherited from AsmEntry shows the adapter's name.
        /// </summary>
        public override string GetName()
        {
            return Name;
        }
    }
}
