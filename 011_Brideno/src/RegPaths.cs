/*
 * Builds the program's folder paths from one root, App, which is the first line of App.ini beside
 * the executable or else the application base directory. The static constructor reads that file
 * once, before any member is used. Each property recomputes its path on every read, and some build
 * on others: RegistrationData holds RecordedData and BackUp, and both of those hold Intervals.
 * LAS, LIS and Excel go under the user's Documents folder. CreateRegistrationPaths makes the
 * registration tree on disk.
 */
using System;
using System.Text;
using System.IO;

namespace Brideno
{
    public static class RegPaths
    {
        /// <summary>
        /// Every folder name ends with a backslash, so combined paths end with a separator.
        /// Properties that append a file or folder name with plain concatenation depend on this.
        /// </summary>
        public const string Drv = @"Drv\";
        public const string Drv6 = @"DRV6\";
        public const string Drv4 = @"DRV4\";
        public const string Cfg = @"Cfg\";
        public const string Plansh = @"plansh\";
        public const string Const = @"const\";
        public const string Calibrations = @"Calibrations\";
        public const string Paletts = @"Paletts\";
        public const string BackUp = @"BackUp\";
        public const string UserDeviceSettings = @"UserDeviceSettings\";

        public const string RegistrationData = @"Registration 3.0 Data\";
        public const string RecordedData = @"RecordedData\";
        public const string Pictures = @"Pictures\";

        public const string Intervals = @"Intervals\";

        public const string RawData = @"RawData\";
        public const string TimeRecords = @"TimeRecords\";

        public const string Refer = @"Refer\";
        /// <summary>
        /// Two levels deep, so CurveReferPath is ReferPath plus "Curves\".
        /// </summary>
        public const string CurveRefer = @"Refer\Curves\";

        public const string Tasks = @"Tasks\";
        public const string Sounds = @"Sounds\";
        public const string LAS = @"LAS\";
        public const string LIS = @"LIS\";
        public const string Excel = @"Excel\";
        /// <summary>
        /// Only the static constructor sets this. It stays null when App.ini is absent or its first
        /// line is empty.
        /// </summary>
        private static string customAppPath;

        /// <summary>
        /// PrintHeaderPath and ReportParamsFileName join text directly after this value. With
        /// "C:\Prog\" they give "C:\Prog\print_head\", but a root without a trailing separator
        /// would run the names together.
        /// </summary>
        public static string App
        {
			get
			{
				if (string.IsNullOrEmpty(customAppPath))
				{
					return AppDomain.CurrentDomain.BaseDirectory;
				}
				return customAppPath;
            }
        }

        /// <summary>
        /// The ini path is joined by concatenation, which relies on BaseDirectory ending with a
        /// separator. Only the first line is read, with code page 1251, and it is used untrimmed.
        /// An I/O exception here surfaces as a TypeInitializationException on first use of the
        /// class.
        /// </summary>
        static RegPaths()
        {
			string appPath = AppDomain.CurrentDomain.BaseDirectory;

            string iniFile = appPath + "App.ini";

            if (File.Exists(iniFile))
            {
                using (StreamReader sr = new StreamReader(iniFile,
                    Encoding.GetEncoding(1251)))
                {
                    string val = sr.ReadLine();
                    // ReadLine returns null for an empty file, so both an empty file and an empty
                    // first line keep the default root.
                    if (!string.IsNullOrEmpty(val))
                    {
                        RegPaths.customAppPath = val;
                    }
                }
            }
        }

        /// <summary>
        /// Always equal to App, so HorizPlanshPath gives the same folder as PlanshPath.
        /// </summary>
        public static string HorizPath
        {
			get
			{
				return App;
            }
        }

        public static string PrintHeaderPath
        {
            get
            {
				return $"{HorizPath}print_head\\";
            }
        }

        public static string ReferPath
        {
			get
			{
				return Path.Combine(App, Brideno.RegPaths.Refer);
            }
        }

        public static string CurveReferPath
        {
            get
            {
				return Path.Combine(App, Brideno.RegPaths.CurveRefer);
            }
        }

        public static string TimeRecordsPath
        {
            get
            {
				return Path.Combine(App, Brideno.RegPaths.TimeRecords);
            }
        }

        public static string DevicePicturesPath
        {
            get
            {
				return Path.Combine(App, Brideno.RegPaths.Pictures);
            }
        }

        public static string RawDataPath
        {
			get
			{
				// With App "C:\Prog\", this gives "C:\Prog\Registration 3.0
				// Data\RecordedData\RawData\".
				return Path.Combine(Brideno.RegPaths.RecordedDataPath, Brideno.RegPaths.RawData);
            }
        }

