/*
 * Derives the lever state and an error flag from named channels, with its own close and open codes
 * and PermanentCmd on.
 */
namespace Brideno.Plugins
{
	public class KaskadMKMBKOpenClose : KaskadOpenClose
	{
		protected override bool PermanentCmd => true;

		public override int CloseCode => 59397;

		public override int OpenCode => 59552;

		public override KaskadLevState GetLevState(RegistredData data)
		{
			string text = "ОТКРЫТО";
			if (!data.Chanels.ContainsKey(text))
			{
				return KaskadLevState.X;
			}
			// The value is truncated to int: 4 is Close, 8 is Open, and anything else is X.
			switch ((int)data.Chanels[text])
			{
				case 4:
					return KaskadLevState.Close;
				case 8:
					return KaskadLevState.Open;
				case 12:
					return KaskadLevState.X;
				default:
					return KaskadLevState.X;
			}
		}

		public override bool ISErr(RegistredData data)
		{
			// A missing or nonzero "ОШ" channel reports an error.
			if (!data.Chanels.ContainsKey("ОШ"))
			{
				return true;
			}
			if (data.Chanels["ОШ"] != 0.0)
			{
				return true;
			}
			return false;
		}
	}
}
