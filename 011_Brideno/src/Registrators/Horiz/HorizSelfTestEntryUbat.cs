/*
 * A frame-based self-test that overrides both GetDataFrame and DoCheck. DoCheck returns true, and
 * GetDataFrame returns null.
 */
using System.Windows.Forms;

namespace Brideno.Registrators.Horiz
{
	public class HorizSelfTestEntryUbat : HorizSelfTestEntryExternal
	{
		protected override HorizInfoFrame GetDataFrame(HorizRegistrator horiz, SelfTextItemControl c)
		{
		return null;

		}

		public override bool DoCheck(HorizInfoFrame f)
		{
		return true;
		}
		
	}
}
