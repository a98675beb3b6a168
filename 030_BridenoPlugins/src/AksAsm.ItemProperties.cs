using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Text;

namespace Brideno.Plugins
{
	public partial class AksAsm : BasePlugin
	{
		public partial class AksAsmItem
		{
			public int WordCount
			{
				get
				{
					return NESO9xgOKHP;
				}
				set
				{
					NESO9xgOKHP = value;
				}
			}

			public int Adress
			{
				get
				{
					return CgCO9qSuk3C;
				}
				set
				{
					CgCO9qSuk3C = value;
				}
			}

			public int Cycle
			{
				get
				{
					return jdaO9uj4oIf;
				}
				set
				{
					jdaO9uj4oIf = value;
				}
			}

			public string Lib
			{
				get
				{
					return _Lib;
				}
				set
				{
					_Lib = value;
				}
			}

			public int SN
			{
				get
				{
					return n1oO9lEnNKE;
				}
				set
				{
					n1oO9lEnNKE = value;
				}
			}

			public decimal Len
			{
				get
				{
					return wxHO9V0QTL6;
				}
				set
				{
					wxHO9V0QTL6 = value;
				}
			}

			public decimal Diam
			{
				get
				{
					return CZeO9FqBbF6;
				}
				set
				{
					CZeO9FqBbF6 = value;
				}
			}

			public decimal Weight
			{
				get
				{
					return lrMO9Kf4HQK;
				}
				set
				{
					lrMO9Kf4HQK = value;
				}
			}

			public string Mnem
			{
				get
				{
					return _Mnem;
				}
				set
				{
					_Mnem = value;
				}
			}

			public string ShortName
			{
				get
				{
					return isbO9RePKTb;
				}
				set
				{
					isbO9RePKTb = value;
				}
			}

			public bool NoClb
			{
				get
				{
					return RraO9igfPFA;
				}
				set
				{
					RraO9igfPFA = value;
				}
			}

			public string DataProcString
			{
				get
				{
					return hTYO9mAnOac;
				}
				set
				{
					hTYO9mAnOac = value;
				}
			}

			public bool HasSourceAct
			{
				get
				{
					return tprO9ToTU2I;
				}
				set
				{
					tprO9ToTU2I = value;
				}
			}

			public bool NeedSetCycle
			{
				get
				{
					return y0OO9kYPYp8;
				}
				set
				{
					y0OO9kYPYp8 = value;
				}
			}

			/// <summary>
			/// Falls back to the default type name when Plt is null, so a list of items still shows
			/// an entry for one with no instrument.
			/// </summary>
			public override string ToString()
			{
				if (Plt != null)
				{
					return Plt.Name;
				}
				return base.ToString();
			}

			public AdapterAsmEntry[] UpperAdapters
			{
				get
				{
					return _Ajds;
				}
				set
				{
					_Ajds = value;
				}
			}

			/// <summary>
			/// Same as ToText(true): the summary includes every upper adapter before the item
			/// itself.
			/// </summary>
			public string ToText()
			{
				return ToText(addAdaps: true);
			}

			public string ToText(bool addAdaps)
			{
				StringBuilder stringBuilder = new StringBuilder();
				if (addAdaps)
				{
					AdapterAsmEntry[] array = UpperAdapters;
					// UpperAdapters starts as an empty array, so an item with no adapters adds
					// nothing here; setting it to null would throw.
					for (int num = 0; num < array.Length; num++)
					{
						AdapterAsmEntry adapter = array[num];
						stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165470));
						stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165492) + adapter.Name);
						// The adapter length is scaled by 100 and cast to int, which truncates the
						// fraction, so 1.234 is written as 123.
						stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165506) + ((int)(((AsmEntry)adapter).Length * new decimal(100))).ToString());
						stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165518) + adapter.Diam.ToString());
						stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165532) + adapter.Weight.ToString());
						stringBuilder.AppendLine();
					}
				}
				stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165550));
				// With calibration items present their upper-cased text replaces the name and
				// length lines; otherwise Plt must be non-null.
				if (IdClb != null)
				{
					foreach (AKSClbItem aKSClbItem in IdClb.Items)
					{
						stringBuilder.AppendLine(aKSClbItem.ToString().ToUpper());
					}
				}
				else
				{
					stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165492) + Plt.Name);
					stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165506) + Len.ToString());
				}
				stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165518) + Diam.ToString());
				stringBuilder.AppendLine();
				return stringBuilder.ToString();
			}

			/// <summary>
			/// Constants are saved under the first variable instrument name whenever Plt.Name is
			/// non-empty, so that list must then hold at least one entry. With an empty name the
			/// constants go under the empty name.
			/// </summary>
			public void SaveConsts()
			{
				string text = Plt.Name;
				string[] variblePribors = Plt.GetVariblePribors();
				if (text.Length > 0)
				{
					text = variblePribors[0];
				}
				// With no calibration, nothing is saved and no error is raised.
				if (Clb != null)
				{
					Clb.SaveConsts(text);
				}
			}

			/// <summary>
			/// Starts with empty collections so ToText can run before any adapters are assigned.
			/// </summary>
			public AksAsmItem()
			{
				_Sns = new List<AddSnItem>();
				_Ajds = new AdapterAsmEntry[0];
			}
		}
	}
}
