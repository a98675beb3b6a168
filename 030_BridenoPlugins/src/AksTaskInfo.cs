/*
 * Holds the persisted state of one AKS task (well info, assembly entries, calibrations, start and
 * end times, an assembly image and source activity parameters) and keeps one static current
 * instance. Load reads default.akstask from the AksAutonom folder, or creates a new instance when
 * the file is missing or reading throws. It then attaches the current well info and reloads the
 * source parameters from SourseActParams.xml. Save writes the current instance back to that same
 * file.
 */
using System;
using System.IO;
using Brideno;
using Brideno.Registration;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// These attributes let XML serialization write and read PltAsmEntry and AdapterAsmEntry
    /// objects stored in the AsmEntry-typed Items array.
    /// </summary>
    [XmlInclude(typeof(PltAsmEntry)), XmlInclude(typeof(AdapterAsmEntry)),
    ]
    // Информация о задаче
    public class AksTaskInfo : XmlSerrializedObject
    {
        SourseActParam sourseActParam;

        public SourseActParam SourseActParam
        {
            get => sourseActParam; set
            {
                sourseActParam = value;
            }
        }

        /// <summary>
        /// The plugin loads its list and stored parameters before the form opens. The edited result
        /// is copied here, but the static Save writes CurrentAksTaskInfo, so it reaches disk only
        /// when this object is the current instance.
        /// </summary>
        public void OpenSourseActParamForm()
        {
            SourseActParamPlugin.LoadList();
            SourseActParamPlugin.LoadParam();
            SourseActParamPlugin.ShowEditForm();
            SourseActParam = SourseActParamPlugin.SourseActParam;
            AksTaskInfo.Save();
        }

        public static AksTaskInfo CurrentAksTaskInfo { get; set; }


        public static void Load()
        {
            try
            {
                // The folder is created up front so a later Save has somewhere to write.
                Directory.CreateDirectory(AksAutonomPath);
                if (File.Exists(DefaultFileName))
                    CurrentAksTaskInfo = FromFile<AksTaskInfo>(DefaultFileName);
            }
            catch
            {

            }
            // This is still null when no file exists or reading threw, because the empty catch
            // swallows the error.
            if (CurrentAksTaskInfo == null)
                CurrentAksTaskInfo = new AksTaskInfo();
            // Any WellInfo read from the file is replaced by the global current one.
            CurrentAksTaskInfo.WellInfo = WellInfo.CurrentWellInfo;
            // ParamsFile must be set before LoadParam so the parameters are read from this file.
            SourseActParamPlugin.ParamsFile = "SourseActParams.xml";
            SourseActParamPlugin.LoadParam();
            CurrentAksTaskInfo.SourseActParam = SourseActParamPlugin.SourseActParam;
        }
        public static void Save()
        {
            Directory.CreateDirectory(AksAutonomPath);

            // Before any Load this returns without writing, though the folder has already been
            // created.
            if (CurrentAksTaskInfo == null)
                return;
            CurrentAksTaskInfo.Save(DefaultFileName);
        }

        public static string DefaultFileName => $"{AksAutonomPath}\\default.akstask";

        public const string Ext = ".akstask";

        public static string AksAutonomPath => Path.Combine(RegPaths.RegistrationDataPath, "AksAutonom");

        WellInfo wellInfo;

        public WellInfo WellInfo
        {
            get { return wellInfo; }
            set
            {
                wellInfo = value;
            }
        }

        AsmEntry[] items;

        public AsmEntry[] Items
        {
            get { return items; }
            set
            {
                items = value;

            }
        }

        private List<AKSCalibration> clbs;

        public List<AKSCalibration> Clbs { get => clbs; set => clbs = value; }

        DateTime starTime;
        public DateTime StarTime
        {
            get => starTime; set => starTime = value;
        }

        DateTime endTime;

        public DateTime EndTime
        {
            get
            {
                return endTime;
            }
            set
            {
                endTime = value;
            }
        }

        byte[] asmImage;

        public byte[] AsmImage
        {
            get
            {
                return asmImage;
            }
            set
            {
                asmImage = value;

            }
        }

        public override XmlSerrializedObject CreateNew()
        {
            return new AksTaskInfo();
        }

        /// <summary>
        /// Non-null empty defaults let a fresh task be serialized or used without null checks.
        /// </summary>
        public AksTaskInfo() : base()
        {
            wellInfo = new WellInfo();
            items = new AsmEntry[0];
            clbs = new List<AKSCalibration>();
        }


    }
}
