/*
 * Holds nine double-valued settings as an XmlSerrializedObject; the constructor presets six of
 * them, and n, Km and Kmt start at zero. ToTxt turns them into text: it writes a date line, then
 * one formatted entry per value. Each entry's format string and number format are looked up by
 * integer key through GetString and written with AppendValue. CreateNew returns a fresh instance
 * with the constructor defaults.
 */
using System.Text;
using Brideno;

namespace Brideno.Plugins
{
	public class KND_Clb : XmlSerrializedObject
	{
		private double _n;

		private double _Km;

		private double _Kmt;

		private double _Bk_n;

		private double _Bk_t;

		private double _By;

		private double _Bd;

		private double _tМ;

		private double _tБГ;

		/// <summary>
		/// n, Km and Kmt are not assigned here, so a new instance reports them as 0.0 until they
		/// are set.
		/// </summary>
		public KND_Clb()
		{
			Bk_n = 80000.0;
			Bk_t = 70000.0;
			By = 86000.0;
			Bd = 604.0;
			tМ = 5E-05;
			tБГ = 5E-05;
		}

		public double n
		{
			get
			{
				return _n;
			}
			set
			{
				_n = value;
			}
		}

		public double Km
		{
			get
			{
				return _Km;
			}
			set
			{
				_Km = value;
			}
		}

		public double Kmt
		{
			get
			{
				return _Kmt;
			}
			set
			{
				_Kmt = value;
			}
		}

		public double Bk_n
		{
			get
			{
				return _Bk_n;
			}
			set
			{
				_Bk_n = value;
			}
		}

		public double Bk_t
		{
			get
			{
				return _Bk_t;
			}
			set
			{
				_Bk_t = value;
			}
		}

		public double By
		{
			get
			{
				return _By;
			}
			set
			{
				_By = value;
			}
		}

		public double Bd
		{
			get
			{
				return _Bd;
			}
			set
			{
				_Bd = value;
			}
		}

		public double tМ
		{
			get
			{
				return _tМ;
			}
			set
			{
				_tМ = value;
			}
		}

		public double tБГ
		{
			get
			{
				return _tБГ;
			}
			set
			{
				_tБГ = value;
			}
		}

		public string ToTxt()
		{
			StringBuilder stringBuilder = new StringBuilder();
			// The date text from GetDateText(false) comes first, on its own line, ahead of all
			// values.
			stringBuilder.AppendLine((string)GetDateText(false));
			// AppendFormat adds no line break, so any separation between entries comes from the
			// looked-up format strings. Every entry shares number-format key 69164, so changing
			// that key changes all nine.
			AppendValue(stringBuilder, GetString(94044), n.ToString((string)GetString(69164)));
			AppendValue(stringBuilder, GetString(94176), Km.ToString((string)GetString(69164)));
			AppendValue(stringBuilder, GetString(94304), Kmt.ToString((string)GetString(69164)));
			AppendValue(stringBuilder, GetString(94428), Bk_n.ToString((string)GetString(69164)));
			AppendValue(stringBuilder, GetString(94532), Bk_t.ToString((string)GetString(69164)));
			AppendValue(stringBuilder, GetString(94634), By.ToString((string)GetString(69164)));
			AppendValue(stringBuilder, GetString(94774), Bd.ToString((string)GetString(69164)));
			AppendValue(stringBuilder, GetString(94850), tМ.ToString((string)GetString(69164)));
			AppendValue(stringBuilder, GetString(94948), tБГ.ToString((string)GetString(69164)));
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Returns defaults, not a copy of this instance's values.
		/// </summary>
		public override XmlSerrializedObject CreateNew()
		{
			return new KND_Clb();
		}

		internal static object GetDateText(bool arg)
		{
			return StringExtentions.GetDateString(arg);
		}

		/// <summary>
		/// Callers cast the result to string, so a non-string result throws InvalidCastException
		/// there.
		/// </summary>
		internal static object GetString(int arg)
		{
			return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(arg);
		}

		/// <summary>
		/// Inserts arg3 into arg2's placeholder and returns the same builder, which ToTxt discards.
		/// </summary>
		internal static object AppendValue(object arg, object arg2, object arg3)
		{
			return ((StringBuilder)arg).AppendFormat((string)arg2, arg3);
		}
	}
}
