/*
 * Exposes an assembly item's stored values through plain get/set properties over backing fields
 * and turns the item into text. ToText writes one block per upper adapter, then a block for the
 * item itself. The item block lists the IdClb entries in upper case when IdClb is set, and
 * otherwise lists Plt's name and Len. SaveConsts hands a name taken from Plt to Clb. The
 * constructor sets the sample list and the adapter array, so both start empty rather than null.
 */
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
					return _WordCount;
				}
				set
				{
					_WordCount = value;
				}
			}

			public int Adress
			{
				get
				{
					return _Adress;
				}
				set
				{
					_Adress = value;
				}
			}

			public int Cycle
			{
				get
				{
					return _Cycle;
				}
				set
				{
					_Cycle = value;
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
					return _SN;
				}
				set
				{
					_SN = value;
				}
			}

			public decimal Len
			{
				get
				{
					return _Len;
				}
				set
				{
					_Len = value;
				}
			}

			public decimal Diam
			{
				get
				{
					return _Diam;
				}
				set
				{
					_Diam = value;
				}
			}

			public decimal Weight
			{
				get
				{
					return _Weight;
				}
				set
				{
					_Weight = value;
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
					return _ShortName;
				}
				set
				{
					_ShortName = value;
				}
			}

			public bool NoClb
			{
				get
				{
					return _NoClb;
				}
				set
				{
					_NoClb = value;
				}
			}

			public string DataProcString
			{
				get
				{
					return _DataProcString;
				}
				set
				{
					_DataProcString = value;
				}
			}

			public bool HasSourceAct
			{
				get
				{
					return _HasSourceAct;
				}
				set
				{
					_HasSourceAct = value;
				}
			}

			public bool NeedSetCycle
			{
				get
				{
					return _NeedSetCycle;
				}
				set
				{
					_NeedSetCycle = value;
				}
			}

			public override string ToString()
			{
				if (Plt != null)
				{
					return Plt.Name;
				}
				return base.ToString();
			}

			/// <summary>
			/// Backed by _Ajds, which the constructor sets to an empty array, so ToText writes no
			/// adapter blocks until this is assigned.
			/// </summary>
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

			public string ToText()
			{
				return ToText(addAdaps: true);
			}

			/// <summary>
			/// With addAdaps false, only the item block is written.
			/// </summary>
			public string ToText(bool addAdaps)
			{
				StringBuilder stringBuilder = new StringBuilder();
				if (addAdaps)
				{
					AdapterAsmEntry[] array = UpperAdapters;
					for (int num = 0; num < array.Length; num++)
					{
						AdapterAsmEntry adapter = array[num];
						// Each adapter block opens with this fixed line and ends with a blank
						// line. Its label prefixes are the same keys as the item block's, so both
						// kinds of block share one layout.
						stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165470));
						stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165492) + adapter.Name);
						// The adapter length is scaled by 100 and cast to int, which truncates.
						// For example, a length of 1.237 becomes 123.7 and prints as 123. The
						// item's own Len below is printed unscaled.
						stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165506) + ((int)(((AsmEntry)adapter).Length * new decimal(100))).ToString());
						stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165518) + adapter.Diam.ToString());
						stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165532) + adapter.Weight.ToString());
						stringBuilder.AppendLine();
					}
				}
				stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(165550));
				// When IdClb is set, its entries replace the name and length lines, but the
				// diameter line is still written.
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

			public void SaveConsts()
			{
				string text = Plt.Name;
				string[] variblePribors = Plt.GetVariblePribors();
				// A non-empty Plt name is replaced by the first entry of GetVariblePribors, so
				// that array must then hold at least one entry. An empty name is passed on as it
				// is.
				if (text.Length > 0)
				{
					text = variblePribors[0];
				}
				// Without Clb, nothing is saved.
				if (Clb != null)
				{
					Clb.SaveConsts(text);
				}
			}

			public AksAsmItem()
			{
				_Sns = new List<AddSnItem>();
				_Ajds = new AdapterAsmEntry[0];
			}
		}
	}
}
