/*
 * Assembly list entry for an adapter, identified only by its editable Name.
 */
using System.Windows.Forms;

namespace Brideno.Registration
{
    //Адаптер на сборке
    public class AdapterAsmEntry : AsmEntry
    {
        [GDisplayName("Название")]
        public string Name { get; set; }

        //Получить название сборки/прибора
        public override string GetName()
        {
            // Returns null when Name is unset; AsmEntry.ToString shows this same value.
            return Name;
        }
    }
}
