/*
 * Base plugin holding an ordered list of SovaAsmProc processors that derived plugins fill in their
 * constructors.
 */
using System.Collections.Generic;

namespace Brideno.Plugins
{
	public class SovaAsm : BasePlugin
	{
		protected List<SovaAsmProc> Procs;

		public SovaAsm()
		{
			Procs = new List<SovaAsmProc>();
		}

		private void InitProcs()
		{
		}

		public override void RegistratorConnected()
		{
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
		}

		public override void BeforeGetSerialNumbers()
		{
		}
	}
}
