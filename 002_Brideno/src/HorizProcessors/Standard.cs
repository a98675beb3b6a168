/*
 * Leaves record data unchanged, keeping every base class default.
 */
namespace Brideno.HorizProcessors
{
	public class Standard : HorizDataProcessor
	{
		public override void ProcessData(RegData rd, HorizDeviceSettings s)
		{
		}
	}
}
