/*
 * A registration plugin built on BasePlugin that overrides its lifecycle hooks (set-up after the
 * Asm is assigned, before serial numbers, record start, calculated frames, interval writing,
 * received data), each with an empty body here. A static constructor fills one map shared by all
 * instances with string pairs resolved through GetString from integer ids. Instance fields for a
 * state code, a raw ushort buffer and name-keyed int, string and channel-index dictionaries are
 * declared, but no shown method reads or writes them.
 */
using System.Collections.Generic;
using Brideno.Registration;
using System.Windows.Forms;
using GarteDex;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Renci.SshNet;

namespace Brideno.Plugins
{
	public class KaskadAsm : BasePlugin
	{
		/// <summary>
		/// Static, so one map is shared by every instance; it is filled once, in the static
		/// constructor, before first use of the type.
		/// </summary>
		private static Dictionary<string, string> nameMap;
		private int stateCode;
		/// <summary>
		/// Raw frame words as unsigned 16-bit values, the same element type CalcFrameIK in KaskadIK
		/// takes as DATA_RAW.
		/// </summary>
		private ushort[] rawBuffer;
		private Dictionary<string, int> intValues;
		private Dictionary<string, string> stringValues;
		private Dictionary<string, int> channelIndexes;

		/// <summary>
		/// Returns true unconditionally, as do the other private checks below.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsReady()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanUsePlanshet(Planshet plt, string name)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsPlanshetValid(Planshet plt)
		{
			return true;
		}

		// Метод инициализации плагина (вызывается после конструктора)
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void AfterSetAsm(Planshet plt, PriborConfig cfg, Registration.Asm asm)
		{

		}

		// Сообщает часть плагина зовущуюся перед началом работ
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void BeforeGetSerialNumbers()
		{

		}

		// Сообщает часть плагина зовущуюся перед началом работ

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StartRecord()
		{

		}

		// Вызывается после получения очередного кадра регистрации
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{

		}

		// Вызывается перед записью интервала регистрации
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
		{

		}


		// Сообщает часть плагина о полученных данных для станции
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegDataReceived(RegData raw)
		{

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static KaskadAsm()
		{
			// Adds ten pairs, each key and value resolved by GetString from an id; Add throws on a
			// repeated key, so the ten key ids must yield distinct strings, while values may
			// repeat (id 143352 is used twice).
			nameMap = new Dictionary<string, string>();
			nameMap.Add((string)GetString(123040), (string)GetString(148200));
			nameMap.Add((string)GetString(185654), (string)GetString(143352));
			nameMap.Add((string)GetString(185774), (string)GetString(186228));
			nameMap.Add((string)GetString(185792), (string)GetString(186240));
			nameMap.Add((string)GetString(185824), (string)GetString(186262));
			nameMap.Add((string)GetString(185834), (string)GetString(186274));
			nameMap.Add((string)GetString(185854), (string)GetString(186286));
			nameMap.Add((string)GetString(186252), (string)GetString(143352));
			nameMap.Add((string)GetString(74696), (string)GetString(186298));
			nameMap.Add((string)GetString(155380), (string)GetString(155398));
		}

		/// <summary>
		/// Virtual so a subclass can supply its own value; this class returns null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual string GetWorkCmd()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual string[] GetModules()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsAvailable()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ResetState()
		{
		}

		/// <summary>
		/// Resolves a string by integer id for the static constructor; it returns object, so every
		/// caller casts to string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetString(int id)
		{
			return null;
		}


	}
}
