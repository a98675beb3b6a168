/*
 * Holds a research setup and writes recorded data to binary files in a layout the user defines.
 * Research keeps well info, a list of required info names and the methods with their boards, with
 * one shared instance created at type load. UserFormat owns a single output stream:
 * OpenCurrentFile creates it and may write a text header, AddFrameToCurrentFile appends frames
 * built by GetUserFormatFrame, and CloseCurrentFile releases it. Frames are only written while the
 * stream is open, and WriteInterval runs that open, write, close sequence for records inside a
 * depth range. Each frame is the values of the UserFormatEntry items in list order, each encoded
 * in that entry's ValueFormat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Drawing.Design;
using System.Data;
using System.ComponentModel;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Diagnostics;
using DataFormats = System.Windows.Forms.DataFormats;
using System.Runtime.InteropServices;
using System.Xml.Schema;

namespace Brideno.Registration
{
	/// <summary>
	/// Research serves as an item collection whose items are plain strings: GetList supplies the
	/// NecessaryInfo names, GetItem hands a name back unchanged and NewItem supplies nothing.
	/// </summary>
	public class Research : XmlSerrializedObject, IItemsCollection
	{
		/// <summary>
		/// Shared instance set by the static constructor. GetUserFormatFrame(RegistredData) reads
		/// its Methods for the UnitName field.
		/// </summary>
		public static Research CurrentResearch;

		/// <summary>
		/// The field: target puts NonSerialized on the event's backing delegate field, so
		/// subscribed handlers are not carried by binary serialization.
		/// </summary>
		[field: NonSerialized()]
		public event EventHandler<EventArgs> StateChanged;

		private WellInfo _WellInfo;
		public WellInfo WellInfo
		{
			get { return _WellInfo; }
			set { _WellInfo = value; }
		}

		/// <summary>
		/// Stays null until GetList fills in the defaults. A list assigned earlier, for example by
		/// deserialization, keeps the defaults from being added.
		/// </summary>
		private List<string> _NecessaryInfo;
		public List<string> NecessaryInfo
		{
			get { return _NecessaryInfo; }
			set { _NecessaryInfo = value; }
		}

		private List<ResearchMethod> _Methods;
		public List<ResearchMethod> Methods
		{
			get { return _Methods; }
			set { _Methods = value; }
		}

		private ResearchMethod _CurrentMethod;
		public ResearchMethod CurrentMethod
		{
			get { return _CurrentMethod; }
			set { _CurrentMethod = value; }
		}

		/// <summary>
		/// Every method is checked and the loop does not stop at a match, so the last method owning
		/// a board with plt's name wins. With methods A and B both holding board "P1",
		/// CurrentMethod becomes B. When nothing matches, CurrentMethod keeps its old value.
		/// </summary>
		public void SetCurrentMethod(Planshet plt)
		{
			foreach (ResearchMethod rm in Methods)
				if (rm.Planshets.Exists(p => p.Name == plt.Name)) _CurrentMethod = rm;
		}

		public override string FileFilter
		{
			get
			{
				return "Файлы исследований (*.xml)|*.xml";
			}
		}
		public override string DefaultDir
		{
			get
			{
				return Dirs.Researches;
			}
		}
		/// <summary>
		/// Returns a blank Research, separate from the static CurrentResearch.
		/// </summary>
		public override XmlSerrializedObject CreateNew()
		{
			return new Research();
		}
		/// <summary>
		/// The file name is added without folder or extension, so FileName "C:\R\well5.xml" gives a
		/// caption ending in "well5" in quotes. With no file name, only the fixed text is shown.
		/// </summary>
		public override string EditorCaption
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("Редактирование исследования");
				if (!string.IsNullOrEmpty(FileName))
					sb.AppendFormat(" \"{0}\"", Path.GetFileNameWithoutExtension(FileName));
				return sb.ToString();
			}
		}
		/// <summary>
		/// Type.GetType with a namespace-qualified name searches only the calling assembly and
		/// mscorlib and returns null when nothing is found. In that case Equals is false, so the
		/// result is true only for those two resolved types.
		/// </summary>
		public bool DataTypeSupported(Type type)
		{
			if (type.Equals(Type.GetType("Brideno.Registration.BooleanTypeConverter")) ||
				type.Equals(Type.GetType("Brideno.Registration.WellInfo")))
				return true;
			else
				return false;
		}
		/// <summary>
		/// The 11 default names are created on the first call only. Later calls return the same
		/// list object, so edits made through the returned IList change NecessaryInfo directly.
		/// </summary>
		public IList GetList()
		{
			if (NecessaryInfo == null)
			{
				NecessaryInfo = new List<string>();
				NecessaryInfo.Add("Uct");
				NecessaryInfo.Add("DevOpr");
				NecessaryInfo.Add("СlOp");
				NecessaryInfo.Add("Well");
				NecessaryInfo.Add("Depth");
				NecessaryInfo.Add("Date");
				NecessaryInfo.Add("Time");
				NecessaryInfo.Add("Num");
				NecessaryInfo.Add("NPipe");
				NecessaryInfo.Add("Work");
				NecessaryInfo.Add("Settings");
			}
			return NecessaryInfo;
		}
		/// <summary>
		/// Copies by an XML round trip through XmlClone, and the cast requires that XmlClone return
		/// a Research.
		/// </summary>
		public IItemsCollection Clone()
		{
			return (Research)XmlClone();
		}
		public object NewItem()
		{
			return null;
		}
		public string CollectionName
		{
			get { return "Список необходимой информации"; }
		}
		/// <summary>
		/// The event args are ignored. Any property change only raises StateChanged with empty
		/// args, and nothing happens when there are no subscribers.
		/// </summary>
		public void SomePropertyChanged(PropertyValueChangedEventArgs e)
		{
			if (StateChanged != null)
				StateChanged(this, EventArgs.Empty);
		}
		public object GetItem(string name)
		{
			return name;
		}
		/// <summary>
		/// If a board of the current method already has this interval number, the interval replaces
		/// the one on the first matching board of the current method. Otherwise it goes to the first board of the current
		/// method, which must have at least one board. Nothing happens when CurrentMethod is null.
		/// </summary>
		public void AddInterval(IntervalInfo info)
		{
			if (CurrentMethod != null)
				if (CurrentMethod.Planshets.Exists(p => p.CurrentInterval.IntervalNumber == info.IntervalNumber))
				{
					ResearchMethod rm = CurrentMethod;
					foreach (Planshet plt in rm.Planshets)
						if (plt.CurrentInterval.IntervalNumber == info.IntervalNumber)
						{
							plt.CurrentInterval = info;
							break;
						}
				}
				else
				{
					CurrentMethod.Planshets[0].CurrentInterval = info;
				}
		}
		/// <summary>
		/// Runs before the first use of the type, so CurrentResearch already holds an instance when
		/// any code reads it.
		/// </summary>
		static Research()
		{
			CurrentResearch = new Research();
		}
	}
	/// <summary>
	/// One user-defined output layout. The attributes give it a localized display name and
	/// SingleObjectEditor as its editor in property grids.
	/// </summary>
	[GDisplayName("Индивидуальный формат данных"), Editor(typeof(SingleObjectEditor), typeof(UITypeEditor))]
	public class UserFormat : GlobalizedObject
	{
		private string _Extantion;
		/// <summary>
		/// The open output file, or null when none is open. A non-null value makes OpenCurrentFile
		/// return early, and a null value makes AddFrameToCurrentFile skip writing.
		/// </summary>
		private FileStream _StreamForWrite;
		private bool _Enabled;
		/// <summary>
		/// Used both as the display text and in the file header. This class has no setter for it.
		/// </summary>
		private string _PackageName;
		private UserFormatEntryCollection _Entries;
		private UserDataRocordMode _RecMode;

		[TypeConverter(typeof(BooleanTypeConverter)), GDisplayName("Включено")]
		public bool Enabled
		{
			get { return _Enabled; }
			set { _Enabled = value; }
		}
		[GDisplayName("Расширение")]
		public string Extantion
		{
			get { return _Extantion; }
			set { _Extantion = value; }
		}
		[GDisplayName("Формат кадра")]
		public UserFormatEntryCollection Entries
		{
			get { return _Entries; }
			set { _Entries = value; }
		}
		[GDisplayName("Режим записи")]
		public UserDataRocordMode RecMode
		{
			get { return _RecMode; }
			set { _RecMode = value; }
		}
		public override string ToString()
		{
			return _PackageName;
		}
		/// <summary>
		/// The early return keeps an open file from being replaced or truncated by a second call.
		/// The path is Dirs.WorkArea, then name, then "." and Extantion, and FileMode.Create
		/// overwrites an existing file with that name.
		/// </summary>
		public void OpenCurrentFile(string name)
		{
			if (!(_StreamForWrite == null)) return;
			try
			{
				// When the flag at Kernel.Properties key {2,49} is true, the name gets the section
				// number from key {2,48} and the local time. For name "run" and section 3, this
				// gives "run_секция №3_" followed by the time in dd.MM.yy_HH-mm-ss form.
				if ((bool)Kernel.Properties[new int[] { 2, 49 }])
					name = name + "_секция №" + ((int)Kernel.Properties[new int[] { 2, 48 }]).ToString() +
						"_" + DateTime.Now.ToString("dd.MM.yy_HH-mm-ss");
				// If creation throws, for example because the folder is missing, the catch logs
				// the error and the field stays null, so later frames are skipped.
				_StreamForWrite = new FileStream(Dirs.WorkArea + @"\" + name +
				"." + Extantion, FileMode.Create, FileAccess.ReadWrite);
				// The text header is written for a layout with entries in FullFrameWithHeader
				// mode, ahead of its binary frames. ASCII encoding turns non-ASCII characters,
				// such as the "ИИ" suffix, into '?'.
				if (Entries.Count > 0 &&
					RecMode == UserDataRocordMode.FullFrameWithHeader)
				{
					// Header layout: "H&&", the package name and a newline, then the WellInfo text
					// and a final newline. The Сemented flag of the scenario's current interval
					// decides whether the suffix is added.
					byte[] b = Encoding.ASCII.GetBytes("H&&" + _PackageName + "\n");
					_StreamForWrite.Write(b, 0, b.Length);
					if (Kernel.Scenario.CurrentInterval.Сemented == false)
						b = Encoding.ASCII.GetBytes(Kernel.Research.WellInfo.ToString());
					else
						b = Encoding.ASCII.GetBytes(Kernel.Research.WellInfo + "ИИ");
					_StreamForWrite.Write(b, 0, b.Length);
					b = Encoding.ASCII.GetBytes("\n");
					_StreamForWrite.Write(b, 0, b.Length);
					// This log line is written only when a header was written.
					addLogEvent(Lang.StrEx(3, 22) + "else: {" + Dirs.WorkArea + @"\" + name +
					"." + Extantion + "}", LogEventType.LET_MESSAGE);
				}
			}
			catch (Exception ex)
			{
				// If the failure comes after the stream was created, for example during the header
				// writes, the stream stays assigned and open.
				addLogEvent(Lang.StrEx(3, 23) + "UserFormat.OpenCurrentFile:" + ex.Message, LogEventType.LET_ERROR);
			}
		}
		/// <summary>
		/// Does nothing when no file is open. Setting the field back to null lets the next
		/// OpenCurrentFile create a new file.
		/// </summary>
		public void CloseCurrentFile()
		{
			if (_StreamForWrite != null)
			{
				_StreamForWrite.Close();
				_StreamForWrite.Dispose();
				_StreamForWrite = null;
			}
		}
		/// <summary>
		/// The frame is built outside the lock, and only the write holds it. Callers that lock the
		/// same stream therefore never mix their frame bytes. This call uses the RegistredData
		/// overload, and when building or writing fails, that frame is logged and dropped.
		/// </summary>
		public void AddFrameToCurrentFile(RegistredData d)
		{
			if (_StreamForWrite == null) return;
			try
			{
				byte[] b = GetUserFormatFrame(d);
				lock (_StreamForWrite)
				{
					_StreamForWrite.Write(b, 0, b.Length);
				}
			}
			catch (Exception ex)
			{
				addLogEvent(Lang.StrEx(3, 23) + "UserFormat.AddFrameToCurrentFile: " + ex.Message + ":" + ex.StackTrace, LogEventType.LET_ERROR);
			}
		}
		/// <summary>
		/// Both depth limits are inclusive: with StartDepth 100 and EndDepth 200, depths 100 and
		/// 200 are written and 200.5 is not. The finally block closes the file even after an
		/// exception. If a file was already open, OpenCurrentFile keeps it, so these frames go
		/// there and that file is then closed.
		/// </summary>
		public void WriteInterval(string fileName, DepthDiapason diap, RecSession s)
		{
			try
			{
				OpenCurrentFile(fileName);
				foreach (RegistredData d in s.RecordedData)
					if (d.WellDepth >= diap.StartDepth && d.WellDepth <= diap.EndDepth)
						AddFrameToCurrentFile(d);
			}
			finally
			{
				CloseCurrentFile();
			}
		}
		/// <summary>
		/// Entries are processed in list order, and each one appends its bytes. A source type or
		/// format with no case here appends nothing. The frame length is the sum of the widths:
		/// Byte 1, Int16/UInt16 2, Float/Int32/UInt32 4, Double 8. For example, Day as Byte plus
		/// Date as Double gives 9 bytes.
		/// </summary>
		public byte[] GetUserFormatFrame(RegistredData r)
		{
			MemoryStream ms = new MemoryStream();
			foreach (UserFormatEntry e in Entries)
			{
				switch (e.SourseType)
				{
					case ValueSourseType.ConstValue:
						// SourseName is parsed with the current culture, so "1.5" or "1,5" is read
						// correctly only under a matching decimal separator.
						setDoubleValueToFormat(Convert.ToDouble(e.SourseName), e.Format, ms);
						break;
					case ValueSourseType.UserChannel:
						// The third element of the array from GetUserParams is the value that gets
						// written.
						object[] objs = Kernel.GetUserParams(e.SourseName, true);
						setDoubleValueToFormat(Convert.ToDouble(objs[2]), e.Format, ms);
						break;
					case ValueSourseType.ParametricChannel:
						// Channels come from the first board's current interval in
						// Kernel.Methods.SelectedMethod and are matched by Название. Only the
						// first match is used, and no match writes nothing, which shortens the
						// frame. The record type must match exactly, so a subclass writes nothing.
						var vs = from channel in Kernel.Methods.SelectedMethod.Planshets[0].CurrentInterval.ParamPickUp.AllChannels
								 where channel.Название == e.SourseName
								 select channel;
						foreach (ParamPickUpChannel channel in vs)
						{
							if (r.GetType().Equals(typeof(OneStepRecord)))
								setDoubleValueToFormat(channel.stepToEU(((OneStepRecord)r).Код[channel.Номер]), e.Format, ms);
							if (r.GetType().Equals(typeof(RecordRecplacer)))
								setDoubleValueToFormat(((RecordRecplacer)r).someValue[channel.Название].ToDouble(), e.Format, ms);
							break;
						}
						break;
					case ValueSourseType.StandartFormatAlpha:
						// The alpha, gamma and amplitude cases all take the first channel whose
						// Имя matches and write r.Счёт for that channel. With no match they write
						// nothing.
						var vsa = from channel in r.Cикнал.Где.Альфа
								  where channel.Имя == e.SourseName
								  select channel;
						foreach (SKALAn channel in vsa)
						{
							setDoubleValueToFormat(r.Счёт[channel], e.Format, ms);
							break;
						}
						break;
					case ValueSourseType.StandartFormatGamma:
						var vsg = from channel in r.Cикнал.Где.Гамма
								  where channel.Имя == e.SourseName
								  select channel;
						foreach (SKGAMn channel in vsg)
						{
							setDoubleValueToFormat(r.Счёт[channel], e.Format, ms);
							break;
						}
						break;
					case ValueSourseType.StandartFormatAmpl:
						var vsas = from channel in r.Cикнал.Где.Амплитудомер
								   where channel.Имя == e.SourseName
								   select channel;
						foreach (SKAMPLn channel in vsas)
						{
							setDoubleValueToFormat(r.Счёт[channel], e.Format, ms);
							break;
						}
						break;
					case ValueSourseType.Day:
						setDoubleValueToFormat(r.Дата.Day, e.Format, ms);
						break;
					case ValueSourseType.IntervalNumber:
						setDoubleValueToFormat(r.Примечания.NumberInterval, e.Format, ms);
						break;
					case ValueSourseType.Date:
						// The time is converted to UTC and written as an OLE Automation date: a
						// double counting days, with the fraction giving the time of day.
						setDoubleValueToFormat(r.Дата.ToUniversalTime().ToOADate(), e.Format, ms);
						break;
					case ValueSourseType.Hour:
						// These integer-like fields go straight through Convert.ToX rather than
						// through a double. Convert rounds to the nearest value, with ties to
						// even, and throws OverflowException when the value is out of range. The
						// exception reaches the caller, and in AddFrameToCurrentFile it is logged.
						switch (e.Format)
						{
							case ValueFormat.Byte:
								WriteByteValue(ms, Convert.ToByte(r.Примечания.Скорость));
								break;
							case ValueFormat.Double:
								WriteDoubleValue(ms, Convert.ToDouble(r.Примечания.Скорость));
								break;
							case ValueFormat.Float:
								WriteFloatValue(ms, Convert.ToSingle(r.Примечания.Скорость));
								break;
							case ValueFormat.Int16:
								WriteInt16Value(ms, Convert.ToInt16(r.Примечания.Скорость));
								break;
							case ValueFormat.UInt16:
								WriteUInt16Value(ms, Convert.ToUInt16(r.Примечания.Скорость));
								break;
							case ValueFormat.Int32:
								WriteInt32Value(ms, Convert.ToInt32(r.Примечания.Скорость));
								break;
							case ValueFormat.UInt32:
								WriteUInt32Value(ms, Convert.ToUInt32(r.Примечания.Скорость));
								break;
						}
						break;
					case ValueSourseType.Minute:
						switch (e.Format)
						{
							case ValueFormat.Byte:
								WriteByteValue(ms, Convert.ToByte(r.Примечания.Время));
								break;
							case ValueFormat.Double:
								WriteDoubleValue(ms, Convert.ToDouble(r.Примечания.Время));
								break;
							case ValueFormat.Float:
								WriteFloatValue(ms, Convert.ToSingle(r.Примечания.Время));
								break;
							case ValueFormat.Int16:
								WriteInt16Value(ms, Convert.ToInt16(r.Примечания.Время));
								break;
							case ValueFormat.UInt16:
								WriteUInt16Value(ms, Convert.ToUInt16(r.Примечания.Время));
								break;
							case ValueFormat.Int32:
								WriteInt32Value(ms, Convert.ToInt32(r.Примечания.Время));
								break;
							case ValueFormat.UInt32:
								WriteUInt32Value(ms, Convert.ToUInt32(r.Примечания.Время));
								break;
						}
						break;
					case ValueSourseType.NumberOfSec:
						switch (e.Format)
						{
							case ValueFormat.Byte:
								WriteByteValue(ms, Convert.ToByte(r.Примечания.Секунда));
								break;
							case ValueFormat.Double:
								WriteDoubleValue(ms, Convert.ToDouble(r.Примечания.Секунда));
								break;
							case ValueFormat.Float:
								WriteFloatValue(ms, Convert.ToSingle(r.Примечания.Секунда));
								break;
							case ValueFormat.Int16:
								WriteInt16Value(ms, Convert.ToInt16(r.Примечания.Секунда));
								break;
							case ValueFormat.UInt16:
								WriteUInt16Value(ms, Convert.ToUInt16(r.Примечания.Секунда));
								break;
							case ValueFormat.Int32:
								WriteInt32Value(ms, Convert.ToInt32(r.Примечания.Секунда));
								break;
							case ValueFormat.UInt32:
								WriteUInt32Value(ms, Convert.ToUInt32(r.Примечания.Секунда));
								break;
						}
						break;
					case ValueSourseType.DataIndex:
						switch (e.Format)
						{
							case ValueFormat.Byte:
								WriteByteValue(ms, Convert.ToByte(r.НомерПакета));
								break;
							case ValueFormat.Double:
								WriteDoubleValue(ms, Convert.ToDouble(r.НомерПакета));
								break;
							case ValueFormat.Float:
								WriteFloatValue(ms, Convert.ToSingle(r.НомерПакета));
								break;
							case ValueFormat.Int16:
								WriteInt16Value(ms, Convert.ToInt16(r.НомерПакета));
								break;
							case ValueFormat.UInt16:
								WriteUInt16Value(ms, Convert.ToUInt16(r.НомерПакета));
								break;
							case ValueFormat.Int32:
								WriteInt32Value(ms, Convert.ToInt32(r.НомерПакета));
								break;
							case ValueFormat.UInt32:
								WriteUInt32Value(ms, Convert.ToUInt32(r.НомерПакета));
								break;
						}
						break;
					case ValueSourseType.PC_Number:
						switch (e.Format)
						{
							case ValueFormat.Byte:
								WriteByteValue(ms, Convert.ToByte(r.НомерСтанции));
								break;
							case ValueFormat.Double:
								WriteDoubleValue(ms, Convert.ToDouble(r.НомерСтанции));
								break;
							case ValueFormat.Float:
								WriteFloatValue(ms, Convert.ToSingle(r.НомерСтанции));
								break;
							case ValueFormat.Int16:
								WriteInt16Value(ms, Convert.ToInt16(r.НомерСтанции));
								break;
							case ValueFormat.UInt16:
								WriteUInt16Value(ms, Convert.ToUInt16(r.НомерСтанции));
								break;
							case ValueFormat.Int32:
								WriteInt32Value(ms, Convert.ToInt32(r.НомерСтанции));
								break;
							case ValueFormat.UInt32:
								WriteUInt32Value(ms, Convert.ToUInt32(r.НомерСтанции));
								break;
						}
						break;
					case ValueSourseType.Month:
						switch (e.Format)
						{
							case ValueFormat.Byte:
								WriteByteValue(ms, Convert.ToByte(r.Дата.Month));
								break;
							case ValueFormat.Double:
								WriteDoubleValue(ms, Convert.ToDouble(r.Дата.Month));
								break;
							case ValueFormat.Float:
								WriteFloatValue(ms, Convert.ToSingle(r.Дата.Month));
								break;
							case ValueFormat.Int16:
								WriteInt16Value(ms, Convert.ToInt16(r.Дата.Month));
								break;
							case ValueFormat.UInt16:
								WriteUInt16Value(ms, Convert.ToUInt16(r.Дата.Month));
								break;
							case ValueFormat.Int32:
								WriteInt32Value(ms, Convert.ToInt32(r.Дата.Month));
								break;
							case ValueFormat.UInt32:
								WriteUInt32Value(ms, Convert.ToUInt32(r.Дата.Month));
								break;
						}
						break;
					case ValueSourseType.Year:
						switch (e.Format)
						{
							case ValueFormat.Byte:
								WriteByteValue(ms, Convert.ToByte(r.Дата.Year));
								break;
							case ValueFormat.Double:
								WriteDoubleValue(ms, Convert.ToDouble(r.Дата.Year));
								break;
							case ValueFormat.Float:
								WriteFloatValue(ms, Convert.ToSingle(r.Дата.Year));
								break;
							case ValueFormat.Int16:
								WriteInt16Value(ms, Convert.ToInt16(r.Дата.Year));
								break;
							case ValueFormat.UInt16:
								WriteUInt16Value(ms, Convert.ToUInt16(r.Дата.Year));
								break;
							case ValueFormat.Int32:
								WriteInt32Value(ms, Convert.ToInt32(r.Дата.Year));
								break;
							case ValueFormat.UInt32:
								WriteUInt32Value(ms, Convert.ToUInt32(r.Дата.Year));
								break;
						}
						break;
					case ValueSourseType.OperatorName:
						// Only a flag is written: 1 when any Kernel.Users entry has a Name equal
						// to ДемонтажОператор, otherwise 0. The name itself is not stored.
						var o = (from us in Kernel.Users
								 where us.Name == r.Примечания.ДемонтажОператор
								 select us).FirstOrDefault();
						if (o != null)
							setDoubleValueToFormat(1, e.Format, ms);
						else
							setDoubleValueToFormat(0, e.Format, ms);
						break;
					case ValueSourseType.UnitName:
						// Counts the methods of Research.CurrentResearch that have a board named
						// ПланшетДемонтажа. The flag is 1 only for exactly one such method, so two
						// matching methods give 0.
						var up = from planshet in Research.CurrentResearch.Methods
								 where planshet.Planshets.Exists(p => p.Name == r.Примечания.ПланшетДемонтажа)
								 select planshet;
						if (up.Count() == 1)
							setDoubleValueToFormat(1, e.Format, ms);
						else
							setDoubleValueToFormat(0, e.Format, ms);
						break;
					case ValueSourseType.UnitModel:
						var m = Kernel.UserFuncs["GetModelByPlanshet"];
						setDoubleValueToFormat(Convert.ToDouble(m), e.Format, ms);
						break;
					case ValueSourseType.UnitNumber:
						var n = Kernel.UserFuncs["GetNumberByPlanshet"];
						setDoubleValueToFormat(Convert.ToDouble(n), e.Format, ms);
						break;
					case ValueSourseType.CarNumber:
						// Always writes the constant 1 in the entry's format.
						setDoubleValueToFormat(1, e.Format, ms);
						break;
				}
			}
			// ToArray returns only the bytes written, so an empty Entries list gives an empty
			// array.
			return ms.ToArray();
		}
		/// <summary>
		/// C# picks this overload from the argument's declared type, so AddFrameToCurrentFile,
		/// which passes RegistredData, uses the other one. Here the alpha, gamma and amplitude
		/// source types have no case and write nothing. All numeric fields go through
		/// setDoubleValueToFormat, and seconds come from Дата.Second.
		/// </summary>
		public byte[] GetUserFormatFrame(OneStepRecord r)
		{
			MemoryStream ms = new MemoryStream();
			foreach (UserFormatEntry e in Entries)
			{
				switch (e.SourseType)
				{
					case ValueSourseType.ConstValue:
						setDoubleValueToFormat(Convert.ToDouble(e.SourseName), e.Format, ms);
						break;
					case ValueSourseType.UserChannel:
						object[] objs = Kernel.GetUserParams(e.SourseName, true);
						setDoubleValueToFormat(Convert.ToDouble(objs[2]), e.Format, ms);
						break;
					case ValueSourseType.ParametricChannel:
						var vs = from channel in Kernel.Methods.SelectedMethod.Planshets[0].CurrentInterval.ParamPickUp.AllChannels
								 where channel.Название == e.SourseName
								 select channel;
						foreach (ParamPickUpChannel channel in vs)
						{
							if (r.GetType().Equals(typeof(OneStepRecord)))
								setDoubleValueToFormat(channel.stepToEU(((OneStepRecord)r).Код[channel.Номер]), e.Format, ms);
							if (r.GetType().Equals(typeof(RecordRecplacer)))
								setDoubleValueToFormat(((RecordRecplacer)r).someValue[channel.Название].ToDouble(), e.Format, ms);
							break;
						}
						break;
					case ValueSourseType.Day:
						setDoubleValueToFormat(r.Дата.Day, e.Format, ms);
						break;
					case ValueSourseType.IntervalNumber:
						setDoubleValueToFormat(r.Примечания.NumberInterval, e.Format, ms);
						break;
					case ValueSourseType.Date:
						setDoubleValueToFormat(r.Дата.ToUniversalTime().ToOADate(), e.Format, ms);
						break;
					case ValueSourseType.Hour:
						setDoubleValueToFormat(r.Примечания.Скорость, e.Format, ms);
						break;
					case ValueSourseType.Minute:
						setDoubleValueToFormat(r.Примечания.Время, e.Format, ms);
						break;
					case ValueSourseType.NumberOfSec:
						setDoubleValueToFormat(r.Дата.Second, e.Format, ms);
						break;
					case ValueSourseType.DataIndex:
						setDoubleValueToFormat(r.НомерПакета, e.Format, ms);
						break;
					case ValueSourseType.PC_Number:
						setDoubleValueToFormat(r.НомерСтанции, e.Format, ms);
						break;
					case ValueSourseType.Month:
						setDoubleValueToFormat(r.Дата.Month, e.Format, ms);
						break;
					case ValueSourseType.Year:
						setDoubleValueToFormat(r.Дата.Year, e.Format, ms);
						break;
					case ValueSourseType.OperatorName:
						var o = (from us in Kernel.Users
								 where us.Name == r.Примечания.ДемонтажОператор
								 select us).FirstOrDefault();
						if (o != null)
							setDoubleValueToFormat(1, e.Format, ms);
						else
							setDoubleValueToFormat(0, e.Format, ms);
						break;
					case ValueSourseType.UnitName:
						// Unlike the other overload, this counts boards of
						// Kernel.Methods.SelectedMethod by Name. Exactly one match writes 1,
						// anything else writes 0.
						var up = from planshet in Kernel.Methods.SelectedMethod.Planshets
								 where planshet.Name == r.Примечания.ПланшетДемонтажа
								 select planshet;
						if (up.Count() == 1)
							setDoubleValueToFormat(1, e.Format, ms);
						else
							setDoubleValueToFormat(0, e.Format, ms);
						break;
					case ValueSourseType.UnitModel:
						var m = Kernel.UserFuncs["GetModelByPlanshet"];
						setDoubleValueToFormat(Convert.ToDouble(m), e.Format, ms);
						break;
					case ValueSourseType.UnitNumber:
						var n = Kernel.UserFuncs["GetNumberByPlanshet"];
						setDoubleValueToFormat(Convert.ToDouble(n), e.Format, ms);
						break;
					case ValueSourseType.CarNumber:
						setDoubleValueToFormat(1, e.Format, ms);
						break;
				}
			}
			return ms.ToArray();
		}
		/// <summary>
		/// obj must be a MemoryStream, or the cast throws InvalidCastException. Byte and Float go
		/// through Convert, where Byte rounds to nearest and throws OverflowException outside
		/// 0..255. The integer formats use casts, which cut the fraction toward zero. For example,
		/// 2.7 becomes 3 as Byte and 2 as Int16. A format not listed writes nothing.
		/// </summary>
		private static void setDoubleValueToFormat(double value, ValueFormat format, object obj)
		{
			MemoryStream ms = (MemoryStream)obj;
			switch (format)
			{
				case ValueFormat.Byte:
					WriteByteValue(ms, Convert.ToByte(value));
					break;
				case ValueFormat.Double:
					WriteDoubleValue(ms, value);
					break;
				case ValueFormat.Float:
					WriteFloatValue(ms, Convert.ToSingle(value));
					break;
				case ValueFormat.Int16:
					WriteInt16Value(ms, (short)value);
					break;
				case ValueFormat.UInt16:
					WriteUInt16Value(ms, (ushort)value);
					break;
				case ValueFormat.Int32:
					WriteInt32Value(ms, (int)value);
					break;
				case ValueFormat.UInt32:
					WriteUInt32Value(ms, (uint)value);
					break;
			}
		}
		private static void WriteByteValue(MemoryStream ms, byte value)
		{
			ms.WriteByte(value);
		}
		/// <summary>
		/// BitConverter uses the machine's byte order, as reported by BitConverter.IsLittleEndian,
		/// so all multi-byte values in a frame follow the byte order of the machine that wrote
		/// them.
		/// </summary>
		private static void WriteDoubleValue(MemoryStream ms, double value)
		{
			byte[] b = BitConverter.GetBytes(value);
			ms.Write(b, 0, b.Length);
		}
		private static void WriteFloatValue(MemoryStream ms, float value)
		{
			byte[] b = BitConverter.GetBytes(value);
			ms.Write(b, 0, b.Length);
		}
		private static void WriteInt16Value(MemoryStream ms, short value)
		{
			byte[] b = BitConverter.GetBytes(value);
			ms.Write(b, 0, b.Length);
		}
		private static void WriteUInt16Value(MemoryStream ms, ushort value)
		{
			byte[] b = BitConverter.GetBytes(value);
			ms.Write(b, 0, b.Length);
		}
		private static void WriteInt32Value(MemoryStream ms, int value)
		{
			byte[] b = BitConverter.GetBytes(value);
			ms.Write(b, 0, b.Length);
		}
		private static void WriteUInt32Value(MemoryStream ms, uint value)
		{
			byte[] b = BitConverter.GetBytes(value);
			ms.Write(b, 0, b.Length);
		}
	}
	/// <summary>
	/// Describes one field of a frame: where its value comes from (SourseType together with
	/// SourseName) and how it is encoded (Format). For ConstValue, SourseName is number text, and
	/// for the channel types it is the channel name to match.
	/// </summary>
	public class UserFormatEntry : GlobalizedObject
	{
		private string _SourseName;
		private ValueSourseType _SourseType;
		private ValueFormat _Format;

		[GDisplayName("Имя источника")]
		public string SourseName
		{
			get { return _SourseName; }
			set { _SourseName = value; }
		}
		[GDisplayName("Тип источника данных")]
		public ValueSourseType SourseType
		{
			get { return _SourseType; }
			set { _SourseType = value; }
		}
		[GDisplayName("Формат записи")]
		public ValueFormat Format
		{
			get { return _Format; }
			set { _Format = value; }
		}
		/// <summary>
		/// Property grids and lists show the entry by its SourseName, which can be null.
		/// </summary>
		public override string ToString()
		{
			return SourseName;
		}
	}
}
