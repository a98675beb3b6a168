/*
 * Plugin that owns the CO73_Form and relays between it and a VulcanRegistrator. Registration shows
 * or hides the form, and record start/stop send codes 12 and 13 with a date/time/speed/depth
 * stamp. Each frame updates depth and speed. Whenever the frame counter drops below the previous
 * one, a command is sent and the frame is handed to the form.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Brideno;

namespace ZendaRo.CO73
{
	public class SpectrPlugin : BasePlugin
	{
		CO73_Form CO73form;

		/// <summary>
		/// A frame whose counter is smaller than this marks where RegDataReceived does its
		/// per-cycle work.
		/// </summary>
		int prevCounter = 0;
		int CurrentDepth = 0;
		int CurrentSpeed = 0;
		int divCounter = 0;

		public override void StartRegistring()
		{
			// A disposed form is replaced; otherwise the same form is shown again.
			if( CO73form == null || CO73form.IsDisposed )
				CO73form = new CO73_Form();
			CO73form.Show();
		}

		public override void StopRegistring()
		{
			if( CO73form != null && !CO73form.IsDisposed )
				CO73form.Hide();
		}

		public override void StartRecord()
		{
			if( CO73form != null && !CO73form.IsDisposed )
				CO73form.StartRecord();

			SendCmdToV3( "cmd_prm 12 " + GetDateDepthCmd() );
		}

		public override void StopRecord()
		{
			if( CO73form != null && !CO73form.IsDisposed )
				CO73form.StopRecord();

			SendCmdToV3( "cmd_prm 13 " + GetDateDepthCmd() );
		}

		public static void SendCmdToV3(string cmd)
		{
			// Commands are dropped silently unless the connected current registrator is a
			// VulcanRegistrator.
			if( Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator )
			{
				VulcanRegistrator v3 = Registrator.Current as VulcanRegistrator;
				v3.PerformComand( new RegCommand( cmd ) );
			}
		}

		private string GetDateDepthCmd()
		{
			//1. Дата - 16 бит микроконтроллер
			//YYYY YYYM MMMD DDDD
			DateTime dt = DateTime.Now;
			// The subtraction binds tighter than <<, so Year-1980 is shifted whole; year, month
			// and day fill 7, 4 and 5 bits.
			ushort ddate = (ushort)( ( dt.Year - 1980 << 9 ) | ( dt.Month << 5 ) | dt.Day );

			//2. Время - 16 бит микроконтроллер
			//HHHH HMMM MMMS SSSS
			ushort dtime = (ushort)( ( dt.Hour << 11 ) | ( dt.Minute << 5 ) | ( dt.Second >> 1 ) );

			//3. Подвремя (доли секунды) - 16 бит микроконтроллер
			//S000 00mm mmmm mmmm
			ushort dsub = (ushort)( ( ( dt.Second % 2 ) << 15 ) | dt.Millisecond );

			//4. Скорость - 16бит
			ushort ddss = (ushort)CurrentSpeed;

			StringBuilder sb = new StringBuilder();

			// Fields go out as decimal numbers separated by spaces. At 13:45:31.250, time is 28079
			// (seconds stored halved) and sub-second is 33018 (odd-second bit plus 250). Depth
			// 70000 splits into 1 and 4464.
			sb.Append( ddate + " " + dtime + " " + dsub + " " + ddss + " " + (ushort)( CurrentDepth >> 16 ) + " " + (ushort)( CurrentDepth & 0xFFFF ) );
			return sb.ToString();
		}

		public override void RegDataReceived(RegData raw)
		{
			CurrentDepth = raw.DepthCM;
			// Example: a RoundedSpeed of 9 gives 9*128/36 = 32, with any fraction truncated.
			CurrentSpeed = (int)( raw.RoundedSpeed * 128.0 / 36.0 );
			if( raw.Counter < prevCounter )
			{
				// One drop in ten sends the code-13 stamp; the other nine send the form's pending
				// command, if any.
				if( ( divCounter = ( divCounter + 1 ) % 10 ) == 0 )
					SendCmdToV3( "cmd_prm 13 " + GetDateDepthCmd() );
				else
				{
					string s = ( CO73form != null && !CO73form.IsDisposed ) ? CO73form.Cmd : null;
					if( s != null )
						SendCmdToV3( "cmd_prm " + s );
				}

				if( CO73form != null && !CO73form.IsDisposed )
					CO73form.DataReceived( raw );
			}

			// The counter reaches the form on every frame, drop or not.
			if( CO73form != null && !CO73form.IsDisposed )
				CO73form.Counter( raw.Counter );

			prevCounter = raw.Counter;
		}
	}
}
