/*
 * Output of Sgr.Calculate; its calculators fill these properties on one shared instance.
 */
namespace BeldeDor {
	public class SgrResult {
		public double AmChannel { get; set; }

		public double Potassium { get; set; }
		public double Uranium { get; set; }
		public double Thorium { get; set; }
		public double IntegralGammaRay { get; set; }

		public double Voltage { get; set; }
	}
}
