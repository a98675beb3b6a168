/*
 * Plugin settings holding a settable noise gain value.
 */
using Brideno.Plugins;

namespace Brideno.Plugins
{
	public class TSM_2_120_Config : PluginConfig
	{
		private double NoiseTestLevel;

		public double NoiseGain
		{
			get;
			set;
		}

		public TSM_2_120_Config()
		{
		}
	}
}
