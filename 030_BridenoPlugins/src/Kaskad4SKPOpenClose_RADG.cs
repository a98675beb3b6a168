/*
 * Keeps the Kaskad4SKPOpenClose logic but with other command codes and a different lever-state
 * encoding.
 */
namespace Brideno.Plugins
{
	public class Kaskad4SKPOpenClose_RADG : Kaskad4SKPOpenClose
	{
		public override int CloseCode => 4098;

		public override int OpenCode => 4097;

		public override KaskadLevState GetLevState(RegistredData data)
		{
			string text = "ОТКРЫТО";
			if (!data.Chanels.ContainsKey(text))
			{
				return KaskadLevState.X;
			}
			// Here 1 is Close, 2 is Open, and 0 or any other value is X.
			switch ((int)data.Chanels[text])
			{
				case 0:
					return KaskadLevState.X;
				case 1:
					return KaskadLevState.Close;
				case 2:
					return KaskadLevState.Open;
				default:
					return KaskadLevState.X;
			}
		}
	}
}
