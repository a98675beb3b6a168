using System;
using System.Threading;
using Brideno.Registrators;

namespace Brideno
{
	public static class Depth_SK_Set_Helper
	{
		/// <summary>
		/// Set from the data event thread, cleared and polled by ReadNewTalrezoDepth.
		/// </summary>
		static int? ReadedTalrezoDepth;
		static Depth_SK_Set_Helper()
		{
			Talrezo.DataReceived += Talrezo_DataReceived;
		}

		// Устанавливает СК для всех типов устройств
		public static void SetNewSK(decimal sk)
		{
			bool setIn1 = true; 
			if (Talrezo.CurrentTalrezo?.Connected ?? false)
			{
				Talrezo.CurrentTalrezo.Settings.SK = sk;
				Talrezo.CurrentTalrezo.WriteSettings();
				//Запись в Ясон Не памятное значение СК.
				if (Talrezo.CurrentTalrezo.Settings.SignalSource == TalrezoSignalSourceType.Internal)
					setIn1 = false;
			}
			if (setIn1)
			{
				// Rounded to 5 decimals before being stored and sent.
				Reg3Config.Instance.SkIn1Unit = Math.Round(sk, 5);
				if (Registrator.CurrentConnected)
					Registrator.Current.SetSkIn1M(Reg3Config.Instance.SkIn1Unit, false);
				Reg3Config.Save();
			}
			else
			{
				int? d = ReadNewTalrezoDepth();
				if (d != null && Registrator.CurrentConnected)
					//Устанавливает НОВУЮ глубину, чтобы продвинулась лента ВГД
					Registrator.SendRegComand(new RegCommand(RegCommandType.Depth, d.Value/100m), null);
			}
		}

		// Показывает окно ожидания и возвращает глубину, полученную от Ясона
		static int? ReadNewTalrezoDepth()
		{
			bool wasOpened = Progress.Show("Ожидание глубины Ясон", false, false);
			try
			{
				ReadedTalrezoDepth = null;
				for (int i = 0; i < 20; i++)
				{
					Progress.SetValue(i, 20);
					Thread.Sleep(100);
					GlobalUI.UI.DoEvents();
					if (ReadedTalrezoDepth != null)
						return ReadedTalrezoDepth;
				}
                return null;
            }
			finally
			{
				if (wasOpened)
					Progress.Close();
			}
		}

		private static void Talrezo_DataReceived(object sender, TalrezoDataEventArgs e)
		{
			ReadedTalrezoDepth = e.Frame.DepthCM;
		}
	}
}
