/*
 * Builds the program's folder layout as static string properties. One set of folders sits beside
 * the executable (App). Another sits under a data root (RegistrationDataPath), which is the first
 * line of a RegPath file beside the program when that line names an existing directory, and
 * otherwise a folder under the user's Documents. The host must set ExecutablePath first; its
 * setter stores the path and calls ReadMainPath, which keeps the override in shared static state
 * that every data-root property reads. Each folder path is rebuilt on every get and ends in a
 * backslash, and CreateRegistrationPaths makes the folders on disk.
 */
using System;
using System.IO;

namespace Brideno
{
    /// <summary>
    /// Abstract and holding only static members, so it is used through the type name and not
    /// instantiated directly.
    /// </summary>
    public abstract class RegPaths
    {
        /// <summary>
        /// Full path of the running program, as given by the host; App and every path built on App
        /// derive from it, and it stays null until the setter runs.
        /// </summary>
        private static string executablePath;
        /// <summary>
        /// Data root read from the RegPath file, with a trailing backslash appended; null means
        /// RegistrationDataPath falls back to Documents. ReadMainPath only ever assigns it, so once
        /// set it keeps its value even if a later read finds no usable file.
        /// </summary>
        private static string externalRegPath;

        /// <summary>
        /// Set by the WinForms host at start; the WPF hosts leave it false.
        /// </summary>
        public static bool IsWinForms { get; set; }

        /// <summary>
        /// Names of the AKS calibration set's text items (AKSCalibration), and the day.month.year
        /// form its date item is written in.
        /// </summary>
        public const string ToolLenMM = "ToolLenMM", SnCVU = "SnCVU", nameCVU = "nameCVU", FullName = "FullName", dateCVU = "dateCVU";
        public const string CalPlugInDateFormat = "dd.MM.yyyy";

        /// <summary>
        /// The program's title for message boxes; each host sets its own at start.
        /// </summary>
        public static string Reg3VerTitle { get; set; }

        /// <summary>
        /// The version of the running program.
        /// </summary>
        public static string GetSofwareVersion() => (System.Reflection.Assembly.GetEntryAssembly() ?? typeof(RegPaths).Assembly).GetName().Version.ToString();

        /// <summary>
        /// True when running on Linux (Mono), where serial ports and drivers have other names.
        /// </summary>
        public static bool IsLinuxRuntime => Environment.OSVersion.Platform == PlatformID.Unix;

        /// <summary>
        /// True on .NET Core / .NET 5+, where .NET Framework remoting and WCF hosting are absent.
        /// </summary>
        public static bool IsDotNetCore
        {
            get
            {
                // FrameworkDescription names the runtime: a description beginning ".NET Framework"
                // fails the second test and gives false, while one beginning ".NET Core" or ".NET"
                // followed by a version number gives true.
                var fw = System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription;
                return fw.StartsWith(".NET") && !fw.StartsWith(".NET Framework");
            }
        }

        /// <summary>
        /// Folder-name fragments, each ending in a backslash so it can be appended to a base path
        /// such as App or RegistrationDataPath without adding another separator.
        /// </summary>
        public const string Drv = @"Drv\";
        public const string Drv6 = "DRV6\\";
        public const string Drv7 = "DRV7\\";
        public const string Drv8 = "DRV8\\";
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
        /// Nested under Refer, so appending it to a base yields a two-level path, for example App
        /// followed by Refer\Curves\.
        /// </summary>
        public const string CurveRefer = @"Refer\Curves\";
        public const string Tasks = @"Tasks\";
        public const string Sounds = @"Sounds\";
        public const string LAS = @"LAS\";
        public const string LIS = @"LIS\";
        public const string Excel = @"Excel\";

