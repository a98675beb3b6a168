/*
 * Decodes status exactly as PrifilemerStatus does.
 */
namespace Brideno
{
	// СКПУ 4.0
	public class SKPU4Status : PrifilemerStatus
	{
		public override string GetStatus(ushort[] data)
		{
			return base.GetStatus(data);
		}
	}
}
