/*
 * Plugin whose static state is one shared configuration, built by the static constructor, plus a
 * control-activated flag; InitializeStatics resets both.
 */
using Brideno.Properties;
using System.Windows.Forms;
using Utils;

namespace Brideno.Plugins
{
	public class TSM_2_120 : BasePlugin
	{
		private static TSM_2_120_Config config;

		private static TSM_2_120Control control;

		private static bool controlActivated;

		public TSM_2_120_Gains_Control AcControl;

		private bool activated;

		public static TSM_2_120_Config Config
		{
			get
			{
				return config;
			}
		}

		public static bool FullMode
		{
			get;
			set;
		}

		static TSM_2_120()
		{
			InitializeStatics();
		}

		/// <summary>
		/// Replacing the config gives it all defaults, and clearing controlActivated makes the
		/// control count as not yet activated.
		/// </summary>
		internal static void InitializeStatics()
		{
			config = new TSM_2_120_Config();
			controlActivated = false;
		}
	}
}