        public static string TasksPath
        {
			get
			{
				return Path.Combine(App, Brideno.RegPaths.Tasks);
            }
        }

        public static string ReportParamsFileName
        {
			get
			{
				// With App "C:\Prog\", this gives "C:\Prog\Refer\ReportParams.xml", because
				// ReferPath already ends in a backslash.
				return string.Format("{0}ReportParams.xml", Brideno.RegPaths.ReferPath);
            }
        }

        public static string DrvPath
        {
			get
			{
				return Path.Combine(App, Brideno.RegPaths.Drv);
            }
        }

        public static string Drv6Path
        {
			get
			{
				return Path.Combine(App, Brideno.RegPaths.Drv6);
            }
        }

        public static string Drv4Path
        {
            get
            {
				return Path.Combine(App, Brideno.RegPaths.Drv4);
            }
        }

        public static string CfgPath
        {
			get
			{
				return Path.Combine(App, Brideno.RegPaths.Cfg);
            }
        }

        public static string HorizPlanshPath
        {
			get
			{
				return Path.Combine(Brideno.RegPaths.HorizPath, Brideno.RegPaths.Plansh);
            }
        }

        public static string PlanshPath
        {
            get
            {
				return Path.Combine(App, Brideno.RegPaths.Plansh);
            }
        }

        public static string HorizAsmPath
        {
			get
			{
				// Uses a literal rather than one of the constants above.
				return Path.Combine(Brideno.RegPaths.HorizPath, @"Asm\");
            }
        }

        public static string ConstPath
        {
            get
            {
				return Path.Combine(App, Brideno.RegPaths.Const);
            }
        }

        public static string CalibrationsPath
        {
			get
			{
				return Path.Combine(App, Brideno.RegPaths.Calibrations);
            }
        }

        public static string PalettsPath
        {
			get
			{
				return Path.Combine(App, Brideno.RegPaths.Paletts);
            }
        }

        public static string RegistrationDataPath
        {
            get
            {
				return Path.Combine(App, Brideno.RegPaths.RegistrationData);
            }
        }

        public static string RecordedDataPath
        {
            get
            {
				return Path.Combine(Brideno.RegPaths.RegistrationDataPath, Brideno.RegPaths.RecordedData);
            }
        }

        public static string IntervalsPath
        {
			get
			{
				return Path.Combine(Brideno.RegPaths.RecordedDataPath, Brideno.RegPaths.Intervals);
            }
        }

        public static string BackUpPath
        {
			get
			{
				return Path.Combine(Brideno.RegPaths.RegistrationDataPath, Brideno.RegPaths.BackUp);
            }
        }

        public static string BackUpIntervalsPath
        {
			get
			{
				// Gives "...\Registration 3.0 Data\BackUp\Intervals\", which is separate from
				// IntervalsPath under RecordedData.
				return Path.Combine(Brideno.RegPaths.BackUpPath, Brideno.RegPaths.Intervals);
            }
        }

        public static string UserDeviceSettingsPath
        {
			get
			{
				return Path.Combine(Brideno.RegPaths.RegistrationDataPath, Brideno.RegPaths.UserDeviceSettings);
            }
        }

        public static string MyDocs
        {
            get
            {
                // This is the current user's Documents folder, so export folders do not depend on
                // App.
                return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
        }

        public static string LASPath
        {
            get
            {
                return Path.Combine(Brideno.RegPaths.MyDocs, Brideno.RegPaths.LAS);
            }
        }

        public static string LISPath
        {
            get
            {
                return Path.Combine(Brideno.RegPaths.MyDocs, Brideno.RegPaths.LIS);
            }
        }

        public static string ExcelPath
        {
            get
            {
                return Path.Combine(Brideno.RegPaths.MyDocs, Brideno.RegPaths.Excel);
            }
        }

        public static string SoundsPath
        {
            get
            {
                return Path.Combine(App, Brideno.RegPaths.Sounds);
            }
        }

        /// <summary>
        /// Lists parents before children, although Directory.CreateDirectory also makes any missing
        /// parents. RawDataPath and folders outside the registration tree are not created here. An
        /// exception, for example from missing write access, stops the loop and leaves later
        /// folders uncreated.
        /// </summary>
        public static void CreateRegistrationPaths()
        {
			string[] paths = {Brideno.RegPaths.RegistrationDataPath,
                Brideno.RegPaths.RecordedDataPath,
                Brideno.RegPaths.BackUpPath,
                Brideno.RegPaths.IntervalsPath,
                Brideno.RegPaths.BackUpIntervalsPath,
                Brideno.RegPaths.UserDeviceSettingsPath};

            foreach (string path in paths)
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
        }
    }
}
