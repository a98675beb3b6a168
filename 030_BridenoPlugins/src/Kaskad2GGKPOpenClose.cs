/*
 * Drives a Kaskad open/close device: states come from channels named via KaskadAsmUniversal.MDic,
 * and actions go out as command codes. Open and close pause the active plugin's Avak, switch the
 * motor on with a two-second wait, set the direction flags, send their code and resume Avak;
 * cancel first sends motor off.
 */
namespace Brideno.Plugins
{
	using Brideno;

	public class Kaskad2GGKPOpenClose : KaskadOpenClose
	{
		/// <summary>
		/// Updated only from ChannelsCalculated, and only when the raw block reports new data.
		/// </summary>
		RegistredData Data;

		public override int CloseCode
		{
			get { return 10990; }
		}

		public override int OpenCode
		{
			get { return 10973; }
		}

		public virtual string MotorCh
		{
			get
			{
				return KaskadAsmUniversal.MDic["z"];
			}
		}

		public virtual string LevStateCh
		{
			get
			{
				return KaskadAsmUniversal.MDic["l"];
			}
		}

		public virtual string ErrCh
		{
			get
			{
				return KaskadAsmUniversal.MDic["e"];
			}
		}

		public override KaskadLevState GetLevState(RegistredData data)
		{
			if (data.Chanels.ContainsKey(LevStateCh))
			{
				int state = (int)(data.Chanels[LevStateCh]);

				switch (state)
				{
					case 30:
						return KaskadLevState.Opening;
					case 29:
						return KaskadLevState.Closing;
					case 170:
						return KaskadLevState.Problem;
					case 13:
					case 14:
						return KaskadLevState.Open;
					case 221:
						return KaskadLevState.Intermidiate;
					default:
						// 29 is caught as Closing before this range test, so Close means 0 to 28
						// except 13 and 14; all other values give X.
						if (0 <= state && state <= 29)
							return KaskadLevState.Close;
						else
							return KaskadLevState.X;
				}
			}
			else
				return KaskadLevState.X;
		}

		public override KaskadMotorState GetMotorState(RegistredData data)
		{
			if (data.Chanels.ContainsKey(MotorCh))
			{
				int state = (int)(data.Chanels[MotorCh]);

				switch (state)
				{
					case 0:
						return KaskadMotorState.KZ;
					case 240:
						return KaskadMotorState.HiU;
					case 255:
						return KaskadMotorState.OFF;
					default:
						// 0 is taken by KZ first, so ON covers 1 to 15; other values, including 16
						// to 254 except 240, give X.
						if ((0 <= state) && (state <= 15))
							return KaskadMotorState.ON;
						else
							return KaskadMotorState.X;
				}
			}
			else
				return KaskadMotorState.X;
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			base.ChannelsCalculated(data, raw);
			if (raw.HasNewData)
			{
				Data = data;
			};
		}

		public virtual int MotorOnCode
		{
			get { return 10837; }
		}

		public virtual int MotorOffCode
		{
			get { return 10939; }
		}

		/// <summary>
		/// Returns false only if a motor switch is already flagged in progress; otherwise it sends
		/// the code, clears the flag, pumps UI messages and sleeps two seconds, then returns true.
		/// </summary>
		bool DoMotorOnOff(bool On)
		{
			if (MotorOnOffWorking)
				return false;

			MotorOnOffWorking = true;

			int code;

			if (On)
				code = MotorOnCode;
			else
				code = MotorOffCode;

			SendCmd(code);

			MotorOnOffWorking = false;

			while (true)
			{
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(2000);
				return true;
			};
		}

		/// <summary>
		/// KZ (raw 0) and HiU (raw 240) both count; a missing motor channel gives X, hence false.
		/// </summary>
		public override bool ISKZ(RegistredData data)
		{
			KaskadMotorState state;

			state = GetMotorState(data);

			if (state == KaskadMotorState.KZ)
				return true;

			return state == KaskadMotorState.HiU;
		}

		/// <summary>
		/// A missing error channel counts as an error; only a present value equal to zero means no
		/// error.
		/// </summary>
		public override bool ISErr(RegistredData data)
		{
			if (data.Chanels.ContainsKey(ErrCh))
				if (data.Chanels[ErrCh] == 0)
					return false;

			return true;
		}

		public void TurnOffAvak()
		{
			if (KaskadAsmUniversal.ActivePlugin != null)
				KaskadAsmUniversal.ActivePlugin.TurnOnOffAvak(5000, false);
		}

		public void TurnOnAvak()
		{
			if (KaskadAsmUniversal.ActivePlugin != null)
				KaskadAsmUniversal.ActivePlugin.TurnOnOffAvak(0, true);
		}

		public override void DoClose()
		{
			TurnOffAvak();

			if (DoMotorOnOff(true))
			{
				Opening = false;
				Closing = true;

				SendCmd(CloseCode);
			}

			TurnOnAvak();
		}

		public override void DoOpen()
		{
			TurnOffAvak();

			if (DoMotorOnOff(true))
			{
				Opening = true;
				Closing = false;

				SendCmd(OpenCode);
			}

			TurnOnAvak();
		}

		public override void DoCancel()
		{
			DoMotorOnOff(false);

			base.DoCancel();
		}
	}
}
