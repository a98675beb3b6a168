/*
 * Asm entry kinds, with Russian display names held in Description attributes.
 */
using System.ComponentModel;

namespace Brideno.Dialogs.Registration
{
	public enum AsmEntryType
    {
		[Description("Планшет")]
		Planshet,
		[Description("Адаптер")]
		Adapter
	}
}
