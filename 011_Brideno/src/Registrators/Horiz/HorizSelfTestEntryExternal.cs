/*
 * Base for self-tests judged on a HorizInfoFrame. Subclasses override GetDataFrame, which takes
 * the registrator and control, and DoCheck, which returns a verdict on a frame. DoCheck returns
 * true here.
 */
using System.Windows.Forms;

namespace Brideno.Registrators.Horiz
{
	public class HorizSelfTestEntryExternal : HorizSelfTestEntry
	{
		protected string Detals;
		public virtual bool DoCheck(HorizInfoFrame f)
		{
		return true;
		}

		protected virtual HorizInfoFrame GetDataFrame(HorizRegistrator horiz, SelfTextItemControl c)
		{
		return null;
		}

		public override string RunTest(HorizRegistrator horiz, SelfTextItemControl c)
		{
		return null;
		}



	}
}
