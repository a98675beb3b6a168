/*
 * Provides small static call wrappers for the partial TestActions class. Each method takes its
 * operands as object, or as a primitive, casts them to the concrete library or framework type, and
 * does a single call, member access, conversion or arithmetic step. Reference results come back
 * typed as object. Callers in this class route property reads, setters, file and stream I/O,
 * string building, dialogs and progress calls through these methods instead of using the types
 * directly. NoInlining on every method keeps each wrapper as its own call frame. No wrapper holds
 * state, and an argument of the wrong type fails with InvalidCastException at the cast, before the
 * member runs.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;
using Brideno.Registrators.Horiz;
using Brideno.Office;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;

namespace Registration3
{
    public abstract partial class TestActions   
    {
        /// <summary>
        /// Reads DepthCM from a RegData passed as object and returns the int as stored, with no
        /// scaling here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ReadRegDepth(object a)
        {
            return ((Brideno.RegData)a).DepthCM;
        }
        /// <summary>
        /// Same pattern as ReadRegDepth, for the Nabeg value of the RegData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ReadRegNabeg(object a)
        {
            return ((Brideno.RegData)a).Nabeg;
        }
        /// <summary>
        /// Returns DataA typed as object, so the caller must cast it back to the property's real
        /// type before using it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadRegDataA(object a)
        {
            return ((Brideno.RegData)a).DataA;
        }
        /// <summary>
        /// Static read of RegPaths.CfgPath. It takes no argument, so the result depends only on
        /// RegPaths at the time of the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCfgPath()
        {
            return Brideno.RegPaths.CfgPath;
        }
        /// <summary>
        /// Lists the files in directory a that match search pattern b, such as "*.xml". Only the
        /// top directory is searched, and a missing directory throws DirectoryNotFoundException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFiles(object a, object b)
        {
            return System.IO.Directory.GetFiles((System.String)a, (System.String)b);
        }
        /// <summary>
        /// Builds a PriborConfig from file path a through its FromFile factory and returns the new
        /// instance as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LoadPriborConfig(object a)
        {
            return Brideno.PriborConfig.FromFile((System.String)a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSpectr6Driver(object a)
        {
            return ((Brideno.PriborConfig)a).Spectr6Driver;
        }
        /// <summary>
        /// Opens file b in the given ExcelProvider. GetExcelCell and CloseExcel act on whatever
        /// provider instance they are handed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void OpenExcelFile(object a, object b)
        {
            ((Brideno.Office.ExcelProvider)a).OpenFile((System.String)b);
        }
        /// <summary>
        /// string.Trim returns a new string without leading and trailing white space, so "  12,5 "
        /// becomes "12,5". The input string is left unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimString(object a)
        {
            return ((System.String)a).Trim();
        }
        /// <summary>
        /// Passes b and c, in that order, to the provider's two-argument indexer and returns the
        /// cell value as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExcelCell(object a, Int32 b, Int32 c)
        {
            return ((Brideno.Office.ExcelProvider)a)[b, c];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDeviceTypeCode(object a)
        {
            return ((Brideno.HorizDeviceSettings)a).DeviceTypeCode;
        }
        /// <summary>
        /// Returns the ReceiveInfoCollection as object. If it is later passed to ClearReceiveInfos,
        /// it must be a List&lt;ReceiveInfo&gt;, or that cast throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetReceiveInfoCollection(object a)
        {
            return ((Brideno.HorizDeviceSettings)a).ReceiveInfoCollection;
        }
        /// <summary>
        /// List.Clear empties the list in place while keeping its capacity. Every holder of this
        /// same list reference sees it as empty afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearReceiveInfos(object a)
        {
            ((System.Collections.Generic.List<Brideno.Registrators.Horiz.ReceiveInfo>)a).Clear();
        }
        /// <summary>
        /// The address is a uint, so it ranges from 0 to 4294967295, and a signed value must be
        /// converted by the caller before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetReceiveInfoAddress(object a, System.UInt32 b)
        {
            ((Brideno.Registrators.Horiz.ReceiveInfo)a).Adress = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetReceiveInfoName(object a, object b)
        {
            ((Brideno.Registrators.Horiz.ReceiveInfo)a).Name = (System.String)b;
        }
        /// <summary>
        /// Speed is also a uint. The Time setter below takes a ushort, which limits it to 0 through
        /// 65535.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetReceiveInfoSpeed(object a, System.UInt32 b)
        {
            ((Brideno.Registrators.Horiz.ReceiveInfo)a).Speed = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetReceiveInfoTime(object a, System.UInt16 b)
        {
            ((Brideno.Registrators.Horiz.ReceiveInfo)a).Time = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetHeaderBlockSize(object a)
        {
            return ((Brideno.HrzHeader)a).BlockSize;
        }
        /// <summary>
        /// Array.CopyTo copies every element of a into b, starting at index c. For example, a
        /// 4-element array with c = 6 needs b to have a length of at least 10, or ArgumentException
        /// is thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyArrayTo(object a, object b, Int32 c)
        {
            ((System.Array)a).CopyTo((System.Array)b, c);
        }
        /// <summary>
        /// Moves the stream position by offset b relative to origin c and returns the new absolute
        /// position. At position 10, Seek(-2, SeekOrigin.Current) returns 8, and Seek(0,
        /// SeekOrigin.Begin) returns 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long SeekStream(object a, System.Int64 b, System.IO.SeekOrigin c)
        {
            return ((System.IO.Stream)a).Seek(b, c);
        }
        /// <summary>
        /// BinaryReader.ReadInt16 consumes two bytes in little-endian order and advances the stream
        /// by 2. At the end of the stream it throws EndOfStreamException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Int16 ReadInt162(object a)
        {
            return ((System.IO.BinaryReader)a).ReadInt16();
        }
        /// <summary>
        /// Append returns the same StringBuilder instance, so calls can be chained. Appending a
        /// null string adds nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendText(object a, object b)
        {
            return ((System.Text.StringBuilder)a).Append((System.String)b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetIntervalSession(object a)
        {
            return ((Brideno.Registration.RecordInterval)a).Session;
        }
        /// <summary>
        /// Reads Planshet from an IntervalInfo, which GetRecordIntervalInfo can supply from a
        /// RecordInterval.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetIntervalPlanshet(object a)
        {
            return ((Brideno.Registration.IntervalInfo)a).Planshet;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal GetAcousticDelta(object a)
        {
            return ((Brideno.Registration.Acoustic)a).Delta;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 GetWaveLengthChannel(object a)
        {
            return ((Brideno.Registration.Acoustic)a).WaveLengthChannel;
        }
        /// <summary>
        /// Converting an int to decimal is exact for every int value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal IntToDecimal(System.Int32 a)
        {
            return (decimal)a;
        }
        /// <summary>
        /// Decimal multiplication does not wrap. A product beyond about ±7.9e28 throws
        /// OverflowException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal MultiplyDecimal(System.Decimal a, System.Decimal b)
        {
            return a * b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWaveLengthChannel(object a, Int32 b)
        {
            ((Brideno.Registration.Acoustic)a).WaveLengthChannel = b;
        }
        /// <summary>
        /// The explicit decimal-to-int cast truncates toward zero, so 12.9m gives 12 and -12.9m
        /// gives -12. Values outside the int range throw OverflowException. For example,
        /// MultiplyDecimal(0.5m, 25m) gives 12.5m, and this cast turns it into 12.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DecimalToInt(System.Decimal a)
        {
            return (int)a;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWaveStartChannel(object a, Int32 b)
        {
            ((Brideno.Registration.Acoustic)a).WaveStartChannel = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Int32 GetStartViewMks(object a)
        {
            return ((Brideno.Registration.Acoustic)a).StartViewMks;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEndViewMks(object a, Int32 b)
        {
            ((Brideno.Registration.Acoustic)a).EndViewMks = b;
        }
        /// <summary>
        /// Sets the caption of the static Progress display. ShowProgress, SetProgressValue and
        /// CloseProgress act on the same static class, so they share its state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetProgressCaption(object a)
        {
            Brideno.Progress.SetCaption((System.String)a);
        }
        /// <summary>
        /// MinIndex and MaxIndex are longs. LongToDecimal converts them exactly into the decimal
        /// form that SetProgressValue accepts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetMinIndex(object a)
        {
            return ((Brideno.Registration.RecSession)a).MinIndex;
        }
        /// <summary>
        /// Every long converts to decimal exactly, because decimal holds 28 to 29 significant
        /// digits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal LongToDecimal(System.Int64 a)
        {
            return (decimal)a;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetMaxIndex(object a)
        {
            return ((Brideno.Registration.RecSession)a).MaxIndex;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddRecord3(object a, object b)
        {
            ((Brideno.Registration.RecSession)a).AddRecord((Brideno.OneStepRecord)b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SaveRecordInterval(object a, object b)
        {
            ((Brideno.Registration.RecordInterval)a).Save((System.String)b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseProgress()
        {
            Brideno.Progress.Close();
        }
        /// <summary>
        /// File.OpenWrite opens an existing file without truncating it, or creates the file if it
        /// is missing. Writing a shorter payload therefore leaves the old tail bytes after the new
        /// data. The caller owns the returned FileStream and must dispose it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object OpenWriteFile(object a)
        {
            return System.IO.File.OpenWrite((System.String)a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToByteArray(object a)
        {
            return ((Brideno.HrzHeader)a).ToArray();
        }
        /// <summary>
        /// Replaces the whole Chanels collection of the config with b. This is an assignment, not a
        /// merge.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPriborChannels(object a, object b)
        {
            ((Brideno.PriborConfig)a).Chanels = (Brideno.ChanelInfoCollection)b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetProcessorContext(object a, object b, object c)
        {
            ((Brideno.Registrators.DataProcessor)a).SetContext((Brideno.Registration.Planshet)b, (Brideno.PriborConfig)c);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object NormalizeDecimal(object a)
        {
            return Brideno.StringExtentions.NormDecimal((System.String)a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRegisteredDepth(object a, decimal b)
        {
            ((Brideno.RegistredData)a).DepthM = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRegisteredMark(object a, object b)
        {
            ((Brideno.RegistredData)a).MM = (Brideno.MMark)b;
        }
        /// <summary>
        /// ToArray takes a snapshot. A later Add or Clear on the list, for instance through
        /// ClearCurves, does not change the returned Curve[].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CurvesToArray(object a)
        {
            return ((System.Collections.Generic.List<Brideno.Registration.Curve>)a).ToArray();
        }
        /// <summary>
        /// The curves must arrive as a Curve[], such as the one CurvesToArray produces. b supplies
        /// the DepthDiapason.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SaveCurvesToGdt2(object a, object b, object c)
        {
            ((Brideno.Registration.RecSession)a).SaveCurvesToGdt((Brideno.Registration.DepthDiapason)b, (Brideno.Registration.Curve[])c);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseExcel(object a)
        {
            ((Brideno.Office.ExcelProvider)a).Close();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseDataProcessor(object a)
        {
            ((Brideno.Registrators.DataProcessor)a).Close();
        }
        /// <summary>
        /// File.OpenRead opens the file read-only and throws FileNotFoundException if the path does
        /// not exist. The caller must dispose the returned stream.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object OpenReadFile(object a)
        {
            return System.IO.File.OpenRead((System.String)a);
        }
        /// <summary>
        /// AppendFormat with one argument bound to {0}. For example, the format "[{0}]" with 7
        /// appends "[7]". A placeholder such as {1} throws FormatException, because only one
        /// argument exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendFormat2(object a, object b, object c)
        {
            return ((System.Text.StringBuilder)a).AppendFormat((System.String)b, c);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.DateTime GetRegDataTime(object a)
        {
            return ((Brideno.RegData)a).Time;
        }
        /// <summary>
        /// Returns a new string with every occurrence of b replaced by c. For example, "12,5" with
        /// ',' replaced by '.' gives "12.5".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReplaceChar(object a, Char b, Char c)
        {
            return ((System.String)a).Replace(b, c);
        }
        /// <summary>
        /// Binds c, d and e to {0}, {1} and {2}. For example, "{0};{1};{2}" with 1, 2 and 3 appends
        /// "1;2;3".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendFormatFive(object a, object b, object c, object d, object e)
        {
            return ((System.Text.StringBuilder)a).AppendFormat((System.String)b, c, d, e);
        }
        /// <summary>
        /// Returns a new string with c inserted at index b, so "abc" with b = 1 and "X" gives
        /// "aXbc". b must lie between 0 and the string length, or ArgumentOutOfRangeException is
        /// thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InsertString(object a, Int32 b, object c)
        {
            return ((System.String)a).Insert(b, (System.String)c);
        }
        /// <summary>
        /// Decimal addition throws OverflowException instead of wrapping when the sum leaves the
        /// decimal range.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal AddDecimal(System.Decimal a, System.Decimal b)
        {
            return a + b;
        }
        /// <summary>
        /// A ushort from 0 to 65535 converts to decimal exactly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal UShortToDecimal(System.UInt16 a)
        {
            return (decimal)a;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRegDataB(object a)
        {
            return ((Brideno.RegData)a).DataB;
        }
        /// <summary>
        /// Casts a to byte[] and passes it, together with offset sh, to this class's IsTime,
        /// returning that result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTime2(object a, Int32 sh)
        {
            return IsTime((System.Byte[])a, sh);
        }
        /// <summary>
        /// Math.Abs returns the magnitude of a, and NaN stays NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double AbsDouble(double a)
        {
            return System.Math.Abs(a);
        }
        /// <summary>
        /// Math.Pow raises a to the power b: Pow(10, 2) is 100, Pow(2, -1) is 0.5, and Pow(x, 0) is
        /// 1 for any x, including NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double PowDouble(double a, double b)
        {
            return System.Math.Pow(a, b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPriborChannels(object a)
        {
            return ((Brideno.PriborConfig)a).Chanels;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearCurves(object a)
        {
            ((System.Collections.Generic.List<Brideno.Registration.Curve>)a).Clear();
        }
        /// <summary>
        /// Passes its four arguments unchanged, in the same order, to CreateDefaultChannels.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ForwardToHelper(int a, object b, object c, int d)
        {
            CreateDefaultChannels(a, b, c, d);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetChanelMask(object a, object b)
        {
            ((Brideno.ChanelInfo)a).Mask = (System.String)b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartPerfCounter(object a)
        {
            ((Brideno.PerfCounter)a).Start();
        }
        /// <summary>
        /// Thread.Start(object) hands b to the thread's ParameterizedThreadStart delegate and
        /// returns without waiting for it. A thread built with a parameterless ThreadStart throws
        /// InvalidOperationException, and starting the same thread twice throws
        /// ThreadStateException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartThread(object a, object b)
        {
            ((System.Threading.Thread)a).Start(b);
        }
        /// <summary>
        /// Calls FinishAndShowTime on the PerfCounter passed in. StartPerfCounter calls Start on
        /// whichever instance it receives.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FinishPerfCounter(object a)
        {
            ((Brideno.PerfCounter)a).FinishAndShowTime();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRegFiltersInterval()
        {
            return Brideno.RegFilters.Interval;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRecordIntervalInfo(object a)
        {
            return ((Brideno.Registration.RecordInterval)a).IntervalInfo;
        }
        /// <summary>
        /// Looks up an item in the CurvesCollection by the name string b through GetItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurveByName(object a, object b)
        {
            return ((Brideno.Registration.CurvesCollection)a).GetItem((System.String)b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSpectrVisible(object a, bool b)
        {
            ((Brideno.Registration.Spectr)a).Visible = b;
        }
        /// <summary>
        /// Path.GetTempFileName creates a zero-byte file with a unique name in the user's temp
        /// folder and returns its full path. The file already exists when the call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTempFileName()
        {
            return System.IO.Path.GetTempFileName();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseRecordInterval(object a)
        {
            ((Brideno.Registration.RecordInterval)a).Close();
        }
        /// <summary>
        /// Copies a to b, where c is the overwrite flag. With c false, an existing b makes the call
        /// throw IOException; with c true, b is replaced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyFile(object a, object b, bool c)
        {
            System.IO.File.Copy((System.String)a, (System.String)b, c);
        }
        /// <summary>
        /// Writes the short as two little-endian bytes, which is the layout ReadInt162 reads back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteInt16(object a, System.Int16 b)
        {
            ((System.IO.BinaryWriter)a).Write(b);
        }
        /// <summary>
        /// Reads the whole file into one string. The encoding is taken from a byte order mark if
        /// one is present, otherwise UTF-8 is used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadAllText(object a)
        {
            return File.ReadAllText((System.String)a);
        }
        /// <summary>
        /// Creates an XmlReader over the TextReader a. The reader starts before the first node, so
        /// GetXmlNodeType reports None until Read is called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateXmlReader(object a)
        {
            return System.Xml.XmlReader.Create((System.IO.TextReader)a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Xml.XmlNodeType GetXmlNodeType(object a)
        {
            return ((System.Xml.XmlReader)a).NodeType;
        }
        /// <summary>
        /// Splits on every separator character in b. For example, "a;b;;c" split on ';' gives four
        /// parts, one of them empty. A null or empty separator array splits on white space.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SplitString(object a, object b)
        {
            return ((System.String)a).Split((System.Char[])b);
        }
        /// <summary>
        /// Removes only the listed characters, and only at both ends. For example, "--5--" trimmed
        /// of '-' gives "5".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimChars(object a, object b)
        {
            return ((System.String)a).Trim((System.Char[])b);
        }
        /// <summary>
        /// Builds an opaque colour with alpha 255 from red a, green b and blue c. Each component
        /// must be between 0 and 255, or ArgumentException is thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color ColorFromArgb(Int32 a, Int32 b, Int32 c)
        {
            return System.Drawing.Color.FromArgb(a, b, c);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColorCount(object a)
        {
            return ((System.Collections.Generic.List<System.Drawing.Color>)a).Count;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SavePalettIntervals(object a, object b)
        {
            ((Brideno.Registration.PalettIntervals)a).Save((System.String)b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LoadPlanshet(object a)
        {
            return Brideno.Registration.Planshet.FromFile((System.String)a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetLineWidth(object a)
        {
            return ((Brideno.Registration.LineCurve)a).LineWidth;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLineWidth(object a, int b)
        {
            ((Brideno.Registration.LineCurve)a).LineWidth = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetRele(object a)
        {
            return ((Brideno.PriborConfig)a).Rele;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBackUpPath()
        {
            return Brideno.RegPaths.BackUpPath;
        }
        /// <summary>
        /// With Multiselect true, GetFileNames can return several selected paths, not just one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMultiselect(object a, bool b)
        {
            ((System.Windows.Forms.OpenFileDialog)a).Multiselect = b;
        }
        /// <summary>
        /// The filter string is made of label and pattern pairs separated by '|', such as "XML
        /// files|*.xml|All files|*.*". An odd number of parts throws ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFileFilter(object a, object b)
        {
            ((System.Windows.Forms.FileDialog)a).Filter = (System.String)b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ShowProgress(object a, bool b)
        {
            return Brideno.Progress.Show((System.String)a, b);
        }
        /// <summary>
        /// Passes the 16-bit value to LIS.Swap and returns that result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort SwapBytes(ushort a)
        {
            return Brideno.LIS.Swap(a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetProgressValue(decimal a, decimal b)
        {
            Brideno.Progress.SetValue(a, b);
        }
        /// <summary>
        /// FileNames holds the full paths of the selected files, or an empty array when nothing was
        /// selected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileNames(object a)
        {
            return ((System.Windows.Forms.FileDialog)a).FileNames;
        }
        /// <summary>
        /// Creates every missing directory along the path. It does not fail when the directory
        /// already exists, and it returns a DirectoryInfo typed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDirectory(object a)
        {
            return System.IO.Directory.CreateDirectory((System.String)a);
        }
        /// <summary>
        /// Strips the folder and the last extension from a path, so "data\\run1.xml" gives "run1".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileNameWithoutExtension(object a)
        {
            return System.IO.Path.GetFileNameWithoutExtension((System.String)a);
        }
        /// <summary>
        /// ShowDialog shows the form modally and blocks until it closes, then returns a
        /// DialogResult such as OK or Cancel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Windows.Forms.DialogResult ShowFormDialog(object a)
        {
            return ((System.Windows.Forms.Form)a).ShowDialog();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSelectedString(object a)
        {
            return ((Brideno.Registration.GetStringDlg)a).Selected;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPlanshetChannels(object a)
        {
            return ((Brideno.Registration.Planshet)a).Channels;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPlanshetPriborName(object a)
        {
            return ((Brideno.Registration.Planshet)a).PriborName;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetModuleName(object a)
        {
            return ((Brideno.DeviceNumberDecoder)a).ModuleName;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetModuleName(object a, object b)
        {
            ((Brideno.DeviceNumberDecoder)a).ModuleName = (System.String)b;
        }
        /// <summary>
        /// MoveNext returns false once the enumerator has passed the last element. Current is only
        /// valid after a call that returned true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveNext2(object a)
        {
            return ((System.Collections.IEnumerator)a).MoveNext();
        }
        /// <summary>
        /// RuntimeHelpers.InitializeArray fills array a in one step from the static data block
        /// named by field handle b. The array's element type and length must match that data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeArray(object a, System.RuntimeFieldHandle b)
        {
            System.Runtime.CompilerServices.RuntimeHelpers.InitializeArray((System.Array)a, b);
        }
        /// <summary>
        /// Loads a PluginConfig from path a, using the Type b as the second argument to FromFile.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LoadPluginConfig(object a, System.Type b)
        {
            return Brideno.PluginConfig.FromFile((System.String)a, (System.Type)b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAsmAutoDetectTable(object a)
        {
            return ((Brideno.Registration.IntervalInfo)a).AsmAutoDetectTable;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLannolix2Table(object a, object b)
        {
            ((Brideno.Plugins.Lannolix2AutoForm.Lannolix2AutoConfig)a).Table = (Brideno.Plugins.Lannolix2AutoTablesData)b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetRegDataCounter(object a)
        {
            return ((Brideno.RegData)a).Counter;
        }
        /// <summary>
        /// Passes its four arguments unchanged, in the same order, to BuildChecksumReport.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ForwardToSrxkm(object a, Int32 b, object c, Int32 d)
        {
            BuildChecksumReport(a, b, c, d);
        }
        /// <summary>
        /// Writes the ushort as two little-endian bytes, the same width that WriteInt16 writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteUInt16(object a, System.UInt16 b)
        {
            ((System.IO.BinaryWriter)a).Write(b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPriborLibs(object a)
        {
            return ((Brideno.PriborConfig)a).Libs;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurveMnemonic(object a)
        {
            return ((Brideno.Registration.Curve)a).Mnemonic;
        }
    }
}
