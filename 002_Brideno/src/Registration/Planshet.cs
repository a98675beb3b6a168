/*
 * Holds a logging plan as an XML-serialized object: its curves (methods), tracks (Roads), device
 * name and serial numbers, output settings and acoustic parameters. Constants and device lengths
 * are read from per-device files under RegPaths.ConstPath, chosen by each curve's ConstantSourse
 * and the matching serial number from PriborNumber. For an assembly planshet, lengths and record
 * points come from the assembly file in the planshet's folder instead. PrepareCurvesForRecord
 * calls UpdateAsmRecPoints and then ReadConstants in that order, resets per-curve state, and
 * recomputes CurrentDeviceLength. The static Imported_Curves list is shared by every instance and
 * merged into the drawing lists. NeedRefresh stays silent until XmlLoadComplited sets
 * CaseSubscribed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using Brideno.Registration;
using Brideno.Plugins;

namespace Brideno.Registration
{
    /// <summary>
    /// Properties marked Browsable(false) stay out of the property grid; the shown ones carry
    /// PropertyOrder numbers from 5 to 100.
    /// </summary>
    [ GlobalizedObject( "Brideno.Properties.Planshet" )]
    [TypeConverter( typeof( PropertySorter ) )]
    public class Planshet : XmlSerrializedObject
    {
        //   !------   Case subsc  --------!
        private bool CaseSubscribed;

        /// <summary>
        /// Backing store for Curves; created empty in the constructor, so it is not null after
        /// construction.
        /// </summary>
        private CurvesCollection methodsList;
        private RoadsCollection roadsTable;
        private string priborType;
        /// <summary>
        /// Read through the PriborNumber getter, which refreshes its device list from the curves
        /// before returning it.
        /// </summary>
        private PriborNumber priborsNumbers;
        private LasWritingParams lasParams;
        private WarningCollection warnings;
        private string priborPicture;
        private UserFormat userFormat;
        private ChanelInfoCollection chanellInfos;
        private string headerTemplate;
        /// <summary>
        /// Rebuilt by ReadConstants, which clears it and adds at most one entry per ConstantSourse.
        /// </summary>
        private List<ClbDate> clbDatesFull;

        /// <summary>
        /// Shared by all planshets; DefaultDir uses it only when it is non-empty and names an
        /// existing folder under RegPaths.PlanshPath.
        /// </summary>
        public static string LastOpenedCategory = "";

        //   !------   Event was Bound  --------!
        public event EventHandler<EventArgs> NeedRefresh;

        /// <summary>
        /// Builds the config path from PriborName, and returns an empty string when that file is
        /// missing or reading it throws.
        /// </summary>
        public string GetChanelsView()
        {
            string ret = "";
            try
            {
                // With PriborName "ABC", the file read is RegPaths.CfgPath + "ABC" + RegExts.Cfg.
                string config = RegPaths.CfgPath + PriborName + RegExts.Cfg;
                if ( File.Exists( config ) )
                    ret = PriborConfig.FromFile( config ).GetChanelsListString();
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// Every line curve gets the same channel text, including those in CommonCurves, because
        /// LineCurves appends them.
        /// </summary>
        public void PrepareForBrowsing()
        {
            string chanels = GetChanelsView();
            foreach ( LineCurve c in LineCurves )
                c.ChannlesInfo = chanels;
            // Runs last so CurrentDeviceLength matches the current curves and device numbers.
            UpdateDeviceLengthes();
        }

        /// <summary>
        /// For an assembly planshet: the curves edited here go back to the modules of its assembly
        /// file. Each module's curve of the same name takes this planshet's curve, keeping the
        /// module's record point and offset, and the assembly is saved.
        /// </summary>
        public void SaveCurveParamsForAsm()
        {
            // The assembly file is looked for in the planshet's own folder, named by AssemblyFile
            // with the assembly extension.
            string asm_file = Path.GetDirectoryName( FileName ) + @"\" + AssemblyFile + RegExts.Assmenbly;
            // Nothing is changed or saved for a planshet that is not an assembly, or when its
            // assembly file is absent.
            if ( !IsAssembly || !File.Exists( asm_file ) )
                return;
            Asm asm = XmlSerrializedObject.FromFile<Asm>( asm_file );
            foreach ( PltAsmEntry entry in asm.Selected.OfType<PltAsmEntry>() )
            {
                CurvesCollection curves = entry.Planshet.Curves;
                for ( int i = 0; i < curves.Count; i++ )
                {
                    // Matches by exact, case-sensitive name; with duplicate names, the first curve
                    // in this planshet is used.
                    Curve edited = Curves.FirstOrDefault( c => c.Name == curves[ i ].Name );
                    if ( edited == null )
                        continue;
                    // An XML clone, so the module's list does not hold the same object as this
                    // planshet's curve.
                    Curve copy = (Curve)Utils.CloneXml( edited );
                    // The module keeps its own record point and offset; every other setting comes
                    // from the edited curve.
                    copy.RecordPoint = curves[ i ].RecordPoint;
                    copy.RecordPointOffset = curves[ i ].RecordPointOffset;
                    curves[ i ] = copy;
                }
            }
            // The assembly is saved whenever it was loaded, whether or not any curve matched.
            asm.Save();
        }

        /// <summary>
        /// Copies device lengths from constants files into the assembly's modules and saves it. It
        /// then copies record points from the assembly's combined planshet onto same-named curves
        /// here. UpdateDeviceLengthes runs in every case.
        /// </summary>
        public void UpdateAsmRecPoints()
        {
            string asm_file = Path.GetDirectoryName( FileName ) + @"\" + AssemblyFile + RegExts.Assmenbly;
            if ( IsAssembly && File.Exists( asm_file ) )
            {
                Asm asm = XmlSerrializedObject.FromFile<Asm>( asm_file );
                foreach ( PltAsmEntry entry in asm.Selected.Where( a => a is PltAsmEntry ).Select( a => a as PltAsmEntry ) )
                {
                    // Only the first device source of a module is used; a module whose curves name
                    // no source is skipped.
                    string[] pribors = entry.Planshet.GetVariblePribors();
                    if ( pribors.Length == 0 )
                        continue;

                    string cnst_file = RegPaths.ConstPath + pribors[ 0 ] + RegExts.Const;
                    // The serial number is looked up in this planshet's PriborNumber, not the
                    // module's.
                    string deviceNumber = this.PriborNumber.GetNumber( pribors[ 0 ] );
                    if ( !File.Exists( cnst_file ) )
                        continue;

                    DeviceConstants dc = XmlSerrializedObject.FromFile<ConstantsCollection>( cnst_file ).Collection.GetItem( deviceNumber ) as DeviceConstants;
                    // Modules whose constants lack the device or its length keep their current
                    // length.
                    if ( dc == null || !dc.DeviceLength.HasValue )
                        continue;

                    entry.Length = dc.DeviceLength.Value;
                    // Entries in the Available list with the same GetName also get the new length,
                    // so both lists agree.
                    IEnumerable<AsmEntry> available = asm.Available.Where( a => a is PltAsmEntry ).Where( a => a.GetName() == entry.GetName() );
                    if ( available.Count() > 0 )
                        available.First().Length = entry.Length;
                }
                asm.Save();

                // The combined planshet is built after the lengths above have been set on the asm
                // object.
                foreach ( Curve asmCurve in asm.CreatePlanshet().Curves )
                {
                    foreach ( Curve c in Curves )
                    {
                        // Every curve here with a matching name receives the values, not just the
                        // first.
                        if ( asmCurve.Name == c.Name )
                        {
                            c.RecordPointOffset = asmCurve.RecordPointOffset;
                            c.RecordPoint = asmCurve.RecordPoint;
                        }
                    }
                }
            }
            UpdateDeviceLengthes();
        }

        //   !------   On Declaration of PriborNumChanged  --------!
        public void PriborNumChanged( object seneder, EventArgs e )
        {
            // NeedRefresh is raised only after XmlLoadComplited has run and a handler is attached.
            if ( CaseSubscribed )
                if ( NeedRefresh != null )
                    NeedRefresh( this, EventArgs.Empty );
        }

        //   !------   Method GetVaribleProborsString  --------!
        public string GetVaribleProborsString()
        {
            // Joins the device sources with commas in upper case; sources "ab" and "Cd" give
            // "AB,CD". With no sources, the result is PriborName in upper case.
            string ret = "";
            string[] varbls = GetVariblePribors();
            for ( int i = 0; i < varbls.Length; i++ )
            {
                string Variable = varbls[ i ];
                if ( ret.Length > 0 )
                {
                    ret += ",";
                }

                ret += Variable;
            }

            if ( ret.Length == 0 )
            {
                ret = PriborName;
            }

            return ret.ToUpper();
        }

        //   !------   Method GetNumbersString  --------!
        public string GetNumbersString()
        {
            // Each device's number is appended with a trailing comma, in the order
            // GetVariblePribors returns the devices.
            var ret = "";
            var Vars = GetVariblePribors();
            for ( var Lp = 0; Lp < Vars.Length; Lp++ )
            {
                var vr = Vars[ Lp ];
                ret = ret + this.PriborNumber.GetNumber( vr ) + ",";
            }

            return ret.Trim().Trim( ';' );
        }

        //   !------   Returns distinct nonempty ConstantSourse values of the curves  --------!
        public string[] GetVariblePribors()
        {
            // Sources are compared in upper case, so "ab" and "AB" count once, and they keep the
            // order in which they are first seen.
            List<string> variables = new List<string>();
            foreach ( Curve c in Curves )
            {
                if ( variables.Contains( c.ConstantSourse.ToUpper() ) )
                    continue;
                // Curves with an empty ConstantSourse add nothing.
                if ( c.ConstantSourse.Length > 0 )
                {
                    variables.Add( c.ConstantSourse.ToUpper() );
                }
            }
            return variables.ToArray();
        }

        //   !------   Основная коллекция кривых   --------!
        [TxtFormatterAttribute]
        [GDisplayName( "Methods", "Методы" )]
        [PropertyOrder( 10 )]
        public CurvesCollection Curves
        {
            get { return methodsList; }
            set { methodsList = value; }
        }

        /// <summary>
        /// The kinds of method a planshet's curve list takes (the types its DataTypeSupported
        /// accepts), each with a new item, for the editor's "add" choice.
        /// </summary>
        public List<NewItemVariant> GetNewPlanshetMethodVariants()
        {
            // Each call creates fresh NewItem instances, so callers can add them without sharing
            // objects.
            return new List<NewItemVariant>()
            {
                new NewItemVariant() { Name = "Curve".Loc("Кривая"), NewItem = new LineCurve() },
                new NewItemVariant() { Name = "Acoustic".Loc("Акустика"), NewItem = new Acoustic() },
                new NewItemVariant() { Name = "Spectrum".Loc("Спектр"), NewItem = new Spectr() },
            };
        }

        //   !------   Все спектральные кривые  --------!
        [Browsable( false )]
        public List<Spectr> Spectrs
        {
            get
            {
                // Returns a new list each call, so adding to it does not change Curves.
                return Curves.Where( c => c is Spectr ).Select( c => c as Spectr ).ToList();
            }
        }

        //   !------   Общие кривые  --------!
        [Browsable( false )]
        public List<LineCurve> CommonCurves
        {
            // May be null; LineCurves and DrawingCurves check for that before appending.
            get;
            set;
        }

        //   !------   Основная таблица проходок  --------!
        [PropertyOrder( 20 )]
        public RoadsCollection Roads
        {
            get { return roadsTable; }
            set { roadsTable = value; }
        }
        
        //   !------   Тип прибора      --------!
        [FileSearсh( Path = @"Cfg\", Ext = ".pcfg" )]
        [PropertyOrder( 5 )]
        [TxtFormatterAttribute( Name = "DEVICE_NAME" )]
        public string PriborName
        {
            get { return priborType; }
            set { priborType = value; }
        }

        //   !------   Серийные номера блоков прибора      --------!
        [TxtFormatterAttribute( Name = "DEVICE_NUMBER" )]
        [PropertyOrder( 6 )]
        public PriborNumber PriborNumber
        {
            get
            {
                // The device list is refreshed from the current curves on every read, so it
                // follows any curve edits.
                priborsNumbers.SetPriborsList( GetVariblePribors() );
                return priborsNumbers;
            }
            set
            {
                // Listeners are told before the new value is stored, and also when the same object
                // is assigned again.
                PriborNumChanged( this, null );
                if ( priborsNumbers != value )
                {
                    priborsNumbers = value;
                }
            }
        }

        //   !------   Параметры записи LAS      --------! 
        [PropertyOrder( 25 )]
        public LasWritingParams LasWritingParams
        {
            get { return lasParams; }
            set { lasParams = value; }
        }

        //   !------   Различные предупреждения      --------!
        [GDisplayName( "Предупреждения" )]
        [PropertyOrder( 30 )]
        public WarningCollection Warnings
        {
            get { return warnings; }
            set { warnings = value; }
        }

        //   !------   Рисунок прибора      --------!
        [FileSearсh( Path = @"Pictures\", Ext = ".gif" )]
        [PropertyOrder( 40 )]
        [Browsable( false )]
        public string PriborPicture
        {
            get { return priborPicture; }
            set { priborPicture = value; }
        }

        //   !------   Пользовательские установки формата чисел и т.д.   --------!
        [PropertyOrder( 70 )]
        public UserFormat UserFormat
        {
            get { return userFormat; }
            set { userFormat = value; }
        }

        //   !------   Параметры каналов канала данных   --------!
        [GDisplayName( "Каналы данных" )]
        [PropertyOrder( 80 )]
        public ChanelInfoCollection Channels
        {
            get { return chanellInfos; }
            set { chanellInfos = value; }
        }

        //   !------   Шаблон заголовка печати      --------!
        [FileSearсh( Path = @"REPORT", Ext = ".rtf" )]
        [GDisplayName( "Шаблон заголовка печати (RTF)" )]
        [PropertyOrder( 100 )] 
        public string RtfHeaderTemplate
        {
            get { return headerTemplate; }
            set { headerTemplate = value; }
        }

        //   !------   Подмножество только линейчатых кривых  --------!
        [XmlIgnore]
        [Browsable( false )]
        public List<LineCurve> LineCurves
        {
            get { 
                // Marked XmlIgnore: it is rebuilt from Curves plus CommonCurves on each read and
                // is not written to XML.
                var ret = Curves.Where( c => c is LineCurve ).Select( c => c as LineCurve ).ToList();
                if (CommonCurves != null)
                    ret.AddRange( CommonCurves );
                return ret;
            }
        }


        //   !------   Подмножество только Acoustic кривых  --------!
        [Browsable( false )]
        public List<Acoustic> Acoustics
        {
            get
            {
                return Curves.Where( c => c is Acoustic ).Select( c => c as Acoustic ).ToList();
            }
        }

        [Browsable( false )]
        public HorizDeviceSettings HorizDeviceSettings
        {
            get;
            set;
        }

        [Browsable( false )]
        public string CurrentForm
        {
            get;
            set;
        }
        //   !------   Параметры модуля подсчета коэффициентов звукового каротажа  --------!
        [Browsable( false )]
        public CalcAcWinsParams AcWinsParams
        {
            get;
            set;
        }

        //   !------   Параметры элемента каскада АСМ  --------!
        [Browsable( false )]
        public KaskadAsmUniversalItemParam KaskadItemParam
        {
            get;
            set;
        }

        //   !------   Параметры модуля сборки АКС (MeltelinAKSAsm)  --------!
        [Browsable( false )]
        public Brideno.Plugins.MeltelinAksAsmItemParam MeltelinAksAsmItemParam
        {
            get;
            set;
        }

        [Browsable( false )]
        public string AsmItemsNamesPrefix
        {
            get;
            set;
        }

        /// <summary>
        /// Начало запроса A485 (байты перед кодом прибора), которое Lannolix2Auto485 дополняет кодом прибора.
        /// </summary>
        [Browsable( false )]
        public string Lannolix2PortName
        {
            // Starts as an empty string rather than null.
            get;
            set;
        } = "";

        [Browsable( false )]
        public List<ClbDate> ClbDatesFull
        {
            get { return clbDatesFull; }
            set { clbDatesFull = value; }
        }

        /// <summary>
        /// One record per device source: its name, the date from its constants and the serial
        /// number used.
        /// </summary>
        public class ClbDate
        {
            string name;
            DateTime date;
            string num;

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public DateTime Date
            {
                get { return date; }
                set { date = value; }
            }

            public string Num
            {
                get { return num; }
                set { num = value; }
            }
        }

        /// <summary>
        /// Filled by ReadConstants with entries of the form source + "_" + short date, one per
        /// distinct pair.
        /// </summary>
        [Browsable( false )]
        public List<string> ClbDates;

        [Browsable( false )]
        public decimal AcousticBase
        {
            // Reads AcWinsParams.Base as a decimal; AcWinsParams is created in the constructor.
            get { return (decimal)AcWinsParams.Base; }
        }

        /// <summary>
        /// Backing value for AcousticPorog, 56 unless set; the constructor sets it again.
        /// </summary>
        int GorSez = 56;

        [Browsable( false )]
        public int AcousticPorog
        {
            get { return GorSez; }
            set { GorSez = value; }
        }

        bool UseAcousticBlocking = false;

        [Browsable( false )]
        public bool AcousticBlockingManual
        {
            get { return UseAcousticBlocking; }
            set { UseAcousticBlocking = value; }
        }

        /// <summary>
        /// Backing value for AcousticBlockTime1, 100 unless set.
        /// </summary>
        int TimeBlockMK = 100;

        [Browsable( false )]
        public int AcousticBlockTime1
        {
            get { return TimeBlockMK; }
            set { TimeBlockMK = value; }
        }

        /// <summary>
        /// Backing value for AcousticBlockTime2, 100 unless set.
        /// </summary>
        int TimeBlockNS = 100;

        [Browsable( false )]
        public int AcousticBlockTime2
        {
            get { return TimeBlockNS; }
            set { TimeBlockNS = value; }
        }

        //   !------   Параметры прорисовки групп параметров, используется в спектрах, возможно будет расширяться  --------!
        [Browsable( false )]
        public SpectrGroupVisibleItems SpectrsGroupsVisibleSettings
        {
            get;
            set;
        }
        //   !------   Текущая длина снаряда  --------!
        decimal currentDeviceLength = 0;
        /// <summary>
        /// Written by UpdateDeviceLengthes from GetLengthes().FullLength.
        /// </summary>
        [Browsable(false)]
        public decimal CurrentDeviceLength
        {
            get { return currentDeviceLength; }
            set { currentDeviceLength = value; }
        }
        //   !------   Для неравномерных зон с метками используется внешний файл с описанием тех зон  --------!
        string mtZonesFile = "";
        [Browsable(false)]
        public string MTZonesFile
        {
            get { return mtZonesFile; }
            set { mtZonesFile = value; }
        }

        //   !------   Файл используемого снаряда (сборки)  --------!
        string assemblyFile = ""; 
        [Browsable(false)]
        public string AssemblyFile
        {
            get { return assemblyFile; }
            set { assemblyFile = value; }
        }
        //   !------   Данный план – снаряд (сборка)? --------!
        bool IsAssmbPlt = false;
        [Browsable(false)]
        public bool IsAssembly
        {
            get { return IsAssmbPlt; }
            set { IsAssmbPlt = value; }
        }

        [Browsable(false)]
        public List<LineCurve> LasCurves
        {
            get 
            {
                // Only line curves from Curves are included; CommonCurves are not.
                return Curves.Where( c => c is LineCurve && (c as LineCurve).SaveCurveToLas ).Select( c => c as LineCurve ).ToList();
            }
        }
        //   !------   Глобальный список импортированных кривых  --------!
        [Browsable( false )]
        [XmlIgnore]
        public static List<LineCurve> Imported_Curves
        {
            // Static and shared by every planshet; the static constructor sets it to an empty
            // list.
            get;
            set;
        }

        [XmlIgnore]
        [Browsable( false )]
        public List<LineCurve> InWindowCurves
        {
            // Looks only at Curves, so CommonCurves are left out even if they are shown.
            get { return Curves.Where( c => c is LineCurve ).Select( c => c as LineCurve ).Where( c => c.ShowInWindow ).ToList(); }
        }

        [Browsable( false )]
        [XmlIgnore]
        public List<LineCurve> DrawingLineCurves
        {
            get
            {
                // The order is imported curves first, then this planshet's line curves, then
                // CommonCurves.
                List<LineCurve> ret = new List<LineCurve>( Imported_Curves );
                ret.AddRange( LineCurves );
                return ret;
            }
        }

        [XmlIgnore]
        [Browsable( false )]
        public List<Curve> DrawingCurves
        {
            get
            {
                // Holds imported curves, then every curve of any type from Curves, then
                // CommonCurves when present.
                List<Curve> ret = new List<Curve>();
                ret.AddRange( Imported_Curves.Select( c => c as Curve ) );
                ret.AddRange( Curves );
                if (CommonCurves != null)
                    ret.AddRange( CommonCurves.Select( c => c as Curve ) );
                return ret;
            }
        }

        [Browsable( false )]
        public decimal MaxPosition
        {
            get
            {
                // Only visible tracks that are not Above count; it returns 0 when there are no
                // tracks or none qualifies.
                if ( Roads.Count == 0 ) return 0;
                var rs = Roads.Where( r => !r.Above && r.Visible );
                if ( rs.Count() == 0 ) return 0;
                return rs.Max( r => r.EndPosition );
            }
        }

        /// <summary>
        /// Track numbers start at 1: index 1 returns Roads[0]; 0, negative values or values above
        /// Roads.Count throw ArgumentException.
        /// </summary>
        public Road GetRoad( int index )
        {
            if ( index - 1 >= 0 )
            {
                if ( index - 1 < Roads.Count )
                    return Roads[ index - 1 ];
            }
            throw new ArgumentException( "Индекс " + index + " выходит за границы 1..." + Roads.Count + "!" );
        }

        [Browsable( false )]
        public int MaxCurvesInRoad
        {
            get
            {
                // Groups drawing curves by track number and skips 0, out-of-range and Above
                // tracks. With 3 curves on track 1 and 5 on an Above track 2, the result is 3.
                var rs = DrawingCurves.GroupBy( c => c.Road ).Where( a => a.Key > 0 && a.Key <= Roads.Count && !Roads[ a.Key - 1 ].Above );
                if ( rs.Count() == 0 ) return 0;
                return rs.Max( g => g.Count() );
            }
        }

        [Browsable( false )]
        public int AboveCurvesCount
        {
            get
            {
                // Counts only Curves, not imported or common curves, whose track number points at
                // an Above track.
                int ret = 0;
                foreach ( Curve c in Curves )
                {
                    int i = c.Road - 1;
                    if ( i >= 0 && i < Roads.Count && Roads[ i ].Above )
                        ret += 1;
                }
                return ret;
            }
        }

        [Browsable( false )]
        public decimal MaxRecordPoint
        {
            get
            {
                // 0 for an empty list, since Max would throw on an empty sequence.
                if ( Curves.Count == 0 ) return 0;
                return Curves.Max( c => c.RecordPoint );
            }
        }

        [Browsable( false )]
        public int MaxRecordPointCm
        {
            get
            {
                // The value times 100, truncated toward zero: a record point of 1.237 gives 123.
                return (int)(MaxRecordPoint * 100);
            }
        }

        [Browsable(false)]
        public int MinRecordPointCm
        {
            get
            {
                // Truncation is toward zero, so -0.015 gives 0 and -0.025 gives -2.
                return ( int )( MinRecordPoint * 100 );
            }
        }

        [Browsable(false)]
        public int MinVisibleRecordPointCm
        {
            get
            {
                if (Curves.Count == 0)
                    return 0;
                // Only curves on an existing track are counted here. If no curve qualifies, the
                // result is 0, the same as when Curves is empty.
                return (int)(100 * ( Curves.Where( c => c.Road > 0 && c.Road <= Roads.Count ).Select( c => c.RecordPoint ).DefaultIfEmpty( 0 ).Min() ));
            }
        }

        [Browsable( false )]
        public decimal MinRecordPoint
        {
            get
            {
                // 0 for an empty list, since Min would throw on an empty sequence.
                if ( Curves.Count == 0 ) return 0;
                return Curves.Min( c => c.RecordPoint );
            }
        }

        [XmlIgnore]
        [Browsable( false )]
        public string RelativeFileName
        {
            get
            {
                // Null until the planshet has a file name.
                if ( FileName == null )
                    return null;
                // Keeps only the parent folder and the file: X\Cat\p.plt gives Cat\p.plt.
                return Path.GetFileName( Path.GetDirectoryName( FileName ) ) + @"\" + Path.GetFileName( FileName );
            }
        }

        public override XmlSerrializedObject CreateNew()
        {
            // Gives the editor an empty planshet of this type.
            return new Planshet();
        }

        public override string EditorCaption
        {
            get { return "Планшет"; }
        }

        public override string DefaultDir
        {
            get
            {
                // Opens in the last used category folder when it still exists, otherwise in the
                // planshet root.
                if ( LastOpenedCategory.Length > 0 && Directory.Exists( RegPaths.PlanshPath + LastOpenedCategory ) )
                    return RegPaths.PlanshPath + LastOpenedCategory + @"\";
                return RegPaths.PlanshPath;
            }
        }

        [Browsable( false )]
        public override string FileFilter
        {
            // Filters the file dialog to the .plt extension.
            get { return string.Format( "Планшеты (*{0})|*{0}", ".plt" ); }
        }

        public Planshet GetClone()
        {
            // Returns the base Clone result typed as Planshet.
            return (Planshet)Clone();
        }

        /// <summary>The main Lornelio tool's planshet, which the dialog recording controls talk to (null until set).</summary>
        public static Planshet LornelioMain { get; set; }

        public static Planshet FromFile( string fileName )
        {
            // Loads a planshet through the shared XML loader.
            return XmlSerrializedObject.FromFile<Planshet>( fileName );
        }

        /// <summary>
        /// The planshet's methods (its curve names) in one line, as the planshet list shows them.
        /// </summary>
        public string GetMethodsDescription()
        {
            // Names are joined in list order; an empty list gives an empty string.
            return string.Join( ", ", Curves.Select( c => c.Name ) );
        }

        public string GetTrackDescription( Road r )
        {
            // The track number is its 1-based position; a track not in Roads gives 0 and so lists
            // curves whose Road is 0.
            int roadIndex = Roads.IndexOf( r ) + 1;
            StringBuilder sb = new StringBuilder();
            foreach ( Curve curve in Curves.Where( c => c.Road == roadIndex ) )
            {
                // Names are added until the text passes 20 characters. "GR", "NEUTRON_LONG",
                // "CALIPER_X", "SP" give "GR, NEUTRON_LONG, CALIPER_X..." because the check
                // happens before each later name.
                if ( sb.Length > 20 )
                {
                    sb.Append( "..." );
                    break;
                }
                if ( sb.Length > 0 )
                    sb.Append( ", " );
                sb.Append( curve.Name );
            }
            return r.Name + " (" + sb.ToString() + ")";
        }

        [Browsable( false )]
        public bool CompareMode
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Shows the planshet by its Name in lists.
            return Name;
        }

        public override void XmlLoadComplited()
        {
            // Called after XML loading; from then on, PriborNumber assignments raise NeedRefresh.
            CaseSubscribed = true;
        }

        /// <summary>
        /// Writes the constants of every line curve of the planshet stored in an interval file, curve by
        /// curve, as text (code page 1251) to destFile, for comparing them with the current ones.
        /// </summary>
        public void Decode_ConstFile( string intervalFile, string destFile )
        {
            // The interval file's own copy of the planshet is read; this planshet's curves are not
            // used.
            RecordInterval interval = new RecordInterval( intervalFile, true );
            try
            {
                // The destination file is overwritten, not appended to.
                using ( StreamWriter writer = new StreamWriter( destFile, false, System.Text.Encoding.GetEncoding( 1251 ) ) )
                    foreach ( LineCurve curve in interval.IntervalInfo.Planshet.Curves.OfType<LineCurve>().Where( c => c.Constants != null ) )
                    {
                        writer.WriteLine( curve.Name );
                        writer.WriteLine( curve.Constants.ToStringList() );
                    }
            }
            finally
            {
                // Closes the interval even when writing fails.
                interval.Close();
            }
        }

        //   !------   Читает константы времени для каждой проходка, для каждого прибора, установленного на проходке. Кэширует используемые файлы констант  --------!
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReadConstants( bool showMessage )
        {
            // For each curve, loads its device's constants and assigns the curve's constants and
            // record point. It also gathers calibration dates into ClbDates and ClbDatesFull, then
            // updates the device length.
            List<string> dates = new List<string>();

            // Each constants file is parsed once per call; a missing file is never cached, so its
            // existence is checked again for each curve.
            Dictionary<string, ConstantsCollection> cc = new Dictionary<string, ConstantsCollection>();
            // Serial numbers are cached per source, so PriborNumber is read once per device.
            Dictionary<string, string> cashe_nums = new Dictionary<string, string>();

            // Old calibration records are dropped, so removed devices do not linger.
            ClbDatesFull.Clear();

            foreach ( Curve c in Curves )
            {
                string file = RegPaths.ConstPath + c.ConstantSourse + RegExts.Const;
                if ( !cc.ContainsKey( file ) )
                {
                    if ( File.Exists( file ) )
                    {
                        cc.Add( file, ConstantsCollection.FromFile( file ) );
                    }
                }

                // Curves whose constants file does not exist keep their current constants and
                // record point.
                if ( !cc.ContainsKey( file ) ) continue;
                ConstantsCollection consts = cc[ file ];

                string cr_name = c.Name;

                if ( !cashe_nums.ContainsKey( c.ConstantSourse ) )
                    cashe_nums.Add( c.ConstantSourse, PriborNumber.GetNumber( c.ConstantSourse ) );
                string deviceNumber = cashe_nums[ c.ConstantSourse ];

                CurveConstants curveConstants = consts.GetCurveConstants( deviceNumber, cr_name );
                DeviceConstants deviceConstants = consts.Collection.GetItem( deviceNumber ) as DeviceConstants;

                // The date is recorded even when the curve itself has no constants in the file.
                if ( deviceConstants != null && deviceConstants.Date.HasValue )
                {
                    // Source "AB" with a date gives "AB_" plus the short date in the current
                    // culture's format.
                    string date = c.ConstantSourse + @"_" + deviceConstants.Date.Value.ToShortDateString();
                    if ( !dates.Contains( date ) )
                        dates.Add( date );

                    // Later curves of the same source overwrite the existing record rather than
                    // adding another.
                    ClbDate cbd = ClbDatesFull.Where( a => a.Name == c.ConstantSourse ).FirstOrDefault();
                    if ( cbd != null )
                    {
                        cbd.Date = deviceConstants.Date.Value;
                        cbd.Num = deviceNumber;
                    }
                    else
                        ClbDatesFull.Add( new ClbDate() { Name = c.ConstantSourse, Date = deviceConstants.Date.Value, Num = deviceNumber } );
                }

                if ( curveConstants == null ) continue;

                // Only line curves store the constants object; other kinds only get the record
                // point below.
                if ( c is LineCurve )
                    ( c as LineCurve ).Constants = curveConstants;

                // The record point is the curve's offset plus the constants value: offset 0.5 and
                // 1.2 give 1.7.
                decimal? recordPoint = curveConstants.AdditCurveInfo.RecordPoint;
                if ( recordPoint.HasValue )
                    c.RecordPoint = c.RecordPointOffset + recordPoint.Value;
            }
            // Replaces the list object, so holders of the old list do not see the new dates.
            ClbDates = dates;
            UpdateDeviceLengthes();
        }

        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrepareCurvesForRecord()
        {
            // Assembly record points and offsets are applied first. ReadConstants then overrides
            // RecordPoint with offset plus constants for curves whose constants give one.
            UpdateAsmRecPoints();
            ReadConstants( false );

            foreach ( Curve c in Curves )
            {
                // Clears error state left from an earlier run.
                c.ErrorWhileCalculating = false;
                c.Errors.Clear();
            }

            foreach ( LineCurve c in LineCurves )
            {
                c.CalibratonEnabled = true;
                c.LastValues.Clear();
            }

            // Names are made unique case-insensitively by adding _1, _2 and so on. "GR", "gr",
            // "GR" become "GR", "gr_1", "GR_2".
            List<string> uniqueNames = new List<string>();
            foreach ( Curve c in Curves )
            {
                int index = 1;
                string curName = c.Name;
                while ( uniqueNames.Contains( c.Name.ToLower() ) )
                {
                    c.Name = curName + @"_" + index++;
                }
                uniqueNames.Add( c.Name.ToLower() );
            }

            // Tracks are handled one by one, so the same colour may appear on different tracks.
            for ( int i = 1; i <= Roads.Count; i++ )
            {
                List<Color> usedColors = new List<Color>();
                foreach ( LineCurve c in LineCurves )
                {
                    if ( c.Road != i )
                        continue;

                    // A repeated colour gets the first channel below 255 raised by 1, then by 2
                    // more, then 3 more, and so on, until unused. From (10,20,30) the attempts are
                    // 11, then 13, then 16 for red.
                    int shift = 0;
                    while ( true )
                    {
                        Color color = c.LineColor;
                        shift++;
                        if ( !usedColors.Contains( color ) )
                            break;

                        if ( color.R != 255 )
                            c.LineColor = Color.FromArgb( (byte)( color.R + shift ), color.G, color.B );
                        else if ( color.G != 255 )
                            c.LineColor = Color.FromArgb( color.R, (byte)( color.G + shift ), color.B );
                        else if ( color.B != 255 )
                            c.LineColor = Color.FromArgb( color.R, color.G, (byte)( color.B + shift ) );

                        // Stops after 256 attempts; a white line that is already used stays as it
                        // is until then.
                        if ( shift > 255 )
                            break;
                    }
                    usedColors.Add( c.LineColor );
                }
            }

            UpdateDeviceLengthes();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeviceLengthes GetLengthes()  
        {
            // For an assembly, one length per selected module comes from the assembly file.
            // Otherwise, each device source with a constants file gets its constants length for
            // its serial number. Failing that, it gets the config's PriborLength when the source
            // equals PriborName case-insensitively, and otherwise 0.
            DeviceLengthes ret = new DeviceLengthes();

            string asm_file = Path.GetDirectoryName( FileName ) + @"\" + AssemblyFile + RegExts.Assmenbly;
            if ( IsAssembly && File.Exists( asm_file ) )
            {
                Asm asm = XmlSerrializedObject.FromFile<Asm>( asm_file );
                // Returns as soon as the assembly has been read; the constants files are not
                // consulted for an assembly.
                IEnumerable<DeviceLength> lengthes = asm.Selected.Select( a => new DeviceLength( a.GetName(), a.Length ) );
                ret.Modules.AddRange( lengthes );
                return ret;
            }

            string[] priborsNames = GetVariblePribors();
            for ( int i = 0; i < priborsNames.Length; i++ )
            {
                string name = priborsNames[ i ];

                string cnst_file = RegPaths.ConstPath + name + RegExts.Const;
                // A device without a constants file gets no entry at all, rather than a 0 length.
                if ( !File.Exists( cnst_file ) )
                    continue;

                ConstantsCollection consts = XmlSerrializedObject.FromFile<ConstantsCollection>( cnst_file );
                string deviceNumber = this.PriborNumber.GetNumber( name, false );
                DeviceConstants dc = consts.Collection.GetItem( deviceNumber ) as DeviceConstants;

                decimal len = 0;
                string config = RegPaths.CfgPath + PriborName + RegExts.Cfg;
                if ( dc != null && dc.DeviceLength.HasValue )
                {
                    len = dc.DeviceLength.Value;
                }
                else if ( name.ToLower() == PriborName.ToLower() && File.Exists( config ) )
                {
                    len = PriborConfig.FromFile( config ).PriborLength;
                }
                ret.Set( name, len );
            }
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateDeviceLengthes()
        {
            // Stores the combined length from GetLengthes; each call re-reads the files it uses.
            CurrentDeviceLength = GetLengthes().FullLength;
        }

        static Planshet()
        {
            // Runs once per process, so every instance shares one list from the start.
            Imported_Curves = new List<LineCurve>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Planshet()
        {
            // All collections and lists set here are non-null after construction; CommonCurves and
            // the other unset auto-properties stay null.
            methodsList = new CurvesCollection();
            roadsTable = new RoadsCollection();
            priborType = "";
            priborsNumbers = new PriborNumber();
            lasParams = new LasWritingParams();
            warnings = new WarningCollection();
            priborPicture = "";
            userFormat = new UserFormat();
            chanellInfos = new ChanelInfoCollection();
            AcWinsParams = new CalcAcWinsParams();
            clbDatesFull = new List<ClbDate>();
            ClbDates = new List<string>();
            GorSez = 56;
            TimeBlockMK = 100;
            TimeBlockNS = 100;
            mtZonesFile = "";
            assemblyFile = ""; 
            SpectrsGroupsVisibleSettings = new SpectrGroupVisibleItems();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ColorCurves()
        {
            // Replaces every line curve's colour, including CommonCurves, from ColorCollection in
            // track order. The index restarts at 0 for each track, so the first curve on every
            // track gets GetColor(0).
            for ( int i = 1; i <= Roads.Count; i++ )
            {
                Int32 count = 0;
                foreach ( LineCurve c in LineCurves )
                {
                    if ( c.Road != i )
                        continue;
                    c.LineColor = ColorCollection.GetColor( count++ );
                }
            }
        }
    }
}
