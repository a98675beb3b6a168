/*
 * Reads the lever state and an error flag from named channels, and sets its own close and open
 * codes with PermanentCmd on.
 */
namespace Brideno.Plugins
{
	public class Kaskad4SKPOpenClose : KaskadOpenClose
	{
		protected override bool PermanentCmd => true;

		public override int CloseCode => 4176;

		public override int OpenCode => 4256;

		public override KaskadLevState GetLevState(RegistredData data)
		{
			string text = "ОТКРЫТО";
			if (!data.Chanels.ContainsKey(text))
			{
				return KaskadLevState.X;
			}
			// The value is cast to int: 4 is Close, 8 is Open, and anything else is X.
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
			// A missing or nonzero channel means an error.
			if (!data.Chanels.ContainsKey("ЩЕЛЬ ОТКРЫТА"))
			{
				return true;
			}
			if (data.Chanels["ЩЕЛЬ ОТКРЫТА"] != 0.0)
			{
				return true;
			}
			return false;
		}
	}
}
