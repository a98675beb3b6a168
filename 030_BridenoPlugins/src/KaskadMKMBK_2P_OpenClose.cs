/*
 * Keeps the KaskadMKMBKOpenClose behaviour but sends a different open code.
 */
namespace Brideno.Plugins
{
	public class KaskadMKMBK_2P_OpenClose : KaskadMKMBKOpenClose
	{
		public override int OpenCode
		{
			get
			{
				return 59402;
			}
		}
	}
}
