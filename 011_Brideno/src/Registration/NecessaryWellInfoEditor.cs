/*
 * Declares an empty editor class with only a parameterless constructor.
 */
namespace Brideno.Registration
{
	public class NecessaryWellInfoEditor
	{
		public NecessaryWellInfoEditor()
		{
		}
	}
}
