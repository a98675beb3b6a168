/*
 * Declares the settings and item types nested in the AksAsm plugin, along with a set of small
 * static helpers. AksAsmConfig keeps an array of AksAsmItem as LastAsm and places its XML file
 * under the user device settings path. AksAsmItem reads Name and Ch pairs from a comma-separated
 * string into AddSns and builds command words from Adress. Each helper casts its object arguments
 * to concrete types and makes a single call or property assignment, so a wrong argument type
 * throws InvalidCastException at the cast.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using Brideno;
using Brideno.Registration;
using System.Threading;

namespace Brideno.Plugins
{
    public partial class AksAsm : BasePlugin
    {
		public class AksAsmConfig : Brideno.XmlSerrializedObject
		{
			/// <summary>
			/// Gives back a new, empty AksAsmConfig, which is what the XmlSerrializedObject
			/// override requires.
			/// </summary>
			public override XmlSerrializedObject CreateNew()
			{
				return new AksAsmConfig();
			}
			public AksAsmConfig()
			{ }
			private AksAsmItem[] _LastAsm;
			public AksAsmItem[] LastAsm
			{
				get { return _LastAsm; }
				set { _LastAsm = value; }
			}
			private static AksAsmConfig instance;
			/// <summary>
			/// Computed on every read, so it follows whatever RegPaths.UserDeviceSettingsPath
			/// returns at the time.
			/// </summary>
			public static string ConfigFile
			{
				get { return Path.Combine(Brideno.RegPaths.UserDeviceSettingsPath, "AsmCfg.xml"); }
			}
		}
		/// <summary>
		/// Holds one Name and Ch text pair taken from a SetAddSN entry.
		/// </summary>
		public class AddSnItem
		{
			private static AddSnItem instance;
			private string _Name;
			public string Name { get { return _Name; } set { _Name = value; } }
			private string _Ch;
			public string Ch { get { return _Ch; } set { _Ch = value; } }

		}
		public partial class AksAsmItem
		{
			/// <summary>
			/// Parses entries such as "A:1, B:2,C" and appends (A,1) and (B,2). "C" and "D:1:2" are
			/// skipped because they do not split into exactly two parts. The items are added to the
			/// existing AddSns list, which is never cleared, so sns must be non-null and AddSns
			/// must already be set.
			/// </summary>
			public void SetAddSN(string sns)
			{
				string[] sp = sns.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

				for (int i = 0; i < sp.Length; i++)
				{
					string[] sp2 = sp[i].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

					if (sp2.Length == 2)
					{
						// The trim runs after the split, so " A : 1 " gives "A" and "1". A
						// whitespace-only part such as in " : " still counts as a part and trims
						// to an empty string.
						AddSns.Add(new AddSnItem() { Name = sp2[0].Trim(), Ch = sp2[1].Trim() });
					}
				}
			}

			private List<AddSnItem> _Sns;
			public List<AddSnItem> AddSns
			{
				get { return _Sns; }
				set { _Sns = value; }
			}
			/// <summary>
			/// Shift binds tighter than |, so the value is (Adress &lt;&lt; 10) | 0x88. For
			/// example, Adress 3 gives 3072 | 136 = 3208.
			/// </summary>
			public int IdCmd
			{
			    get			{
					return this.Adress<<10 | 0x88;
				}
			}

			private bool _MultiClb = false;
			public bool MultiClb
			{
				get { return _MultiClb; }
				set { _MultiClb = value; }
			}

			/// <summary>
			/// 0x81 and 0x381 both fit in the low 10 bits, so they never overlap the shifted
			/// Adress. With Adress 3, ReadClbCmd is 3201 and WriteClbCmd is 3969, which differ only
			/// in bits 8 and 9.
			/// </summary>
			public int ReadClbCmd
			{
				get { return Adress << 10 | 0x81;}
			}
			public int WriteClbCmd
			{
				get { return Adress << 10 | 0x381; }
			}


			private AKSCalibration _IdClb;
			public AKSCalibration IdClb { get { return _IdClb; } set { _IdClb = value; } }
			private AKSCalibration _Clb;
			public AKSCalibration Clb { get { return _Clb; } set { _Clb = value; } }
			private bool _Disabled;
			public bool IsDisabled { get { return _Disabled; } set { _Disabled = value; } }
			private Planshet _planshet;
			public Planshet Plt { get { return _planshet; } set { _planshet = value; } }
			/// <summary>
			/// The defaults are StartCh 1, ChPos 0 and ResCnt 1.
			/// </summary>
			private int _startCh = 1;
			public int StartCh { get { return _startCh; } set { _startCh = value; } }
			private int _ChPos = 0;
			public int ChPos { get { return _ChPos; } set { _ChPos = value; } }
			private int _ResCnt = 1;
			public int ResCnt { get { return _ResCnt; } set { _ResCnt = value; } }
			private int _ChCount;
			private int _ChDig;
			private int _ChRepeat;
			private string _Mnem;
			private int _DecDig;
			private decimal _ValMin;
			private decimal _ValMax;
			private decimal _ValCost;
			private string _Lib;
			private string _ConvasName;
			private bool _ForceX2;
			private string _Comment;
			private bool _Inverted;
			private bool _Visible;

			private Brideno.Registration.AdapterAsmEntry[] _Ajds;
			internal static AksAsmItem instance;
		}
		/// <summary>
		/// The remaining helpers take object parameters and cast them. A null argument that gets
		/// dereferenced throws NullReferenceException.
		/// </summary>
		internal static void SetUpperAdapters(object a, object b)
		{
			((AksAsmItem)a).UpperAdapters = (Brideno.Registration.AdapterAsmEntry[])b;
		}
		internal static object ItemsToArray(object a)
		{
			return ((List<AksAsmItem>)a).ToArray();
		}
		internal static void SetProgressCaption(object a)
		{
			Progress.SetCaption((string)a);
		}
		internal static void SleepMs(int a)
		{
			Thread.Sleep(a);
		}
		internal static void SetLastAsm(object a, object b)
		{
			((AksAsmConfig)a).LastAsm = (AksAsmItem[])b;
		}
		internal static object GetMnem(object a)
		{
			return ((AksAsmItem)a).Mnem;
		}
		/// <summary>
		/// Decimal addition throws OverflowException when the sum is beyond decimal's range and
		/// does not wrap.
		/// </summary>
		internal static decimal AddDecimals(decimal a, decimal b)
		{
			return a + b;
		}
		internal static void SetRecordPointOffset(object a, decimal b)
		{
			((Curve)a).RecordPointOffset = b;
		}
		internal static object GetLib(object a)
		{
			return ((AksAsmItem)a).Lib;
		}
		internal static object SplitString(object a, object b, StringSplitOptions c)
		{
			return ((string)a).Split((char[])b, c);
		}
		internal static object TrimString(object a)
		{
			return ((string)a).Trim();
		}
		internal static void ClearRoads(object a)
		{
			((List<Road>)a).Clear();
		}
		internal static void SetCurveName(object a, object b)
		{
			((Curve)a).Name = (string)b;
		}
		internal static void SetStatusView(object a, object b)
		{
			((LineCurve)a).StatusView = (string)b;
		}
		internal static void SetValueCost(object a, decimal b)
		{
			((Curve)a).ValueCost = b;
		}
		internal static void SetLineColor(object a, Color b)
		{
			((Curve)a).LineColor = b;
		}
		internal static object GetPriborConfig(object a)
		{
			return ((BasePlugin)a).PriborConfig;
		}
		internal static object GetChanels(object a)
		{
			return ((Brideno.PriborConfig)a).Chanels;
		}
		internal static void ClearChanels(object a)
		{
			((List<ChanelInfo>)a).Clear();
		}
		internal static void SetProcessingType(object a, ProcessingType b)
		{
			((ChanelInfo)a).ProcessingType = b;
		}
		internal static object StringsToArray(object a)
		{
			return ((List<string>)a).ToArray();
		}
		internal static void SetLibs(object a, object b)
		{
			((Brideno.PriborConfig)a).Libs = (string[])b;
		}
		internal static void SetFileName(object a, object b)
		{
			((XmlSerrializedObject)a).FileName = (string)b;
		}
		/// <summary>
		/// Passes on the bool returned by XmlSerrializedObject.Save unchanged.
		/// </summary>
		internal static bool SaveObject(object a)
		{
			return ((XmlSerrializedObject)a).Save();
		}
		internal static void SendPlanshet(object a, object b)
		{
			((BasePlugin)a).SendNewPlanshet((Planshet)b);
		}
		internal static void UpdateSidePanel(object a)
		{
			((BasePlugin)a).SendUpdateSidePanel();
		}
		internal static void SetControlRecording(object a, bool rec)
		{
			((AksAsmControl)a).SetRecording(rec);
		}
		/// <summary>
		/// string.Concat treats null arguments as empty strings, so a null part drops out without
		/// an exception.
		/// </summary>
		internal static object Concat4(object a, object b, object c, object d)
		{
			return string.Concat((string)a, (string)b, (string)c, (string)d);
		}
		internal static bool IsCurrentConnected()
		{
			return Registrator.CurrentConnected;
		}
		internal static void PerformCommand(object a, object b, object c)
		{
			((Registrator)a).PerformComand((RegCommand)b, c);
		}
		internal static void CallAfterWriteInterval(object a, object b, object c, object d)
		{
			((BasePlugin)a).AfterWriteInterval((string)b, (IntervalInfo)c, (RecSession)d);
		}
		internal static object ItemToText(object a)
		{
			return ((AksAsmItem)a).ToText();
		}
		/// <summary>
		/// The int is a code page number. Encoding.GetEncoding throws for numbers it does not
		/// support.
		/// </summary>
		internal static object GetEncoding(int a)
		{
			return Encoding.GetEncoding(a);
		}
		/// <summary>
		/// File.WriteAllText creates the file or replaces an existing one completely, writing with
		/// the encoding passed in.
		/// </summary>
		internal static void WriteAllText(object a, object b, object c)
		{
			File.WriteAllText((string)a, (string)b, (Encoding)c);
		}
		internal static void CallChannelsCalculated(object a, object b, object c)
		{
			((BasePlugin)a).ChannelsCalculated((RegistredData)b, (RegData)c);
		}
		internal static bool IsNaN(double a)
		{
			return double.IsNaN(a);
		}
		internal static void SetControlState(object a, double u, int rs, bool ok)
		{
			((AksAsmControl)a).SetState(u, rs, ok);
		}
		/// <summary>
		/// Reads the item's IsDisabled flag directly and performs no other check.
		/// </summary>
		internal static bool IsItemDisabled(object a)
		{
			return ((AksAsmItem)a).IsDisabled;
		}
	}
}
