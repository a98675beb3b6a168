/*
 * IntervalInfo holds the data kept for one recorded depth interval: the planshet with its tool,
 * the depth range, the recording direction, the step and times, and the well and registrator data.
 * It also keeps tool lengths, marks, events, plug-in tags and the names of related files. The
 * constructors or Init take a planshet, a depth diapason and a recording session, stamp the start
 * time with the current time and mark the interval as modified. Save and Load round-trip the
 * object through XmlSerializer, which writes only public read/write properties, so computed
 * getters such as DiapasonM or ReferInfo are rebuilt from stored fields. The grid-visible
 * properties are ordered by PropertyOrder, and those marked Browsable(false) stay hidden from the
 * grid.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using Brideno.Plugins;
using Microsoft.Win32;
namespace Brideno.Registration
{
    /// <summary>
    /// PropertyOrder numbers used here run from 5 to 70; AsmItemsNames, DirectionStr and Modifed
    /// carry no order number.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class IntervalInfo : GlobalizedObject
    {
        [Browsable(false)]
        public string FileName
        {
            get => fileName;
            set => fileName=value;
        }
        private string fileName;

        /// <summary>
        /// Every constructor with arguments, and Init, set this to the same diap as Diapason, but
        /// assigning one property later leaves the other unchanged.
        /// </summary>
        [Browsable(false)]
        public DepthDiapason TrueDiapason
        {
            get => trueDiapason;
            set => trueDiapason=value;
        }
        DepthDiapason trueDiapason;

        private List<int> marks;
        private List<string> eventsCollection;
        private decimal nabegM;
        private string rtfHeader;
        private Planshet planshet;
        private DeviceLengthes deviceLengthes;
        private LasInfoCollection registratorInfo;
        private WellInfo well;
        private double avgSpeed;
        private int step;
        private DepthDiapason diapason;
        private DateTime startDateTime;
        private DateTime endDateTime;
        private RecDirection direction;
        private bool modified;
        private bool registredByTime;
        private bool replaceDepthToTrueDepth;
        private List<LasInfo> additionalGDTInfo;
        private List<BinaryTag> tag = new List<BinaryTag>(); // plug-ins add their tags to a new interval's list
        private string repeatCompareFile;
        private string repeatCompareProtocolFile;
        private Lannolix2AutoTablesData asmAutoDetectTable;
        private int lannolixMtVersion;
        private List<string> otherFormatFiles;
        private List<LIS.Block34Table> lisTables;
        private LasInfoCollection otherLasInfo;


        /// <summary>
        /// XmlSerializer needs this parameterless constructor for Load; all fields keep their
        /// defaults here except tag (an empty list) and Guid (a new value).
        /// </summary>
        public IntervalInfo()
        {
        }

        /// <summary>
        /// Unlike the constructors, Init does not touch step, so a fresh object keeps 0 and a
        /// reused one keeps its old step; s must not be null because s.Direction is read.
        /// </summary>
        public void Init(Planshet plt, DepthDiapason diap, RecSession s)
        {
            trueDiapason = diap;
            this.diapason = diap;
            this.planshet = plt;
            this.direction = s.Direction;
            this.startDateTime = DateTime.Now;
            modified = true;
		}
        /// <summary>
        /// Here registratorInfo and deviceLengthes stay null, so GetCurveInfo returns null and
        /// AsmItemsNames shows an empty string until they are assigned.
        /// </summary>
        public IntervalInfo(Planshet plt, DepthDiapason diap, RecSession s)
        {
            trueDiapason = diap;
            this.diapason = diap;
            this.planshet = plt;
            this.direction =s.Direction;
            this.step = s.Step;
            this.startDateTime = DateTime.Now;
            modified = true;
		}

        /// <summary>
        /// Same as the three-argument constructor, plus the well data and empty registrator info
        /// and tool lengths for the writer to fill.
        /// </summary>
        public IntervalInfo(Planshet plt, DepthDiapason diap, RecSession s,WellInfo well)
        {
            registratorInfo = new LasInfoCollection();
            deviceLengthes = new DeviceLengthes();
            trueDiapason = diap;
            this.diapason = diap;
            this.planshet = plt;
            this.direction = s.Direction;
            this.step = s.Step;
            this.startDateTime = DateTime.Now;
            Well = well;
            modified = true;
		}


        /// <summary>
        /// The additional GDT entries are the well's (the HRZ reader fills them from the well
        /// conditions); an empty collection when there are none.
        /// </summary>
        public LasInfoCollection GetWellInfo()
        {
            // A new collection is built on every call and filled from additionalGDTInfo when that
            // list exists.
            LasInfoCollection col = new LasInfoCollection();
            if (additionalGDTInfo != null)
                col.AddRange(additionalGDTInfo);
            return col;

        }

        /// <summary>
        /// Mnemonic of a tool of the assembly (by its name), as the recording was made; null when none is known.
        /// </summary>
        public string GetMnemonic(string priborName) => Mnemonics?.Find(m => m.MNEM == priborName)?.DATA;

        /// <summary>
        /// Mnemonics is keyed by MNEM and created on first use; calling SetMnemonic("X", "A") and
        /// then SetMnemonic("X", "B") leaves a single entry whose DATA is "B". Only the first entry
        /// with a matching name is ever updated.
        /// </summary>
        public void SetMnemonic(string priborName, string mnemonic)
        {
            if (Mnemonics == null)
                Mnemonics = new List<LasInfo>();
            var item = Mnemonics.Find(m => m.MNEM == priborName);
            if (item == null)
                Mnemonics.Add(new LasInfo(priborName, mnemonic));
            else
                item.DATA = mnemonic;
        }

        [Browsable(false)]
        public List<LasInfo> Mnemonics { get; set; }

        /// <summary>
        /// Returns the same object that RegistratorInfo exposes, not a copy, so changes made by the
        /// caller show up in the interval.
        /// </summary>
        public LasInfoCollection GetCurveInfo()
        {
            return registratorInfo;
        }
        public virtual void Save(Stream s)
        {
            // GetType() lets a derived class serialize its own extra public properties, while Load
            // always deserializes as IntervalInfo.
            XmlSerializer serializer = new XmlSerializer(GetType());
            serializer.Serialize(s, this);
        }

        public static IntervalInfo Load(Stream s)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(IntervalInfo));
            return (IntervalInfo)serializer.Deserialize(s);
        }

        public override string ToString()
        {
            // Joins the depth range and the direction name with a space; when diapason is null the
            // result starts with a single space.
            return String.Format("{0} {1}", DiapasonM, DirectionStr);
        }

        public string GetMarksList()
        {
            // For marks 1, 5 and 9 this gives "1, 5, 9"; when marks is null it gives an empty
            // string.
            if (marks == null)
                return string.Empty;
            return string.Join(", ", marks);
        }

        /// <summary>
        /// Returns the same value as NabegM, but it has no setter, so XmlSerializer writes only
        /// NabegM.
        /// </summary>
        [Browsable(false)]
        public decimal RecNabegM
        {
            get => nabegM;
        }

        [Browsable(false)]
        public List<int> M_Marks
        {
            get => marks;
            set => marks=value;
        }

        [Browsable(false)]
        public List<string> EventsCollection
        {
            get => eventsCollection;
            set => eventsCollection=value;
        }

        [Browsable(false)]
        public decimal NabegM
        {
            get => nabegM;
            set => nabegM=value;
        }

        [Browsable(false)]
        public string RTFHeader
        {
            get => rtfHeader;
            set => rtfHeader=value;
        }

        [Browsable(false)]
        public Planshet Planshet
        {
            get => planshet;
            set => planshet=value;
        }

        [PropertyOrder(5)]
        [GDisplayName("Тип прибора")]
        [ReadOnly(true)]
        public string DeviceName
        {
            // DeviceName is passed through to the planshet; without a planshet the getter returns
            // null and any value set is dropped.
            get => planshet != null ? planshet.PriborName : null;
            set
            {
                if (planshet != null)
                    planshet.PriborName = value;
            }
        }

        [PropertyOrder(7)]
        [GDisplayName("Номер прибора")]
        [ReadOnly(true)]
        public PriborNumber Device_Number
        {
            // Device_Number follows the same pass-through rule as DeviceName, using the planshet's
            // PriborNumber.
            get => planshet != null ? planshet.PriborNumber : null;
            set
            {
                if (planshet != null)
                    planshet.PriborNumber = value;
            }
        }

        [GDisplayName("Device length", "Состав сборки")]
        public string AsmItemsNames
        {
            // The text comes from DeviceLengthes.ToString(); when no lengths are set it is an
            // empty string.
            get => deviceLengthes != null ? deviceLengthes.ToString() : string.Empty;
        }

        [PropertyOrder(8)]
        [ReadOnly(true)]
        [GDisplayName("Device length", "Длина прибора")]
        [TypeConverter(typeof(DeviceLengthesTypeConverter))]
        public DeviceLengthes DeviceLengthes
        {
            get => deviceLengthes;
            set => deviceLengthes=value;
        }

        [ReadOnly(true)]
        [PropertyOrder(10)]
        [GDisplayName("Информация о регистраторе")]
        public LasInfoCollection RegistratorInfo
        {
            get => registratorInfo;
            set => registratorInfo=value;
        }

        [GDisplayName("Информация о скважине")]
        [ReadOnly(true)]
        [PropertyOrder(20)]
        public WellInfo Well
        {
            get => well;
            set => well=value;
        }

        [ReadOnly(true)]
        [GDisplayName("Данные по исследованию")]
        [PropertyOrder(21)]
        public ReferInfo ReferInfo
        {
            // ReferInfo is read through the well and is null when there is no well; it has no
            // setter, so it is saved only as part of Well.
            get => well != null ? well.ReferInfo : null;
        }

        [GDisplayName("Средняя скорость, м/ч")]
        [PropertyOrder(30)]
        [ReadOnly(true)]
        public double AvgSpeed
        {
            get => avgSpeed;
            set => avgSpeed=value;
        }

        [ReadOnly(true)]
        [GDisplayName("Шаг квантования, см")]
        [PropertyOrder(40)]
        public virtual int Step
        {
            get => step;
            set => step=value;
        }

        [Browsable(false)]
        public virtual DepthDiapason Diapason
        {
            get => diapason;
            set => diapason=value;
        }

        [PropertyOrder(50)]
        [GDisplayName("Depth diapason, m", "Интервал записи, м")]
        [ReadOnly(true)]
        public virtual string DiapasonM
        {
            // This is the grid text for Diapason and is empty when no diapason is set.
            get => diapason != null ? diapason.ToString() : string.Empty;
        }

        [GDisplayName("Время начала записи")]
        [ReadOnly(true)]
        [PropertyOrder(60)]
        public DateTime StartDateTime
        {
            get => startDateTime;
            set => startDateTime=value;
        }

        [PropertyOrder(70)]
        [GDisplayName("Время окончания записи")]
        [ReadOnly(true)]
        public DateTime EndDateTime
        {
            get => endDateTime;
            set => endDateTime=value;
        }

        [Browsable(false)]
        public virtual RecDirection Direction
        {
            get => direction;
            set => direction=value;
        }

        [GDisplayName("Направление записи")]
        [ReadOnly(true)]
        public virtual string DirectionStr
        {
            // The setter accepts enum names or numeric text through Enum.TryParse, which is
            // case-sensitive here; text that fails to parse is ignored and the current direction
            // stays. Because numeric text is accepted, the value "7" parses even if RecDirection
            // has no member 7.
            get => direction.ToString();
            set
            {
                RecDirection parsed;
                if (Enum.TryParse(value, out parsed))
                    direction = parsed;
            }
        }

        [ReadOnly(true)]
        [GDisplayName("Интервал изменён")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool Modifed
        {
            // Every constructor with arguments, and Init, set this flag to true; nothing in this
            // class clears it.
            get => modified;
            set => modified=value;
        }

        [Browsable(false)]
        public bool RegistredByTime
        {
            get => registredByTime;
            set => registredByTime=value;
        }

        [Browsable(false)]
        public bool ReplaceDepthToTrueDepth
        {
            get => replaceDepthToTrueDepth;
            set => replaceDepthToTrueDepth=value;
        }

        [Browsable(false)]
        public List<LasInfo> AdditionalGDTInfo
        {
            get => additionalGDTInfo;
            set => additionalGDTInfo=value;
        }

        [Browsable(false)]
        public List<BinaryTag> Tag
        {
            get => tag;
            set => tag=value;
        }

        [Browsable(false)]
        public string RepeatCompareFile
        {
            get => repeatCompareFile;
            set => repeatCompareFile=value;
        }

        [Browsable(false)]
        public string RepeatCompareProtocolFile
        {
            get => repeatCompareProtocolFile;
            set => repeatCompareProtocolFile=value;
        }

        [Browsable(false)]
        public Lannolix2AutoTablesData AsmAutoDetectTable
        {
            get => asmAutoDetectTable;
            set => asmAutoDetectTable=value;
        }

        [Browsable(false)]
        public int LannolixMtVersion
        {
            get => lannolixMtVersion;
            set => lannolixMtVersion=value;
        }

        /// <summary>
        /// Identifies the record to the cloud; given once and kept in the interval's file.
        /// </summary>
        [Browsable(false)]
        public Guid Guid { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Puts the program version into the registrator info, replacing any earlier one.
        /// </summary>
        public void SetSofwareVersion(string version)
        {
            // Going through the RegistratorInfo property creates the collection when it is null,
            // so intervals built without the well constructor still get one.
            if (RegistratorInfo == null)
                RegistratorInfo = new LasInfoCollection();
            // Removing first and then adding keeps exactly one "Версия ПО" entry, always placed at
            // the end of the collection.
            RegistratorInfo.RemoveAll(i => i.MNEM == "Версия ПО");
            RegistratorInfo.Add(new LasInfo("Версия ПО", version));
        }

        [Browsable(false)]
        public List<string> OtherFormatFiles
        {
            get => otherFormatFiles;
            set => otherFormatFiles=value;
        }

        [Browsable(false)]
        public List<LIS.Block34Table> LisTables
        {
            get => lisTables;
            set => lisTables=value;
        }

        [Browsable(false)]
        public LasInfoCollection OtherLasInfo
        {
            get => otherLasInfo;
            set => otherLasInfo=value;
        }
    }
}
