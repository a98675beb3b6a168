using Brideno.Registration;

namespace Brideno
{
    /// <summary>
    /// The options the core reads that the main options class does not hold: LAS/LIS export,
    /// depth and tension warnings, the Vulcan-6/8 exchange, the A485 power line and the cloud.
    /// </summary>
    public partial class Reg3Config
    {
        public bool AcousticAdcWarningForWholeWave { get; set; }
        public bool AddStandardCurvesForLIS { get; set; } = true;
        public decimal CurrentDWell_M { get; set; }
        public bool DepthReverse { get; set; }
        public string DepthWarnindsList { get; set; } = "";
        public bool TenseWarning { get; set; }
        public bool ShowCommentAtStopRecord { get; set; }
        public bool HeaderLightStyle { get; set; }
        public bool SuggestClearDataOnStart { get; set; }

        public LASCurveDescPosiotion LASCurveDescPos { get; set; }
        public string LasMarkMnemonic { get; set; } = "MARK";
        public string LasSpeedMnemonic { get; set; } = "SPEE";
        public string LasToolNameMnemonic { get; set; } = "IPRB";
        public bool TimeAsDepthCurveInLAS { get; set; }
        public bool TimeInDepthColInTimeLAS { get; set; }

        /// <summary>
        /// Points per centimetre on screen, Resolution scaled by the window's DPI factor.
        /// </summary>
        public int ResolutionScaled => (int)(Resolution * UnitConvert.ScaleFactor);

        public V3ExtPowerMode V3ExtPowerMode { get; set; }

        /// <summary>
        /// Протокол службы обновлений (WCFClientCreator_FW).
        /// </summary>
        public UpdateService.UpdateBindingType UpdateBindingType { get; set; } = UpdateService.UpdateBindingType.WcfOverHttp;
        public bool UseCommonA485 { get; set; }
        public bool V6AktorManual { get; set; }
        public V6DepthSensorType V6DepthSensorType { get; set; }
        public bool V6DoPing { get; set; } = true;
        public bool V6DoReconnect { get; set; } = true;
        public string V8TcpAdress { get; set; } = "127.0.0.1";
        public int V8TcpPort { get; set; } = 5000;

        /// <summary>Registration starts by itself once the registrator is connected (Main_Form).</summary>
        public bool AutoStart { get; set; }
        /// <summary>The folder the planshet is synchronised from; calibrations are imported from there too.</summary>
        public string SynchroMapDir { get; set; } = "";

        public bool UseGeoCloud { get; set; }
        public string GeoCloudServerAdress { get; set; } = "http://127.0.0.1/";
        public string GeoCloudLogin { get; set; } = "";
        public string GeoCloudPass { get; set; } = "";
    }
}
