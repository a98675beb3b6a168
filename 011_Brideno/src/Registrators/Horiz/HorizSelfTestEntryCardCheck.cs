/*
 * A self-test entry that passes all six values, delay included, to the base constructor and
 * overrides RunTest.
 */
namespace Brideno.Registrators.Horiz
{
	public class HorizSelfTestEntryCardCheck : HorizSelfTestEntry
	{
		public HorizSelfTestEntryCardCheck(int cmd, string desc, string node, string ok, string err, int delay)
			: base(cmd, desc, node, ok, err, delay)
		{
		}

		public override string RunTest(HorizRegistrator horiz, SelfTextItemControl c)
		{
			return null;
		}
	}
}
