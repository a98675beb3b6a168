/*
 * Builds, for every subclass of DialogBase found in its own assembly, a device configuration file
 * and a registration tablet file, and at run time binds a native library's exports to delegates.
 * FillPlt creates each subclass, whose constructor calls InitCurves to fill Curves, and then reads
 * its names, drivers and curve list. At registration, Activate reads the user arguments.
 * StartRegistring then calls InitDll while kompReady is false. InitDll loads a library named after
 * DevName, resolves its entry points, loads the address configuration and optionally runs
 * calibration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Brideno.Registration;
using Xml = System.Xml.Serialization;
namespace Brideno.Plugins
{
    public abstract class DialogBase: BasePlugin
    {/// <summary>
     /// Заполение файлов конфигурации
     /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillPlt()
        {
            Assembly asm = Assembly.GetAssembly(typeof(DialogBase));

            // IsSubclassOf leaves DialogBase itself out, but every type it returns must be
            // constructible by CreateInstance, or the loop stops with an exception.
            Type[] baseTypes = asm.GetTypes().Where(t => t.IsSubclassOf(typeof(DialogBase))).ToArray();
            var pltsPath = Path.Combine(Brideno.RegPaths.PlanshPath , "Диалог");
            
            for (int i = 0; i < baseTypes.Length; i++)
            {
                Type t = baseTypes[i];

                DialogBase b =asm.CreateInstance(t.FullName) as DialogBase;
                // The template is read again for each subclass, so each saved configuration starts
                // from the unchanged template file.
                PriborConfig priborConfig = PriborConfig.FromFile(Path.Combine(Brideno.RegPaths.CfgPath, "Диалог.xml"));
                // With the default KbCount of 128 and PltName "X", this gives "X:47:127".
                priborConfig.ErrorsChannels = b.PltName + ":" + 47 + ":" + (b.KbCount - 1);
                // For DevName "Abc", ChannlePrefix is "abc" and the mask is "C01_R01_P01_Nabc_M*".
                string mask = "C01_R01_P01_N" + b.ChannlePrefix + "_M*";
                priborConfig.V3AddDriver = b.Driver;
                priborConfig.V3DriverB = b.BitDriver;
                // The additional driver is marked to load after the main one only when Driver has
                // non-blank text.
                priborConfig.LoadAddDriverAfterMain = (b.Driver.Trim().Length > 0);
                priborConfig.Chanels.Add(new ChanelInfo(mask, "F4") { Mask = "_CH*" });

                priborConfig.NumberDecoderCollection.Add(new DeviceNumberDecoder() { ModuleName = b.PltName, ChannelNumber = mask, DecodeType = NumberDecodeType.Name });

                priborConfig.Libs = new string[] { t.Name + ".dll" };

                //Регистрирующий планшет
                Planshet plt = new Planshet();
                // Max throws on an empty Curves list, so InitCurves must add at least one curve.
                // One road of width 8 is added per track up to the largest Track value.
                var maxTrack = b.Curves.Max(c => c.Track);
                for (int r = 0; r < maxTrack; r++)
                    plt.Roads.Add(new Road() { RoadWidth = 8 });
                plt.PriborName = "Диалог" + "_" + b.PltName;
                foreach (var curv in b.Curves)
                {
                    // For prefix "abc" and channel "T", the expression is
                    // "C01_R01_P01_Nabc.Hнч_T".
                    string expr = "C01_R01_P01_N" + b.ChannlePrefix + ".Hнч_" + curv.ChannelName;

                    plt.Curves.Add(new LineCurve()
                    {
                        Name = curv.CurveName,
                        Expression = expr,
                        Road = curv.Track,
                        Unit = curv.Units,
                        Mnemonic = curv.Mnemonic,
                        ConstantSourse = b.PltName,
                        ValueCost = 100,
                    });
                }
                // Colours are assigned only after all curves are added.
                plt.ColorCurves();
                // The tablet and the configuration below share PriborName as their file name,
                // which pairs them.
                plt.Save(pltsPath + "\\" + plt.PriborName + ".plt");
                priborConfig.SaveCopy(Path.Combine(Brideno.RegPaths.CfgPath, plt.PriborName) + ".xml");
            }
        }
        /// <summary>
        /// абстрактный класс создания файлов конфигурации
        /// </summary>
        #region construct

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DialogBase()
            : base()
        {
            // Curves must exist before InitCurves runs. InitCurves is called from this base
            // constructor, before any derived constructor body.
            Curves = new List<DialogCurveInfo>();
            kbCalcPos = "";
            InitCurves();
        }

#endregion

        /// <summary>
        /// Both values are defaults that subclasses may override.
        /// </summary>
        public virtual int KbCount { get { return 128; } }
        public virtual double Cicle { get { return 100; } }

        public List<DialogCurveInfo> Curves;

        protected abstract void InitCurves();

        public abstract string PltName { get; }
        public abstract string DevName { get; }
        public abstract string Driver { get; }
        /// <summary>
        /// The lower-case device name goes into the channel mask and the curve expressions.
        /// </summary>
        protected virtual String ChannlePrefix { get { return DevName.ToLower(); } }
        protected virtual string DllPrefix { get { return DevName; } }
        protected virtual string BitDriver { get { return "DIF2_Kar43"; } }

        /// <summary>
        /// These are filled by InitDll and LoadGetDataFunc from the native library's exports.
        /// </summary>
        DialogBase.DataBitExtractDelegate DataBitExtractFunc;
        DialogBase.CalibrationDelegate CalibrCallFunc;
        DialogBase.LoadKompDelegate LoadKompFunc;
        DialogBase.ShapkaDelegate Get43ChFrav;

        /// <summary>
        /// For DevName "Abc" with the default DllPrefix, the library is "Abc_createKb" and its
        /// exports are "Abc_calibration", "Abc_addressconfiguration", "Abc_Shapka43" and
        /// "Abc_Kar43".
        /// </summary>
        string typeHandle { get { return DevName + "_createKb"; } }
        string typeCalibrHandle { get { return DllPrefix + "_calibration"; } }
        string typeLoadKompHandle { get { return DllPrefix + "_addressconfiguration"; } }

        string sdi12Shapka { get { return DllPrefix + "_Shapka43"; } }
        string dataBitExtractConvert { get { return DllPrefix + "_Kar43"; } }

        /// <summary>
        /// This is virtual so that a subclass can bind its own data-extraction export from the same
        /// library handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void LoadGetDataFunc(IntPtr lib)
        {
           
            DataBitExtractFunc = Kernel32.GetDelegate(lib, dataBitExtractConvert, typeof(DialogBase.DataBitExtractDelegate)) 
                as DialogBase.DataBitExtractDelegate;
        }
        protected virtual unsafe int GetData(ushort num, ushort tip, double* pDepthData, ushort* pDataAns, double* pResData, ushort* resCnt)
        {
            return 1;
        }

        /// <summary>
        /// Функция инициализации работы библиотеки
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void InitDll()
        {
            var lib = Kernel32.LoadLibrary(typeHandle);
            
            CalibrCallFunc = Kernel32.GetDelegate(lib, typeCalibrHandle, typeof(DialogBase.CalibrationDelegate)) 
                as DialogBase.CalibrationDelegate;

            LoadKompFunc = Kernel32.GetDelegate(lib, typeLoadKompHandle, typeof(DialogBase.LoadKompDelegate))
                 as DialogBase.LoadKompDelegate;

            Get43ChFrav =
                Kernel32.GetDelegate(lib, sdi12Shapka, typeof(DialogBase.ShapkaDelegate)) 
                as DialogBase.ShapkaDelegate;

            LoadGetDataFunc(lib);

            // The address configuration is loaded before calibration is called, unless calibration
            // is disabled, and both run only after every entry point has been resolved.
            LoadKompFunc(RegPaths.ConstPath);

            // calibDisabled is set only in Activate, so Activate must run before InitDll for the
            // off setting to take effect. Calibration is called with zero.
            if (!calibDisabled)
                CalibrCallFunc(0);

            // This flag is set only after both native calls return. If either throws, it stays
            // false and the next StartRegistring tries InitDll again.
            kompReady = true;
        }

        bool calibReady;
        bool kompReady;
        bool calibDisabled;

        /// <summary>
        /// Активация
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            if (!kompReady)
                InitDll();
            calibReady = true;
        }

        string kbCalcPos;
        /// <summary>
        /// Активация плагина. Вызывается из метода запуска службы
        /// </summary>
        /// <param name="argument">пользовательский аргумент</param>
        /// <param name="plt">планшет</param>
        /// <param name="cfg">конфигурация</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Brideno.Registration.Planshet plt, Brideno.PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            // Only the exact value "ВЫКЛ" after trimming turns calibration off. Other values leave
            // the flag as it was.
            if (ArgParams.ContainsKey("КАЛИБРОВКА"))
                if (ArgParams["КАЛИБРОВКА"].Trim() == "ВЫКЛ")
                    calibDisabled = true;

            // An absent key leaves kbCalcPos empty, as set in the constructor.
            if (ArgParams.ContainsKey("ПОКАЗ_АБС"))
                kbCalcPos = ArgParams["ПОКАЗ_АБС"].Trim();
        }

        /// <summary>
        /// For an empty kbCalcPos, this matches only the channel named "C01_R01_P01_N_M*".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool IsCalcChannel(Brideno.ChanelInfo a) { return a.ChanelName == "C01_R01_P01_N" + kbCalcPos + "_M*"; }

        /// <summary>
        /// The StdCall signatures must match the native exports exactly. The delegates are created
        /// from raw function addresses and no checks are made.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        unsafe delegate UInt16 DataBitExtractDelegate(UInt16 N_zavod, UInt16 tip, double* Dp, UInt16* OC_ID, UInt16* OC_DAN, double* Array_Result, UInt16* N_result);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate UInt16 CalibrationDelegate(double nullData);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate UInt16 LoadKompDelegate(string path);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        unsafe delegate UInt16 ShapkaDelegate(UInt16* OC_ID, UInt16* N_zavod, UInt16* tip);
    }
}
