/*
 * Supplies fixed command codes and channel strings to the Kaskad2GGKPOpenClose base class by
 * overriding its properties. Every value is a constant, so how the codes and channel strings are
 * used is decided by the base class.
 */
using Brideno;

namespace Brideno.Plugins
{
	public class GGK_LP_OpenClose : Kaskad2GGKPOpenClose
	{
		public override int CloseCode
		{
			get
			{
				return 10478;
			}
		}

		public override int OpenCode
		{
			get
			{
				return 10461;
			}
		}

		public override string MotorCh
		{
			get
			{
				return "CH010203";
			}
		}

		public override string LevStateCh
		{
			get
			{
				return "CH0{CH01+3}0{CH07+3}";
			}
		}

		public override string ErrCh
		{
			get
			{
				return "ERRCH01050607";
			}
		}



		public override int MotorOffCode
		{
			get
			{
				return 10427;
			}
		}

		public override int MotorOnCode
		{
			get
			{
				return 10325;
			}
		}

		public GGK_LP_OpenClose()
		{
		}

	}
}
