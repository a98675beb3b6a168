/*
 * Reuses Kaskad2GGKPOpenClose unchanged except for its close, open and motor command codes.
 */
namespace Brideno.Plugins
{
	public class Kaskad2GGKPOpenClose_28 : Kaskad2GGKPOpenClose
	{
		public override int CloseCode => 10478;

		public override int OpenCode => 10461;

		public override int MotorOnCode => 10325;

		public override int MotorOffCode => 10427;
	}
}
