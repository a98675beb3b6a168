/*
 * Settings holder derived from PluginConfig in which each property reads and writes one private
 * field with no validation or range checks. The fields cover a GKS test flag, a time value, a GKS
 * gain, an ISGKS test flag, an ISNGKS generator flag and three ISNGKS integers. SendComand and the
 * constructor take no action.
 */
namespace Brideno.Plugins
{
	public class GKS_ISNGKS_Config : PluginConfig
	{
		private bool gksTest;

		private int time;

		private int gksGain;

		private bool isgksTest;

		private bool isngksGenerator;

		private int isngksKoef;

		private int isngksPorog;

		private int isngksDalay;

		public bool GKSTest
		{
			get
			{
				return gksTest;
			}
			set
			{
				gksTest = value;
			}
		}

		public int Time
		{
			get
			{
				return time;
			}
			set
			{
				time = value;
			}
		}

		public int GksGain
		{
			get
			{
				return gksGain;
			}
			set
			{
				gksGain = value;
			}
		}

		public bool ISGKS_Test
		{
			get
			{
				return isgksTest;
			}
			set
			{
				isgksTest = value;
			}
		}

		public bool ISNGKS_Generator
		{
			get
			{
				return isngksGenerator;
			}
			set
			{
				isngksGenerator = value;
			}
		}

		/// <summary>
		/// Any int, including zero or negatives, is stored exactly as given, and the same holds for
		/// the Porog and Dalay setters.
		/// </summary>
		public int ISNGKS_Koef
		{
			get
			{
				return isngksKoef;
			}
			set
			{
				isngksKoef = value;
			}
		}

		public int ISNGKS_Porog
		{
			get
			{
				return isngksPorog;
			}
			set
			{
				isngksPorog = value;
			}
		}

		public int ISNGKS_Dalay
		{
			get
			{
				return isngksDalay;
			}
			set
			{
				isngksDalay = value;
			}
		}

		public void SendComand()
		{
		}

		public GKS_ISNGKS_Config()
		{
		}
	}
}
