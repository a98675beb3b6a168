/*
 * Holds the settings of one module and the modules nested in it, each exposed as a plain
 * read-write property over its own field. These include a 16-bit address, a word count, an
 * optional request code, a command list and several library-related names and counts. Two
 * read-only properties compute values from those fields. HasDll tests whether any library name has
 * been given, and AllModules flattens this module and its direct inner modules into one array.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Plugins
{

    public class Kaskad60Module
    {
        /// <summary>
        /// Starts as true, unlike the other fields, which keep their type defaults until a setter
        /// assigns them.
        /// </summary>
        private bool showCommandsButtons = true;
        private Kaskad60ModuleCmd[] commands;
        private bool noId;
        private string name;
        private string mnem;
        private ushort adress;
        private int wordCount;
        /// <summary>
        /// Being nullable, this can hold no code at all, which is distinct from a code of zero.
        /// </summary>
        private byte? reqBodyCode;
        private string srvDll;
        private string dllMnem;
        private string dllName;
        private string idName;
        private int srvDllShift;
        private int dllFloatParamCount;
        private ushort dataCmd;
        private bool openClose;
        private int currentDataShift;
        /// <summary>
        /// May be null, or may contain null entries; AllModules handles both cases.
        /// </summary>
        private Kaskad60Module[] innerModules;

        public bool ShowCommandsButtons
        {
            get { return showCommandsButtons; }
            set { showCommandsButtons = value; }
        }
        public Kaskad60ModuleCmd[] Commands
        {
            get { return commands; }
            set { commands = value; }
        }
        public bool NoId
        {
            get { return noId; }
            set { noId = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Mnem
        {
            get { return mnem; }
            set { mnem = value; }
        }
        public ushort Adress
        {
            get { return adress; }
            set { adress = value; }
        }
        public int WordCount
        {
            get { return wordCount; }
            set { wordCount = value; }
        }
        public byte? ReqBodyCode
        {
            get { return reqBodyCode; }
            set { reqBodyCode = value; }
        }

        public string SrvDll { 
            get { return srvDll; }
            set { srvDll = value; }
        }

        public string DllMnem
        {
            get { return dllMnem; }
            set { dllMnem = value; }
        }

        public string DllName
        {
            get { return dllName; }
            set { dllName = value; }
        }
        public string IdName
        {
            get { return idName; }
            set { idName = value; }
        }

        public int SrvDllShift {
            get { return srvDllShift; }
            set { srvDllShift = value; }
        }

        public int DllFloatParamCount {
            get { return dllFloatParamCount; }
            set { dllFloatParamCount = value; }
        }

        public ushort DataCmd {
            get { return dataCmd; }
            set { dataCmd = value; }
        }
        public bool OpenClose
        {
            get { return openClose; }
            set { openClose = value; }
        }
        public int CurrentDataShift {
            get { return currentDataShift; }
            set { currentDataShift = value; }
        }
        public bool HasDll {
            get {
                // Only SrvDll and dllName are checked; DllMnem, IdName and the count fields have
                // no effect here. For example, SrvDll " " with dllName "x" gives true, while null
                // or whitespace in both gives false. Reading the field dllName directly is
                // equivalent to reading DllName, because that property only passes the field
                // through.
                return !string.IsNullOrWhiteSpace(SrvDll) || !string.IsNullOrWhiteSpace(dllName);
            }
        }
        public Kaskad60Module[] InnerModules {
            get { return innerModules; }
            set { innerModules = value; }
        }
        /// <summary>
        /// Builds a new array on every read, so changing the result never alters innerModules. The
        /// order is this module first, then the inner modules in their stored order. Only one level
        /// is flattened, so an inner module's own InnerModules are not included.
        /// </summary>
        public Kaskad60Module[] AllModules {
            get {
                List<Kaskad60Module> list = new List<Kaskad60Module>();
                list.Add(this);
                // innerModules is null until it is assigned, and in that case the result is just
                // this module.
                if (innerModules != null)
                    list.AddRange(innerModules.Where(mm=>mm != null));
                return list.ToArray();
            }
        }
        
        private bool CheckState1(int value)
		{
			return true;
		}

        private bool CheckState2(int value)
		{
			return true;
		}

        private bool CheckState3(int value)
		{
			return true;
		}

        private bool CheckState4(int value)
		{
			return true;
		}

        private string FormatState(int value)
		{
			return null;
		}

        public string GetLevState(RegData rd)
		{
			return null;
		}

        public bool IsOK(RegData rd)
		{
			return true;
		}

        public string GetErrState(RegData rd)
		{
			return null;
		}

        public string GetDataCmd()
		{
			return null;
		}

        public string GetDataCmd(bool start_end)
		{
			return null;
		}

        public string GetDataCmd(ref int shift)
		{
			return null;
		}

        public string GetOpenCloseCmd(bool open, bool off)
		{
			return null;
		}

        public string GetDataCmd(ref int shift, bool start_end)
		{
			return null;
		}

        public string GetIDCmd()
		{
			return null;
		}

        private string BuildCommandString(ushort[] words)
		{
			return null;
		}

        private ushort[] BuildPacket(ushort address, ushort command, int count, params ushort[] data)
		{
			return null;
		}

        public Kaskad60Module(string name, ushort adr, string mnem, byte? reqCode, int wCount, params Kaskad60Module[] inners)
		{}
        
        public void PerformCmd(Kaskad60ModuleCmd cmd)
		{}
    }
}
