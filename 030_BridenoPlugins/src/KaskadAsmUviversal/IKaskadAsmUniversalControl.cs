using System.Collections.Generic;

namespace Brideno.Plugins.KaskadAsmUviversal
{
	public interface IKaskadAsmUniversalControl
	{
		void SetModuleStatuses(List<ModuleStatusItem> items);
	}
}
