/*
 * SovaAsm processor with module code 0 and null name and mnemonic; SovaAsm_2014 adds it third.
 */
using System.Collections.Generic;

namespace Brideno.Plugins
{
	public class Sova_STI : SovaAsmProc
	{
		public override void FillChannels(Dictionary<int, string> ch)
		{
		}

		public override int ModuleCode => 0;

		public override string ModuleName => null;

		public override string Mnemonic => null;

		public Sova_STI()
		{
		}
	}
}
