/*
 * Overrides the base open/close logic with fixed command codes for close, open, motor off and
 * motor on.
 */
namespace Brideno.Plugins
{
	using Brideno;

	public class GGK_LP_OpenClose_28 : GGK_LP_OpenClose
	{
		public override int CloseCode
		{
			get { return 10478; }
		}

		public override int OpenCode
		{
			get { return 10461; }
		}

		public override int MotorOffCode
		{
			get { return 10427; }
		}

		public override int MotorOnCode
		{
			get { return 10325; }
		}
	}
}
