/*
 * Connects a registration host to a separate tool window and a side-panel control, forwarding the
 * host's callbacks to that control. BeforeConnectToRegistrator opens or focuses the window.
 * Activate records this instance and applies host and port arguments to the shared TCP defaults.
 * All other callbacks work through the static control stored by GetSidePanelControl and do nothing
 * until it exists. Raw data borrows the control's current buffer, and calculated channels are
 * filled from its latest accelerometer and technical frames.
 */
using Brideno.Plugins.EnergyAutonom;
using Brideno.Registration;
using PrivaVio;
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class EnergyAutonom_GGKLP_Plugin : BasePlugin
    {
        /// <summary>
        /// Static, so one window is shared by all plugin instances; it is rebuilt only when null or
        /// disposed.
        /// </summary>
        private static Brideno.Plugins.EnergyAutonom.EnergyAutonomGGKLP_Form frmMain;
        private static IEnergyAutonom_GGKLP_PluginControl plgnCtrl;
        private static EnergyAutonom_GGKLP_Plugin active;
        public EnergyAutonom_GGKLP_Plugin()
        {
        }

        /// <summary>
        /// Both branches return false, whether the window is newly shown or only brought to the
        /// front.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> BeforeConnectToRegistrator(Planshet plt, PriborConfig cfg)
        {
            if (frmMain == null || frmMain.IsDisposed)
            {
                frmMain = new EnergyAutonomGGKLP_Form();
                frmMain.Show();
                return false;
            }
            Utils.ActivateWindow(frmMain);
            return false;
        }

        public static EnergyAutonom_GGKLP_Plugin Active
        {
            get
            {
                return active;
            }
            set
            {
                active = value;
            }
        }

        public override void Activate(String argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Active = this;
            // The config string's "host=...; port=..." point the tool's TCP link elsewhere.
            if (ArgParams.TryGetValue("host", out string host))
                PrivaVio.EnergyAutonom.DefaultTcpHost = host;
            // int.Parse throws on text such as "abc". Because the host was already applied, a bad
            // port leaves the new host paired with the old port.
            if (ArgParams.TryGetValue("port", out string port))
                PrivaVio.EnergyAutonom.DefaultTcpPort = int.Parse(port);
        }

        public override object GetSidePanelControl()
        {
            // Each call replaces the stored control, so the registration callbacks always talk to
            // the most recently created panel.
            plgnCtrl = new EnergyAutonom_GGKLP_PluginControl();

            return (System.Windows.Forms.Control)plgnCtrl;
        }

        public override void StartRegistring()
        {
            base.StartRegistring();
            // The base handler runs even when no panel exists yet; only the forwarding is skipped.
            if (plgnCtrl == null)
                return;

            plgnCtrl.OnStartRegistring();
        }

        public override void StopRegistring()
        {
            // Without a panel this returns without doing anything.
            if (plgnCtrl == null)
                return;
            plgnCtrl.OnStopRegistring();
        }

        public override void RegDataReceived(RegData raw) //сырые данные
        {
            base.RegDataReceived(raw);

            // Without a control or current frame, the packet gets a fresh zero-filled buffer of
            // 2048 values in place of the control's data.
            if (plgnCtrl == null || plgnCtrl.CurrentRegData == null)
            {
                raw.DataB = new UInt16[2048];
                return;
            }
            // The control's array is assigned by reference, so later changes to it are visible
            // through raw.
            raw.DataB = plgnCtrl.CurrentRegData.DataB;
        }

        public override void RegistratorDisconnected()
        {
            base.RegistratorDisconnected();
            if (plgnCtrl == null)
                return;
            plgnCtrl.OnDisconnected();
        }

        /// <summary>
        /// Each group is written only when its source is non-null. The casts throw
        /// InvalidCastException if the control holds another type. Every value is widened to double
        /// before being stored in its channel.
        /// </summary>
        public static void SetChannelsToData(RegistredData data, IEnergyAutonom_GGKLP_PluginControl control)
		{
			if (control.CurrentAccelData != null)
			{
				AccelData currentAccelData = (AccelData)control.CurrentAccelData;
				
				Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(49822), (double)currentAccelData.YMin);
				Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(49776), (double)currentAccelData.XMax);
				Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(49848), (double)currentAccelData.YMax);
				Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(49750), (double)currentAccelData.XMin);
				Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(49894), (double)currentAccelData.ZMin);
				Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(49920), (double)currentAccelData.ZMax);
				Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(49802), (double)currentAccelData.X);
				Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(49874), (double)currentAccelData.Y);
				Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(49966), (double)currentAccelData.Temp);
				Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(49946), (double)currentAccelData.Z);
			}
			if (control.CurrentTechDataFrame != null)
			{
				TechDataFrame currentTechDataFrame = (TechDataFrame)control.CurrentTechDataFrame;
				
				Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(49992), (double)currentTechDataFrame.UAcc);
				Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(50016), (double)currentTechDataFrame.UIAU);
				Utils.Set(data.Chanels, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(50040), (double)currentTechDataFrame.TempDCU);
			}
		}

        /// <summary>
        /// Channels are set after the base calculation, so these values are written over any the
        /// base wrote to the same channels.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
            if (plgnCtrl == null)
                return;
            SetChannelsToData(data, plgnCtrl);
        }
    }
} //end of namespace
