/*
 * Exposes a COM-visible registrator class behind the IMetrRegistrator interface, which groups
 * connect and close, window display, data queries, imitator control and start/stop calls. The
 * class keeps private state for a forms timer, channel and row counts, curve property text, the
 * loaded planshet and instrument configuration, plugins and acquisition helpers. In the shown
 * code, each text query returns null and Connect returns true. The Planshet and Cfg getters return
 * null, and their setters and the other methods leave that state unchanged.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Brideno.Properties;
using System.Net.Sockets;
using Brideno.Registration;
using System.Threading;
using System.Runtime.InteropServices;

namespace Brideno
{
    /// <summary>
    /// ComVisible on this public class lets COM clients create it through its parameterless public
    /// constructor and call it through IMetrRegistrator.
    /// </summary>
    [ComVisible(true)]
    public class MetrRegistrator : IMetrRegistrator
    {
        /// <summary>
        /// A Windows Forms timer raises Tick on the thread running the message loop; m_timer_Tick
        /// has the matching EventHandler signature.
        /// </summary>
        private readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();

        private int m_cCh;              //Число каналов
        private int m_cChModif;         //Число каналов = Число столбцов (x charname)
        private int m_cStr;

        private string m_strCurveProperty;
        private StringBuilder m_sbProperty;

        private Planshet m_plt;
        private PriborConfig m_cfg;
        private IRegPlugin[] m_plugins;

        private OneStepRecord m_record;
        private TauProcessor m_tau;

        /// <summary>
        /// Static, so a single delegate is shared by every registrator instance rather than one per
        /// object.
        /// </summary>
        private static EventHandler<RawDataReceivedEventArgs> _rawDataReceived;


        private AcousticViewForm m_wndAcoustic;

        /// <summary>
        /// Fixed array of 20 current-value slots, allocated with each instance.
        /// </summary>
        private string[] m_currValues = new string[20];

        public string GetCurrentPlt()
        {
          return null;
        }

        public void Start()
        {   
        }

        public void Stop()
        {   
        }

        public MetrRegistrator()
        {
        }

        void m_timer_Tick(object sender, EventArgs e)
        {
        }

        public void StartImitator(string cfgFile, string pltFile)
        {   
        }

        public void StopImitator()
        {
        }

        public Planshet Planshet
        {
            get
            {
              return null;
            }
            set
            {
            }
        }

        public PriborConfig Cfg
        {
            get
            {
              return null;
            }

            set
            {
            }
        }

        /// <summary>
        /// Returns true without reading either path, so callers get success for any arguments,
        /// including null.
        /// </summary>
        public bool Connect(string cfgFile, string pltFile)
        {
          return true;
        }

        void m_server_OnMessage(object sender, TextMessageEventArgs e)
        {   
        }

        IRegPlugin[] GetPlugins()
        {
          return null;
        }

        void ProcessSecondInterval() { }

        /// <summary>
        /// Both accessors have empty bodies, so subscriptions are not stored and _rawDataReceived
        /// is never assigned here.
        /// </summary>
        public static event EventHandler<RawDataReceivedEventArgs> RawDataReceived
        {
          add { }
          remove { }
        }

        public void OnDataReceived(object sender, DataReceiveEventArgs e) { }

        public void Close()
        {   
        }

        public void ShowTest()
        {    
        }

        public void ShowDeviceControl()
        {   
        }

        public void ShowOSC()
        {
        }

        public void ShowAcWindow()
        { 
        }

        void plugin_RegCmdRecived(object sender, RegCmdEventArgs e)
        {   
        }

        public string GetMessages()
        {
          return null;
        }

        public string GetCurveData( string name )
        {
          return null;
        }

        public string GetFrame()
        {
          return null;
        }
    }

	/// <summary>
	/// Интерфейс интерпретирующего приложения
	/// </summary>
	[ComVisible(true)]
	public interface IMetrRegistrator
	{
		string GetCurrentPlt();

		bool Connect(string cfgFile, string pltFile);
		void Close();

		void ShowTest();
		void ShowDeviceControl();
		void ShowOSC();
		void ShowAcWindow();

		/// <summary>
		/// Each string-returning member hands text to the COM caller; the class returns null for
		/// all of them.
		/// </summary>
		string GetFrame();
		string GetCurveData(string name);
		string GetMessages();

		void StartImitator(string cfgFile, string pltFile);
		void StopImitator();

		void Start();
		void Stop();
	}
}
