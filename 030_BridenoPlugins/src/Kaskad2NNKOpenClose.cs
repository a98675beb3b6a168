/*
 * Reuses Kaskad2GGKPOpenClose with its own four command codes and its own channel names for error,
 * motor and lever state.
 */
namespace Brideno.Plugins
{
	public class Kaskad2NNKOpenClose : Kaskad2GGKPOpenClose
	{
		public override int CloseCode => 20718;

		public override int OpenCode => 20701;

		public override int MotorOnCode => 20565;

		public override int MotorOffCode => 20667;

		public override string ErrCh => "ХИМЗАЩИТА";

		public override string MotorCh => "ТЭНЫ";

		public override string LevStateCh => "ТРЕЩИНА";
	}
}
