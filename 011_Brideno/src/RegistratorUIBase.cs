/*
 * Gives a registrator a WinForms-side helper made of two UI-thread timers that call back into
 * caller-supplied actions, a pump for pending window messages, and a device-control panel or
 * dialog built from the registrator's command collection. Each timer's Tick handler forwards to
 * the action that its Start method stored, and both Start methods store the action before starting
 * the timer. Commands picked in the embedded control are wrapped as DeviceControl RegCommands and
 * sent back through the registrator. The dialog is kept as a single instance, so showing it again
 * only brings the open one forward.
 */
namespace Brideno
{
    using Brideno.Controls.Registrators;
    using Brideno.Dialogs.Registrators;
    using Brideno.Registrators;
    using System;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;

    public class RegistratorUIBase : IRegistratorUI
    {
        /// <summary>
        /// Windows Forms timer, so Tick runs on the UI thread's message loop; its Tick is wired to
        /// OnSTimer.
        /// </summary>
        private Timer statusTimer;
        private Action onSTimer;
        private Timer bufferTimer;
        private Action onBTimer;
        private readonly Registrator registrator;
        private DeviceControlDlg deviceControlDlg;


		[MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowAktorGekatForm(AktorGekatMode mode, int aktorFreq)
        {
			AktorGekatForm.ShowAktorGekatForm(mode, aktorFreq);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RestartReceiveStatusTimer()
        {
            // Stop followed by Start resets the countdown, so the next tick comes a full Interval
            // after this call; before StartReceiveStatusTimer has run this does nothing.
            if (statusTimer != null)
            {
                statusTimer.Stop();
                statusTimer.Start();
            }
        }
        
		[MethodImpl(MethodImplOptions.NoInlining)]
        public void StartReceiveStatusTimer(int period, Action onReceiveStatusTimer)
        {
            this.onSTimer = onReceiveStatusTimer;

            // Calling this again stops and disposes the previous timer before creating a new one.
            if (statusTimer != null)
            {
                statusTimer.Stop();
                statusTimer.Dispose();
            }
            statusTimer = new Timer();
            // Interval is in milliseconds, so a period of 500 gives about two ticks per second;
            // the setter rejects values below 1.
            statusTimer.Interval = period;
            statusTimer.Tick += OnSTimer;
            this.statusTimer.Start();
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSTimer(object sender, EventArgs e)
        {
			this.onSTimer();
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public void StartBufferTimer(int period, Action onBufferTimer)
        {
            this.onBTimer = onBufferTimer;
			// Each call creates a fresh timer with its own Tick subscription to OnBTimer.
			this.bufferTimer = new Timer();
            this.bufferTimer.Interval = period;
            this.bufferTimer.Tick += OnBTimer;
            this.bufferTimer.Start();
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBTimer(object sender, EventArgs e)
        {
            this.onBTimer();
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public void StopTimers()
        {
            // The null checks let this run before either Start method has been called.
            if (bufferTimer != null)
            {
                this.bufferTimer.Stop();
                this.bufferTimer.Dispose();
            }
            if (statusTimer != null)
            {
                this.statusTimer.Stop();
                this.statusTimer.Dispose();
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RegistratorUIBase(Registrator registrator)
		{
			this.registrator = registrator;
		}

		public Registrator Registrator
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.registrator;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DoEvents()
		{
			// Processes queued window messages, including these timers' Tick events, so handlers
			// may run re-entrantly during this call.
			Application.DoEvents();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual object GetGainControl()
		{
			return null;
		}

		// The rest of IRegistratorUI: this WinForms helper has no voltage control or extra
		// windows of its own, as in the core's RegistratorUI_Base.
		public virtual object GetVoltageControl() { return null; }
		public virtual void VoltageSet() { }
		public virtual void CloseAllWindows() { }
		public virtual void PriborTest(object param) { }
		public virtual void UpdateGainPorogOnTest() { }
		public virtual void OSC(object param) { }
		public virtual void STI() { }
		public virtual void CreateVoltageAutoControl() { }
		public virtual void SetOSCData(ushort[] data) { }


		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CloseDeviceControl()
		{
			if (this.deviceControlDlg != null)
			{
				if (!this.deviceControlDlg.IsDisposed)
				{
					this.deviceControlDlg.Close();
				}
			}
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public object GetDeviceControlControl()
		{
			// Null is returned when the collection is missing or empty, so callers must cope with
			// having no control.
			PriborCommandCollecton priborCommand = this.Registrator.GetCommandsCollection();
			if (priborCommand != null)
			{
				if (priborCommand.Count > 0)
				{
					DeviceControlControl control = new DeviceControlControl();
					// Each call builds a new control and adds its handler to GlobalRegComand; the
					// control is not kept in a field, unlike the dialog.
					Registrator.GlobalRegComand += new EventHandler<RegCmdEventArgs>(control.OnGlobalRegCmd);
					control.SetCommands(priborCommand, this.Registrator.LastCommands, this.Registrator.DeviceCommandValues);
					control.DeviceControlCommand += new EventHandler<DeviceControlCommandEventArgs>(this.OnDeviceControlCommand);
					return control;
				}
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowDeviceControlDlg()
		{
			// Checks run in order: no connection means nothing happens, an open undisposed dialog
			// is only activated without rebuilding commands, and a missing config means nothing
			// happens.
			if (!this.Registrator.Connected)
			{
				return;
			}
			if (this.deviceControlDlg != null && !this.deviceControlDlg.IsDisposed)
			{
				Utils.ActivateWindow(this.deviceControlDlg);
				return;
			}
			if (this.Registrator.CurrentConfig == null)
			{
				return;
			}
			PriborCommandCollecton priborCommand = this.Registrator.GetCommandsCollection();
			if (priborCommand != null)
			{
				if (priborCommand.Count > 0)
				{
					this.deviceControlDlg = new DeviceControlDlg(priborCommand, this.Registrator.LastCommands, this.Registrator.DeviceCommandValues);
					this.Registrator.UIChanged += new EventHandler<EventArgs>(this.deviceControlDlg.OnUIChanged);
					// Copied into a local so the FormClosed lambda removes the handler of this
					// particular dialog even if the field is later replaced.
					DeviceControlDlg dlg = this.deviceControlDlg;
					dlg.FormClosed += (s, args) => this.Registrator.UIChanged -= new EventHandler<EventArgs>(dlg.OnUIChanged);
					this.deviceControlDlg.Show();
					Utils.ActivateWindow(this.deviceControlDlg);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnDeviceControlCommand(object sender, DeviceControlCommandEventArgs e)
		{
			// This UI object is passed along with the command to SendRegComand.
			Registrator.SendRegComand(new RegCommand(RegCommandType.DeviceControl) { Param = e.Command }, this);
		}
    }
}
