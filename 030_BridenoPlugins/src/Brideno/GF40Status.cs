/*
 * Turns one 16-bit status word from a channel array into readable status text. GF40Status keeps
 * the last decoded text and returns it again when the word fails its check. DoCheck lets a
 * subclass turn that check off.
 */
namespace Brideno
{
	//Прифильмер 4.0
	public class GF40Status : PrifilemerStatus
	{
		/// <summary>
		/// Index of the status word in data. The constructor sets it to 50, so arrays with 50 or
		/// fewer entries give "".
		/// </summary>
		protected int StatusChannel;
		/// <summary>
		/// When true, a word is decoded only if bits 12–15 equal 6. A subclass can override this to
		/// false.
		/// </summary>
		virtual protected bool DoCheck { get { return true; } }

		/// <summary>
		/// Last decoded text. It starts empty and is returned unchanged for rejected words.
		/// </summary>
		string status;

		public GF40Status()
		{
			StatusChannel = 50;
			status = "";
		}

		public override string GetStatus(ushort[] data)
		{

			// An index out of range returns "" without changing the stored status.
			if (StatusChannel >= data.Length)
			{
				return "";
			
			}

			ushort chdata = data[StatusChannel];
			// Example: 0x6009 passes the check, while 0x5009 returns the previous status.
			if (DoCheck && (chdata & 0xF000) != 0x6000)
			{
				return status;
			}

			string src = "";
			// Bits 0–2 give the source text. Only 1, 2 and 4 have text, so a combination such as 3
			// leaves it empty.
			int src1 = chdata & 7;
			switch (src1)
			{
				case 1:
					src = Utils.Loc("ВХОД В ЧЕКПОИНТ", "ENTER IN CHECKPOINT");
					break;
				case 2:
					src = Utils.Loc("ВЫХОД ИЗ ЧЕКПОИНТА", "EXIT FROM CHECKPOINT");
					break;
				case 4:
					src = Utils.Loc("СЧИТАТЬ ВОЗРАСТ", "READ AGE");
					break;
			}
			status = src;

			string mode = "";
			// Shift binds tighter than &, so this reads bits 3–4. For 0x6009 both src1 and src2
			// are 1.
			int src2 = chdata >> 3 & 3;
			if (src2 == 1)
			{
				mode = Utils.Loc("ВЫХОД ИЗ ЧЕКПОИНТА", "EXIT FROM CHECKPOINT");
			}
			else if (src2 == 2)
			{
				mode = Utils.Loc("ВХОД В ЧЕКПОИНТ", "ENTER IN CHECKPOINT");
			}
			// The space is added even when mode is empty.
			status = status + " " + mode;

			string st3 = "";
			// Bits 5–9 are tested in ascending order and each match overwrites st3, so only the
			// highest set flag shows. For 0x60A0 the 0x80 text wins.
			if ((chdata & 32) != 0)
			{
				st3 = "МАССОВЫЙ ПРОПУСК";
			}
			if ((chdata & 64) != 0)
			{
				st3 = "РАБОТА В СЕМЕЙСКОМ РЕЖИМЕ";
			}
			if ((chdata & 128) != 0)
			{
				st3 = "СТАТУС 0x80";
			}
			if ((chdata & 0x100) != 0)
			{
				st3 = "КАМЕРА ЗАТЕМНЕНА";
			}
			if ((chdata & 0x200) != 0)
			{
				st3 = "КАМЕРА ЗАБАГРЕНА";
			}

			if (st3.Length > 0)
			{
				status = status + " " + st3;
			}

			return status;
		}
	}
}
