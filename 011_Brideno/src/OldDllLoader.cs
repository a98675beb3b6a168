using System;

using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Brideno
{
    public class OldDllLoader : BasePlugin
    {
		private enum LoaderEnum
		{
			OLD,
			NEW
		}

		private DllData dllData = null;
		private RemotingDllLoader remoteLoader = null;
		private Process proc;
		private LoaderEnum loaderMode;
		private System.Windows.Forms.Timer loadingTimer;
		private BackgroundWorker backgroundWorker;
		private bool isInitializationStart = true;
		/// <summary>
		/// Starts at 20; a counter of remaining attempts for the loading timer.
		/// </summary>
		private int iterationCounter = 20;
		private static string copyright;
		private int loadState;
		public ShowParamParams dataParams;
		public int DepthCM;
		private bool isStarted;
		private Registrator registrator;

        private string strParametr;
        public string StrParametr
        {
          get
          {
            return strParametr;
          }
          set
          {
            strParametr = value;
          }
        }

		[DllImport("Vg.dll", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "VG_GetVulkanActive")]
		static extern bool IsVulkanModeOn();

		/// <summary>
		/// Native floating-point control word setter; mask selects which bits of value are applied.
		/// </summary>
		[DllImport("msvcr70.dll", EntryPoint = "_controlfp", CallingConvention = CallingConvention.Cdecl)]
		public static extern int _controlfp(int value, uint mask);

		private PriborConfig cfg;
        public PriborConfig Cfg
        {
            get { return cfg; }

            set { cfg = value; }
        }

        public override string HelpString
        {
            get
            {
                return
                    "Загружает dll с алгоритмом, реализует интерфейс IKarotazhInterface. Так же напрямую загружает блок и работает с ним.";
            }
        }
		
		static OldDllLoader()
		{
            // Path is built on the system directory, so the installer is looked for only there and
            // never beside the plugin.
            string bm = Environment.SystemDirectory + "\\VulkanRT\\installer.exe";
            // When no installer is present this step is skipped and only the runtime check below
            // runs.
            if (File.Exists(bm))
            {
                // Wait limit in milliseconds: with 5000 a slow installer is left running after
                // five seconds and loading continues.
                const int TmIn = 5000;

                System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
                myProcess.StartInfo.FileName = bm;
                // Shell execute is required for the process to show its own window, and it forbids
                // redirecting output, hence false on the next line.
                myProcess.StartInfo.UseShellExecute = true;
                myProcess.StartInfo.RedirectStandardOutput = false;

                myProcess.Start();
                myProcess.WaitForExit(TmIn);
            }

            // Result is discarded; the call still runs once per domain, because it sits in the
            // static constructor, and throws if Vg.dll or its entry point cannot be found.
            IsVulkanModeOn();
        }

        private void OnLoadingTimerElapsed(object sender, EventArgs e)
		{
		}

        public string DeviceName { get; set; }
        public int TypeLib { get; set; }

        public OldDllLoader(string priborName, string dll, int typeLib, string param, PriborConfig cfg)
        {
            // Config, device name and library type are stored before LoadLibrary runs, so they are
            // already set when the library is loaded.
            this.Cfg = cfg;
            this.DeviceName = priborName;
            this.TypeLib = typeLib;
			LoadLibrary(dll);
		}

		/// <summary>
		/// загрузка библиотеки *.dll и её полной конфигурации
		/// </summary>
		public void LoadLibrary(String dll)
        {
		}

        /// <summary>
        /// посылка команды загрузчику с глубиной
        /// </summary>
        /// <param name="cmdType"></param>
        /// <param name="depth"></param>
		public void SendCommandToDll(PluginComandType cmdType,long depth)
		{


        }

        /// <summary>
        /// посылка команды загрузчику без глубины
        /// </summary>
        /// <param name="cmdType"></param>
        public void SendCommandToDll(PluginComandType cmdType)
		{

        }


        private void OnDetectProcessExited(object sender, EventArgs e)
		{
		}

		#region IKarotazhInterface Member

        public override void StartRegistring()
        {
    
        }

        public override void StopRegistring()
        {
   
        }

        public override void RegDataReceived(RegData raw)
        {
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        public override void DeviceControlButton()
        {

        }

		public override void SkDataReceived(OneStepRecord data)
		{
		}

        #endregion

		#region IEICLogger Member
		public override void StartRecord()
        {
        }

        public override void StopRecord()
        {
		}
		#endregion
	}
}
