/*
 * A frame-based self-test whose DoCheck override returns true for every frame.
 */
using System.Windows.Forms;

namespace Brideno.Registrators.Horiz
{
	public class HorizSelfTestEntryTok : HorizSelfTestEntryExternal
	{
		public override bool DoCheck(HorizInfoFrame f)
		{
		return true;
		}
	}
}
