using Brideno.Plugins;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Brideno
{
    public abstract class BasePlugin : IRegPlugin, IOldPlugin
    {
        private string _Name = "Plugin";
        /// <summary>
        /// Number of ints copied from the ModB address into PluginParams.DataB when OLD_CopyDataB
        /// is set.
        /// </summary>
        private int _OLD_DataBSize = 10;
        private bool _OLD_CopyDataB;
        private bool _OLD_Saving;
        private string _OLD_PriborName;
        /// <summary>
        /// First int slot, counted from the pointer handed to OLD_WriteReturnData, at which
        /// returned values are written.
        /// </summary>
        private int _OLD_ReturnDataIndex = 50024;
        private PluginReturnDataType _OLD_ReturnDataType;
        private string _OLD_AboutString = "Plugins Base";

        /// <summary>
        /// Directory holding the application file named by RegPaths.App; the base for the help,
        /// data and work paths.
        /// </summary>
        private string AppPath
        {
            get
            {
                return Path.GetDirectoryName(RegPaths.App);
            }
        }

        private string HelpDir
        {
            get
            {
                return AppPath + @"\PluginsHelp\";
            }
        }
        /// <summary>
        /// Returns a zero-filled array of the requested size with the leading part of raw.DataB
        /// copied in: only the first min(DataB.Length, size) values are kept. For example, DataB of
        /// 3 values and size 5 gives the 3 values followed by two zeros, while size 2 keeps only
        /// the first two.
        /// </summary>
        protected ushort[] MakeNewDataB(RegData raw, int size)
        {

            var bbb = raw.DataB;
            var b = new ushort[size];
            for(int i=0;i<bbb.Length;i++)
            {
                if (i < bbb.Length && i < b.Length)
                    b[i] = bbb[i];
            }
            return b;
        }

        string _OLD_HelpFileName;
        /// <summary>
        /// Base name of the help file without an extension; falls back to Name until something
        /// assigns a value.
        /// </summary>
        public string HelpFileName
        {
            get
            {

                if (_OLD_HelpFileName != null)
                    return _OLD_HelpFileName;
                else
                    return Name;
            }
            set
            {
                _OLD_HelpFileName = value;
            }
        }
        PluginConfig _Config;

        const string IniFileName = "Config.cfg";
        //property & method define

        string GetHelpFile()
        {
            // Probes the help directory for .htm, then .html, then .mht, returning the first file
            // that exists or an empty string if none does. For example, HelpFileName "Gk" first
            // tries AppPath\PluginsHelp\Gk.htm.
            var fn = HelpDir + HelpFileName;
            if (File.Exists(fn + ".htm"))
                return fn + ".htm";
            if (File.Exists(fn + ".html"))
                return fn + ".html";
            if (File.Exists(fn + ".mht"))
                return fn + ".mht";
            return "";
        }
        //class & method define
        public virtual void OLD_PrepareForm()
        {

        }

        /// <summary>
        /// The old API's plug-in window, shown by OLD_OnStart.
        /// </summary>
        public PluginForm OLD_MainForm { get; set; }

        /// <summary>
        /// The old API's device command: sent to the connected recorder as a Param command.
        /// </summary>
        public void OLD_Send_Command(int adr, int gektorCmd, int vulcanCmd)
        {
            // The arguments are passed on in a different order: vulcanCmd first, then the address,
            // then gektorCmd.
            Registrator.SendParam(vulcanCmd, adr, gektorCmd);
        }

        /// <summary>
        /// Entry point for the old host: the five ints are raw addresses that PluginParams wraps.
        /// The command code is read from the fourth int... more precisely the second int at pParam
        /// (Bytes[1]) and selects one OLD_On* hook. Any exception from a hook is swallowed and only
        /// sets ErorOccured, and the result is always 0.
        /// </summary>
        public virtual int ShowParam(int pModA, int pModB, int pModC, int pCalc, int pParam)
        {
            var param = new PluginParams(pModA, pModB, pModC, pCalc, pParam);

            try
            {
                switch (param.Param.ComandType)
                {
                    case PluginComandType.OpenWindow_0:
                        // Remembers which thread opened the window, so that code can later compare
                        // against the GUI thread; GUI_ThreadNumber stays 0 until the first
                        // OpenWindow command.
                        GUI_ThreadNumber = System.Threading.Thread.CurrentThread.ManagedThreadId;
                        OLD_OnStart(param);
                        break;
                    case PluginComandType.CloseWindow_1:
                        OLD_OnStop(param);
                        break;
                    case PluginComandType.ReDraw_2:
                        OLD_OnRedraw(param);
                        break;
                    case PluginComandType.StartRecord_3:
                        OLD_OnStartSaving(param);
                        break;
                    case PluginComandType.StopRecord_4:
                        OLD_OnStopSaving(param);
                        break;
                    case PluginComandType.RawFrameReceived_5:
                        // On request, the frame's ModB buffer is copied into managed memory before
                        // the hook runs, so handlers can read DataB (OLD_DataBSize ints) instead
                        // of the raw pointer.
                        if (OLD_CopyDataB)
                        {
                            param.DataB = OLD_GetIntArray(param.ModB, OLD_DataBSize);
                        }
                        OLD_OnFrameReceived(param);
                        break;
                    case PluginComandType.DrawSpectr_6:
                        OLD_OnDrawSpectr(param);
                        break;
                    case PluginComandType.Timer_9:
                        OLD_OnTimer(param);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                // The flag stays set after the failure; nothing in this class clears it again.
                ErorOccured = true;
            }
            return 0;
        }

        /// <summary>
        /// Creates the Data folder and the Data\&lt;Name&gt; folder under the application directory
        /// when they are missing. Name must already be set.
        /// </summary>
        public void CreateRecuredFolders()
        {
            foreach (string dir in RequredFolders)
            {
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
        }

        /// <summary>
        /// Old-API initialisation: stores the device name, then runs OLD_Initalize, which by
        /// default creates the data folders.
        /// </summary>
        public void Create(string str)
        {
            _OLD_PriborName = str;
            OLD_Initalize();
        }

        public int OLD_DataBSize
        {
            get { return _OLD_DataBSize; }
            set { _OLD_DataBSize = value; }
        }
        public bool OLD_CopyDataB
        {
            get { return _OLD_CopyDataB; }
            set { _OLD_CopyDataB = value; }
        }
        public bool OLD_Saving
        {
            get { return _OLD_Saving; }
            set { _OLD_Saving = value; }
        }
        public string OLD_PriborName
        {
            get { return _OLD_PriborName; }
        }

        /// <summary>
        /// Slot offset used by OLD_WriteReturnData; each value takes one slot, or two in Signed32
        /// mode.
        /// </summary>
        public int OLD_ReturnDataIndex
        {
            get { return _OLD_ReturnDataIndex; }
            set { _OLD_ReturnDataIndex = value; }
        }

        /// <summary>
        /// Selects how OLD_WriteReturnData lays out values: Signed32 splits each value across two
        /// slots, and any other type writes one slot per value.
        /// </summary>
        public PluginReturnDataType OLD_ReturnDataType
        {
            get { return _OLD_ReturnDataType; }
            set { _OLD_ReturnDataType = value; }
        }

        public string OLD_AboutString
        {
            get { return _OLD_AboutString; }
            set { _OLD_AboutString = value; }
        }
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// Builds the path as the directory of RegPaths.App plus "\Data\&lt;Name&gt;\", the same
        /// base that RequredFolders uses.
        /// </summary>
        public string OLD_WorkPath
        {
			get{
			var workpath = "\\Data\\" + Name + "\\";
			return AppPath + workpath;
			}
        }
        /// <summary>
        /// Config.cfg inside OLD_WorkPath.
        /// </summary>
        public string OLD_ConfigFileName
        {
            get { return OLD_WorkPath + IniFileName; }
        }
        public PluginConfig Config { get { return _Config; } set { _Config = value; } }



        public virtual void OLD_OnParamSet(object sender, SpecPrmSetEventArgs e)
        {
            if (e.ParamType == SpecParamType.Вызов_справки)
            {
                GetHelpFile();
            }
        }

        private delegate void SetParamInvoked(object pr);
        public void OLD_SetFormParamInvoked(object param)
        {

        }

        /// <summary>
        /// Writes data into unmanaged int memory starting at OLD_ReturnDataIndex. The caller must
        /// supply a buffer long enough for index plus data.Length slots, or twice data.Length slots
        /// in Signed32 mode.
        /// </summary>
        public unsafe void OLD_WriteReturnData(int[] data, IntPtr ptr)
        {
            var ptr2 = (int*)ptr.ToPointer();
            for (int i = 0; i < data.Length; i++)
            {
                var v = data[i];
                if (OLD_ReturnDataType == PluginReturnDataType.Signed32)
                {
                    // Signed32 stores the upper half (arithmetic shift, so the sign is kept) in
                    // the even slot and the low 16 bits in the next slot. For example, 0x12345
                    // becomes 1 and 0x2345, and -1 becomes -1 and 0xFFFF.
                    ptr2[i * 2 + OLD_ReturnDataIndex] = v >> 16;
                    ptr2[i * 2 + OLD_ReturnDataIndex + 1] = v & 0xFFFF;
                }
                else
                    ptr2[i + OLD_ReturnDataIndex] = v;
            }
        }

        /// <summary>
        /// Copies size ints from unmanaged memory at adr into a new managed array.
        /// </summary>
        public static int[] OLD_GetIntArray(IntPtr adr, int size)
        {
            var res = new int[size];
            System.Runtime.InteropServices.Marshal.Copy(adr, res, 0, size);
            return res;
        }
        public virtual void OLD_OnStopSaving(PluginParams prm) { }
        public virtual void OLD_OnDrawSpectr(PluginParams prm) { }
        public virtual void OLD_OnStartSaving(PluginParams prm) { }
        public virtual void OLD_OnRedraw(PluginParams prm) { }
        public virtual void OLD_OnFrameReceived(PluginParams prm) { }
        public virtual void OLD_OnStart(PluginParams prm) { }
        public virtual void OLD_OnStop(PluginParams prm) { }
        public virtual void OLD_OnTimer(PluginParams prm) { }
        /// <summary>
        /// Derived plug-ins that override this must call the base version, or create the folders
        /// themselves, for the data folders to exist.
        /// </summary>
        public virtual void OLD_Initalize() { CreateRecuredFolders(); }

        public bool IsProxyMode { get; set; } = false;
        public virtual bool NeedProxy { get; } = false;
        public event EventHandler<EventArgs> RequestGetDeviceNumbers;
        /// <summary>
        /// Raised only if something has subscribed.
        /// </summary>
        protected void DoRequestGetDeviceNumbers()
        {
            RequestGetDeviceNumbers?.Invoke(this, EventArgs.Empty);
        }
        public virtual PluginMenu[] GetPluginMenus() { return new PluginMenu[0]; }
        public virtual void PluginMenuClick(PluginMenu m) { }
        public virtual void AfterSetAsm(Planshet plt, PriborConfig cfg, Asm asm) { }
        public virtual async Task AfterSetAsmAsync(Planshet plt, PriborConfig cfg, Asm asm) { await Task.FromResult(0); }

        public virtual async Task<bool> BeforeConnectToRegistrator(Planshet plt, PriborConfig cfg) { return await Task.FromResult(true); }
        public virtual void BeforeGetSerialNumbers() { }
        public virtual async Task BeforeGetSerialNumbersAsync() { await Task.FromResult(0); }
        public virtual void JustReceived(RegData rd) { }
        public virtual object GetSidePanelControl() { return null; }
        public virtual object GetSidePanelControlWpf() { return null; }
        public virtual event EventHandler<TextMessageEventArgs> TextMessage;
        /// <summary>
        /// Raises TextMessage with the title, text and icon; nothing happens when no handler is
        /// attached.
        /// </summary>
        public void SentTextMessage(string title, string msg, NotifyIconType icon)
        {
            if (TextMessage != null)
                TextMessage?.Invoke(this, new TextMessageEventArgs(title, msg, icon));
        }
        public virtual event EventHandler<EventArgs> ClearAllData;
        public void SendClearAllData()
        {
            if (ClearAllData != null)
                ClearAllData.Invoke(this, EventArgs.Empty);
        }

        public virtual event EventHandler<EventArgs> ReRenderMainPanel;
        public void SendReRenderMainPanel()
        {
            if (ReRenderMainPanel != null)
                ReRenderMainPanel.Invoke(this, EventArgs.Empty);
        }
        public virtual event EventHandler<EventArgs> UpdateSidePanel;
        public void SendUpdateSidePanel()
        {
            if (UpdateSidePanel != null)
                UpdateSidePanel.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Raw argument string given to Activate; ArgParams parses it on every read.
        /// </summary>
        public string Argument { get; set; } = "";

        /// <summary>
        /// Parses Argument like "a=1; B=2" into lowercased keys and values. Pieces without exactly
        /// one '=' are skipped, and a repeated key keeps its last value. Keys are looked up without
        /// regard to case, as the plug-ins name them ("Bina", "ADDRESS", "PltBdName").
        /// </summary>
        public Dictionary<string, string> ArgParams
        {
            get
            {
                var spl = Argument.Trim().ToLower().Split(';').Where(s => s.Split('=').Length == 2);
                var res = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var pv in spl)
                {
                    var sp = pv.Split('=');
                    var key = sp[0].Trim();
                    // Example: "Bina=5; ADDRESS=7; bina=9; x" gives bina=9 and address=7, because
                    // "x" has no '=' and the later bina overwrites the earlier one.
                    if (!res.ContainsKey(key))
                        res.Add(key, sp[1].Trim());
                    else
                        res[key] = sp[1].Trim();
                }
                return res;
            }
        }
        public virtual event EventHandler<SetNewPltEventArgs> SetNewPlanshet;
        /// <summary>
        /// Handlers run before the Planshet property changes, so during the event it still holds
        /// the previous planshet.
        /// </summary>
        public void SendNewPlanshet(Planshet p)
        {
            SetNewPlanshet?.Invoke(this, new SetNewPltEventArgs(p));
            Planshet = p;
        }
        private Planshet _Planshet;
        public Planshet Planshet
        {
            get { return _Planshet; }
            set { _Planshet = value; }
        }

        public virtual void StartOSC()
        {

        }

        public virtual bool HasOSC { get; } = false;

        public virtual void AcWaveInWindowOnOff(string name, Dictionary<string, bool> state)
        {

        }
        public virtual List<RegData> ExtractRegData(RegData rd)
        {
            return null;
        }
        public virtual void RedrawFromInterval(RecSession s, long depth)
        {
        }
        public virtual bool WorkInInterval { get ; } = false;
        public virtual void CurvesCalcByTime(OneStepRecord data)
        {
        }
        public virtual void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
        }
        public virtual void AfterWriteInterval(string fileName, IntervalInfo info, RecSession session)
        {

        }

        public virtual void RegistratorConnected()
        {
        }
        public virtual async Task RegistratorConnectedAsync()
        {
            await Task.FromResult(0);
        }
        public virtual void RegistratorDisconnected()
        {
        }
        public virtual object GetControl(object param)
        {
            return null;
        }
        public virtual object GetAcControl(object param)
        {
            return null;
        }
        public object VariantAction(VariantActionType actionType, object argument)
        {
            return null;
        }

        private PriborConfig _PriborConfig;
        /// <summary>
        /// Loaded lazily on the first read while unset, from RegPaths.CfgPath + Planshet.PriborName
        /// + ".pcfg". That read needs Planshet to be set first, and it throws if the file is
        /// missing or unreadable.
        /// </summary>
        public PriborConfig PriborConfig
        {
            get
            {
                if (_PriborConfig == null)
                    _PriborConfig = XmlSerrializedObject.FromFile<PriborConfig>(RegPaths.CfgPath + Planshet.PriborName + ".pcfg");
                return _PriborConfig;
            }
            set
            {
                _PriborConfig = value;
            }
        }

		/// <summary>
		/// Folder list used by CreateRecuredFolders: Data first, then Data\&lt;Name&gt;.
		/// </summary>
		List<string> RequredFolders {
			get {
				var appPath = Path.GetDirectoryName (RegPaths.App);
				return new List<string> { appPath + "\\Data", appPath + "\\Data\\" + Name };
			}
		}
		/// <summary>
		/// Newer-API initialisation. Planshet is stored before PriborConfig, so a null cfg leaves
		/// the lazy loader able to find the .pcfg through the planshet.
		/// </summary>
		public virtual void Activate(string argument, Planshet plt, PriborConfig cfg) 
        {
            Argument = argument;
            Planshet = plt;
            PriborConfig = cfg;
        }
        public virtual void Close() { }
        public virtual void StartRegistring() { }
        public virtual void StopRegistring() { }
        public virtual void RegDataReceived(RegData raw) { }
        public virtual void ChannelsCalculated(RegistredData data, RegData raw) { }
        public virtual void ChannelsCalculated2(RegistredData data, RegData raw) { }
        public virtual void SkDataReceived(OneStepRecord data) { }
        public virtual void CurvesCalculated(OneStepRecord data) { }
        public virtual void StartRecord()
        {
               
        }
        public virtual void StopRecord()
        {
              
        }
        public virtual void StopRecordPressed()
        {
               
        }
        public event EventHandler<RegCmdEventArgs> SendRegCommand;
        /// <summary>
        /// Wraps the command in event args for whichever host handler is subscribed; with no
        /// subscriber the command is dropped.
        /// </summary>
        public virtual void SendCmd(RegCommand cmd)
        {
            if (SendRegCommand != null)
                SendRegCommand.Invoke(this, new RegCmdEventArgs(cmd));
        }
        /// <summary>
        /// Builds a RegCommand from the type and parameters and sends it through the virtual
        /// overload, so an override of that overload sees both kinds of call.
        /// </summary>
        public virtual void SendCmd(RegCommandType type, params decimal[] prms)
        {
            SendCmd(new RegCommand(type, prms));
        }
        public virtual string HelpString { get { return ""; } }

        /// <summary>
        /// Set by ShowParam when a hook throws.
        /// </summary>
        public bool ErorOccured
        {
            get { return _ErrrOccured; }
            set { _ErrrOccured = value; }
        }
        bool _ErrrOccured = false;

        /// <summary>
        /// Managed thread id recorded on the OpenWindow command; 0 means no window has been opened
        /// yet.
        /// </summary>
        protected int GUI_ThreadNumber = 0;

        public virtual string GetDataFilesDescription() { return null; }
        public virtual void DeviceControlButton() { }
        public virtual async Task StartRegistringAsync() { await Task.FromResult(0); }
    }
}