        /// <summary>
        /// Must be set by the host before any App-based or data-root path is read. Setting it again
        /// re-reads the RegPath file at the new location, which can replace the data root but never
        /// clears one found earlier.
        /// </summary>
        public static string ExecutablePath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return executablePath;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Stored before ReadMainPath runs, because ReadMainPath finds the RegPath file
                // through App, which reads this field.
                executablePath = value;
                // The override file sits beside the program, so it is read once the program's
                // path is known.
                ReadMainPath();
            }
        }

        public static string App
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Takes the folder part of the program path; for example, D:\Tools\Reg.exe gives
                // D:\Tools\ here. While ExecutablePath is still null, GetDirectoryName returns
                // null and this yields a lone backslash, so paths built on it start at the drive
                // root.
                return Path.GetDirectoryName(ExecutablePath) + @"\";
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ReadMainPath()
        {
            // The override file sits beside the program and has no extension. Only its first line
            // is read; any further lines are ignored. Before ExecutablePath is set (the static
            // constructor) there is no program folder, and the default stays.
            if (ExecutablePath == null)
                return;
            // For example, with App at D:\Tools\ the file read is D:\Tools\RegPath.
            var regFileName = App + "RegPath";
            if (File.Exists(regFileName))
            {
                // Decoded as Windows code page 1251, so a folder name containing Cyrillic letters
                // that was saved in that code page reads back correctly.
                using (var regReader = new StreamReader(regFileName, System.Text.Encoding.GetEncoding(1251)))
                {
                    // ReadLine returns null for an empty file. Directory.Exists then returns
                    // false, as it does for any line that names no existing folder, and the data
                    // root is left unchanged.
                    var head = regReader.ReadLine();
                    if (Directory.Exists(head))
                    {
                        // A backslash is appended so folder names can be joined directly: E:\Data
                        // becomes E:\Data\, and RegistrationDataPath then gives
                        // E:\Data\Registration 3.0 Data\.
                        externalRegPath = head + @"\";
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static RegPaths()
        {
            ReadMainPath();
        }

        /// <summary>
        /// The paths from here through SoundsPath that start from App follow the executable's
        /// location and ignore the RegPath override.
        /// </summary>
        public static string ReferPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + @"Refer\";
            }
        }

        public static string CurveReferPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + @"Refer\Curves\";
            }
        }

        /// <summary>
        /// Built on RecordedDataPath, so it moves with the data root; with no override it is
        /// Documents\Registration 3.0 Data\RecordedData\TimeRecords\.
        /// </summary>
        public static string TimeRecordsPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return RecordedDataPath + "TimeRecords\\";
            }
        }

        public static string DevicePicturesPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + @"Pictures\";
            }
        }

        /// <summary>
        /// Lies under BackUpPath, two levels below the data root: ...\Registration 3.0
        /// Data\BackUp\RawData\.
        /// </summary>
        public static string RawDataPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return BackUpPath + "RawData\\";
            }
        }

        public static string DrvPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + "DRV\\";
            }
        }

        public static string Drv6Path
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + "DRV6\\";
            }
        }

        public static string Drv7Path
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + "DRV7\\";
            }
        }

        public static string Drv8Path
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + "DRV8\\";
            }
        }

        public static string Drv4Path
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + "DRV4\\";
            }
        }

        public static string CfgPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + "Cfg\\";
            }
        }

        public static string PlanshPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + @"plansh\";
            }
        }

        public static string ConstPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + "const\\";
            }
        }

        public static string CalibrationsPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + @"Calibrations\";
            }
        }

        public static string PalettsPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + "Paletts\\";
            }
        }

        public static string BackUpIntervalsPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return BackUpPath + @"Intervals\";
            }
        }

        public static string PrintHeaderPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + @"Cfg\PrintHeader\";
            }
        }

        public static string HorizPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + "Horiz\\";
            }
        }

        public static string TasksPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + @"Tasks\";
            }
        }

        /// <summary>
        /// This is a file path, not a folder, so unlike the other properties it has no trailing
        /// backslash; the file sits in the Cfg folder beside the program.
        /// </summary>
        public static string ReportParamsFileName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + @"Cfg\ReportServiceSettings.dat";
            }
        }

        /// <summary>
        /// Built on PlanshPath, giving App\plansh\Horiz\. This is a different folder from
        /// HorizPath, which is App\Horiz\.
        /// </summary>
        public static string HorizPlanshPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return PlanshPath + "Horiz\\";
            }
        }

        /// <summary>
        /// Two levels under the program folder: App\Horiz\Asm\.
        /// </summary>
        public static string HorizAsmPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return RegPaths.App + "Horiz\\Asm\\";
            }
        }

        public static string RegistrationDataPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The single point where the two roots split: the RegPath override if ReadMainPath
                // found one, otherwise Documents. For example, with no override and Documents at
                // C:\Docs this gives C:\Docs\Registration 3.0 Data\. It is evaluated on every get,
                // so an override found later moves every data-root path at once.
                return externalRegPath != null ? externalRegPath + "Registration 3.0 Data\\" : RegPaths.MyDocs + "Registration 3.0 Data\\";

            }
        }

        /// <summary>
        /// RecordedDataPath, IntervalsPath, BackUpPath and UserDeviceSettingsPath build on
        /// RegistrationDataPath. The LAS, LIS, Excel, TimeRecords, RawData and backup-interval
        /// paths build on those in turn.
        /// </summary>
        public static string RecordedDataPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return RegPaths.RegistrationDataPath + @"RecordedData\";
            }
        }

        /// <summary>
        /// Distinct from BackUpIntervalsPath: this one is ...\Registration 3.0 Data\Intervals\,
        /// while that one is ...\Registration 3.0 Data\BackUp\Intervals\.
        /// </summary>
        public static string IntervalsPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return RegPaths.RegistrationDataPath + @"Intervals\";
            }
        }

        public static string BackUpPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return RegPaths.RegistrationDataPath + @"BackUp\";
            }
        }

        public static string UserDeviceSettingsPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return RegPaths.RegistrationDataPath + @"UserDeviceSettings\";
            }
        }

        public static string MyDocs
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Reads the current user's Documents folder on each get and appends a backslash so
                // folder names join directly.
                return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\";
            }
        }

        /// <summary>
        /// LAS, LIS and Excel all sit inside RecordedDataPath, so they follow the RegPath override
        /// along with it.
        /// </summary>
        public static string LASPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return RegPaths.RecordedDataPath + @"LAS\";
            }
        }

        public static string LISPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return RegPaths.RecordedDataPath + @"LIS\";
            }
        }

        public static string ExcelPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return RecordedDataPath + @"Excel\";
            }
        }

        public static string SoundsPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return App + "Sounds\\";
            }
        }

        /// <summary>
        /// Creates the folder tree on disk with one Exists check and one CreateDirectory call per
        /// path. Call it after ExecutablePath is set, since every path is computed at call time
        /// from App and the current data root. CreateDirectory also makes any missing parent
        /// folders, so nesting does not depend on the order of steps. An exception from any call
        /// propagates, and the folders later in the list are then not created.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void CreateRegistrationPaths()
        {
            if (!Directory.Exists(RegistrationDataPath))
            {
                Directory.CreateDirectory(RegistrationDataPath);
            }
            if (!Directory.Exists(RecordedDataPath))
            {
                Directory.CreateDirectory(RecordedDataPath);
            }
            // DrvPath, Drv6Path, Drv4Path and ConstPath lie beside the program rather than under
            // the data root, so creating them needs write access to the program folder.
            if (!Directory.Exists(DrvPath))
            {
                Directory.CreateDirectory(DrvPath);
            }
            if (!Directory.Exists(Drv6Path))
            {
                Directory.CreateDirectory(Drv6Path);
            }
            if (!Directory.Exists(Drv4Path))
            {
                Directory.CreateDirectory(Drv4Path);
            }
            if (!Directory.Exists(ConstPath))
            {
                Directory.CreateDirectory(ConstPath);
            }
            if (!Directory.Exists(CalibrationsPath))
            {
                Directory.CreateDirectory(CalibrationsPath);
            }
            // LAS, LIS and Excel go inside RecordedData, which the earlier step has already made.
            if (!Directory.Exists(LASPath))
            {
                Directory.CreateDirectory(LASPath);
            }
            if (!Directory.Exists(LISPath))
            {
                Directory.CreateDirectory(LISPath);
            }
            if (!Directory.Exists(ExcelPath))
            {
                Directory.CreateDirectory(ExcelPath);
            }
            if (!Directory.Exists(PalettsPath))
            {
                Directory.CreateDirectory(PalettsPath);
            }
            if (!Directory.Exists(PlanshPath))
            {
                Directory.CreateDirectory(PlanshPath);
            }
            // CreateDirectory builds missing parents, so this step makes App\Horiz\ as well as its
            // Asm subfolder.
            if (!Directory.Exists(HorizAsmPath))
            {
                Directory.CreateDirectory(HorizAsmPath);
            }
            if (!Directory.Exists(ReferPath))
            {
                Directory.CreateDirectory(ReferPath);
            }
            if (!Directory.Exists(CurveReferPath))
            {
                Directory.CreateDirectory(CurveReferPath);
            }
            if (!Directory.Exists(IntervalsPath))
            {
                Directory.CreateDirectory(IntervalsPath);
            }
            // This also makes the BackUp folder if it is missing, ahead of the BackUpPath step
            // below, which then finds it already present.
            if (!Directory.Exists(RawDataPath))
            {
                Directory.CreateDirectory(RawDataPath);
            }
            // Lies under RecordedDataPath, which an earlier step in this method has already
            // created.
            if (!Directory.Exists(TimeRecordsPath))
            {
                Directory.CreateDirectory(TimeRecordsPath);
            }
            if (!Directory.Exists(DevicePicturesPath))
            {
                Directory.CreateDirectory(DevicePicturesPath);
            }
            if (!Directory.Exists(CfgPath))
            {
                Directory.CreateDirectory(CfgPath);
            }
            if (!Directory.Exists(BackUpPath))
            {
                Directory.CreateDirectory(BackUpPath);
            }
            // Goes under BackUpPath, which exists by this point whether it was made by the RawData
            // step or by the step just above.
            if (!Directory.Exists(BackUpIntervalsPath))
            {
                Directory.CreateDirectory(BackUpIntervalsPath);
            }
            if (!Directory.Exists(UserDeviceSettingsPath))
            {
                Directory.CreateDirectory(UserDeviceSettingsPath);
            }
            if (!Directory.Exists(TasksPath))
            {
                Directory.CreateDirectory(TasksPath);
            }
        }
    }
}
