/*
 * Computes a value from registration data through the two abstract methods and checks it against
 * either a range parsed from the command's parameters or an exact CheckValue. SetData builds
 * Result as "source:value", sets OK, and appends a warning when a check fails.
 */
using System;
using System.Linq;
using Brideno;

namespace Registration3
{
	public abstract class ScriptMonitor
	{
		RegScriptCmd _Cmd;
		double? _CheckValue;
		protected string _Result = "";
		/// <summary>
		/// Selects how GetValStr prints values; the default prints the plain double.
		/// </summary>
		protected string SigUnsigHex = "0xFFFF";

		public abstract double GetValue(Brideno.RegData rd, Brideno.RegistredData data);
		public abstract string GetSourceStr();

		public RegScriptCmd Cmd { get => _Cmd; set => _Cmd = value; }

		public double? CheckValue { get => _CheckValue; set => _CheckValue = value; }
		public string Result { get => _Result; }
		
		/// <summary>
		/// Stays true, and no warning is added, when neither check is set.
		/// </summary>
		bool _OK =true;
		public bool OK { get => _OK; set { _OK = value; } }

		RangeLimit _Check;

		public ScriptMonitor(RegScriptCmd cmd)
		{
			// Only the first parameter containing '-' is taken as a range. It is split at the
			// first '-' after its first character, so "-5-5" gives the range -5 to 5.
			string str = cmd.StringParams.FirstOrDefault(p => p.Contains("-"));
			double val = 0;
			if( str != null)
			{
				int dash = str.IndexOf('-', 1);
				// A parameter like "-5" has no later dash, so it gives one part and no range is
				// made.
				string[] exp = dash < 0 ? new[] { str } : new[] { str.Substring(0, dash), str.Substring(dash + 1) };
				if (exp.Length == 2)
				{
					if (double.TryParse(exp[0].Trim().NormDecimal(), out val)
						&& double.TryParse(exp[1].Trim().NormDecimal(), out double to))
					{
						_Check = new RangeLimit();
						_Check.SetMin(val);
						_Check.SetMax(to);
					}
				}
			}
			Cmd = cmd;
		}

		public bool HasChecking => CheckValue.HasValue || _Check != null;

		public void SetData(Brideno.RegData rd, Brideno.RegistredData data)
		{
			double val = GetValue(rd, data);
			_Result = GetSourceStr() +":"+ GetValStr(val);
			// When both are set, the range wins and CheckValue is ignored.
			if (_Check != null)
				OK = _Check.IsWithinRange(val);
			else
				if (HasChecking)
			{
				if(CheckValue != null)
					OK = CheckValue.Value == val;
			}
			if (HasChecking && !OK)
				_Result += GetErrStr();
		}

		protected virtual string GetValStr(double val)
		{
			string t = SigUnsigHex;
			if (t == "0xFFFF")
			{
				return val.ToString();
			}
			else
				if (t == "Int16")
			{
				// The fractional part is dropped, so 3.9 prints as 3.
				short v = (short)val;
				return v.ToString();

			}
			else
				if( t == "Int32")
			{
				// Prints hexadecimal, so 255 gives 0xFF and -1 gives 0xFFFFFFFF.
				object res = "0x";
				int v = (int)val;
				return res + $"{v:X}";
			}
			else
			return val.ToString();
		}


		public string GetErrStr()
		{
			if (_Check != null)
				return string.Format("ВНИМАНИЕ: должно быть в диапазоне {0}-{1}",_Check.GetMin(),_Check.GetMax());
			else
				return "ВНИМАНИЕ: должно быть " + GetValStr(CheckValue.Value);
		}

		class RangeLimit
		{
			double from;
			double to;

			public double GetMin() => from;
			public void SetMin(double a) { from = a; } 
			public double GetMax() => to;
			public void SetMax(double a) { to = a; }

			/// <summary>
			/// Both bounds are inclusive: with range 0-10, 0 and 10 pass and 10.1 fails.
			/// </summary>
			public bool IsWithinRange(double a)
			{
				if (a < GetMin())
					return false;
				return a <= GetMax();
			}
		}
	}
}
