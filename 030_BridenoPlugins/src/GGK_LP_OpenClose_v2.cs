/*
 * Supplies GGK_LP_OpenClose with the same close, open, motor off and motor on codes that
 * Kaskad2GGKPOpenClose uses.
 */
namespace Brideno.Plugins
{
	using Brideno;

	public class GGK_LP_OpenClose_v2 : GGK_LP_OpenClose
	{
		public override int CloseCode
		{
			get { return 10990; }
		}

		public override int OpenCode
		{
			get { return 10973; }
		}

		public override int MotorOffCode
		{
			get { return 10939; }
		}

		public override int MotorOnCode
		{
			get { return 10837; }
		}
	}
}
