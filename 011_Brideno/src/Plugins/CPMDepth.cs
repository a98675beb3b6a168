/*
 * A BasePlugin whose overrides supply no side panel control and do nothing when activated or when
 * an interval is written.
 */
using System.Windows.Forms;
using Brideno.Plugins;
using Brideno.Registration;

namespace Brideno.Plugins
{
	public class CPMDepth : BasePlugin
	{
		static CPMDepthControl cpmu = null;

		public override object GetSidePanelControl()
		{
			return null;
		}

		public override void Activate(string argument,Brideno.Registration.Planshet plt, PriborConfig cfg)
		{
		}

		public override void WritingInterval(string fileName, Brideno.Registration.IntervalInfo info, Brideno.Registration.RecSession session)
		{
		}
	}
}
