/*
 * Base classes for registrator user interfaces. RegistratorUI_Base keeps the registrator and two
 * UI timers and gives empty defaults for optional dialogs and controls. RegistratorUI_Horiz_Base
 * adds abstract members for the horizontal module, and SpectrInitParams holds a background type
 * and a port name.
 */
using System;
using System.Threading.Tasks;

using Brideno.Registrators;
using Brideno.Controls;
using Brideno.Plugins;

namespace Brideno
{
    public abstract class RegistratorUI_Base : IRegistratorUI
    {
        public RegistratorUI_Base(Registrator registrator)
        {
            Registrator = registrator;
        }

        public Registrator Registrator { get; }

        public void DoEvents()
        {
            GlobalUI.UI.DoEvents();
        }

        ITimerUI statusTimer;
        ITimerUI bufferTimer;

        /// <summary>
        /// Each call creates a new timer; StopTimers stops only the buffer timer created last.
        /// </summary>
        public void StartBufferTimer(int period, Action onBufferTimer)
        {
            bufferTimer = GlobalUI.UI.CreateTimer(period);
            bufferTimer.Tick += (s, e) => onBufferTimer();
            bufferTimer.Start();
        }

        /// <summary>
        /// Any earlier status timer is stopped before a new one replaces it.
        /// </summary>
        public void StartReceiveStatusTimer(int period, Action onStartReceiveStatusTimer)
        {
            statusTimer?.Stop();
            statusTimer = GlobalUI.UI.CreateTimer(period);
            statusTimer.Tick += (s, e) => onStartReceiveStatusTimer();
            statusTimer.Start();
        }

        /// <summary>
        /// Stops and starts the current status timer; does nothing if StartReceiveStatusTimer has
        /// not run yet.
        /// </summary>
        public void RestartReceiveStatusTimer()
        {
            if (statusTimer != null)
            {
                statusTimer.Stop();
                statusTimer.Start();
            }
        }

        public void StopTimers()
        {
            bufferTimer?.Stop();
            statusTimer?.Stop();
        }

        public abstract void ShowAktorGekatForm(AktorGekatMode mode, int aktorFreq);
        public abstract void CloseDeviceControl();
        public abstract object GetDeviceControlControl();
        /// <summary>
        /// Returns null unless a subclass supplies a control. GetVoltageControl works the same way,
        /// and the other virtual members below do nothing by default.
        /// </summary>
        public virtual object GetGainControl()
        {
            return null;
        }
        

        public virtual object GetVoltageControl()
        {
            return null;
        }
        public abstract void ShowDeviceControlDlg();
        public virtual void VoltageSet() { }
        public virtual void CloseAllWindows() { }
        public virtual void PriborTest(object param) { }
        public virtual void UpdateGainPorogOnTest() { }
        public virtual void OSC(object param) { }
        public virtual void STI() { }

        public virtual void CreateVoltageAutoControl()
        {
        }

        public virtual void SetOSCData(ushort[] data)
        {
        }
    }
    public abstract class RegistratorUI_Horiz_Base : RegistratorUI_Base
    {
        protected RegistratorUI_Horiz_Base(Registrator registrator) : base(registrator)
        {
        }

        public abstract Task OpenTask();
        public abstract void ShowTerminal();
        public abstract void OpenLoaderWindow();
        public abstract void StartSelTest();
        public abstract void ShowServiceWindow();
        
        public abstract IHorizSidePanel GetHorizSidePanel();
    }

    /// <summary>
    /// Plain holder of a background type and a port name, both settable after construction.
    /// </summary>
    public class SpectrInitParams
    {
        private SpecBGType _BGType;
        private string _PortName;

        public SpectrInitParams(SpecBGType type, string port)
        {
            _BGType = type;
            _PortName = port;
        }
        public SpecBGType BGType
        {
            get { return _BGType; }
            set { _BGType = value; }
        }
        public string PortName
        {
            get { return _PortName; }
            set { _PortName = value; }
        }
    }
}
