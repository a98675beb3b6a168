using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    /// <summary>
    /// Control of the tool's power supply (Aktor and Kairos AC, Gekat DC, the Vulcan-6 AC board):
    /// setting voltage and current, the last readings, and switching the power mode. Freq is 0 for
    /// DC, else the AC frequency in Hz.
    /// </summary>
    public abstract partial class PSUController : System.ComponentModel.INotifyPropertyChanged
    {
        protected PSUController()
        {
        }

        public Registrator Reg { get; protected set; }

        public int Freq { get; protected set; }

        public virtual string Title => Freq == 0 ? Loc("DC", "Постоянный ток") : $"{Loc("AC", "Переменный ток")} ({Freq} {Loc("Hz", "Гц")})";

        public virtual string Description => "";

        public virtual string BlockName => "";

        public virtual decimal MaxI => 0;

        public virtual decimal MaxU => 0;

        public virtual decimal MinU => 0;

        public virtual decimal? LastI { get; protected set; }

        public virtual decimal? LastU { get; protected set; }

        public decimal CurrentU { get; protected set; }

        public decimal CurrentI { get; protected set; }

        /// <summary>
        /// The supply counts as on while it reports an output voltage.
        /// </summary>
        public bool IsPowerOn => CurrentU > 0;

        public AktorGekatStabMode StabMode { get; protected set; }

        public bool Stabilazing { get; protected set; }

        /// <summary>
        /// Called after each update of the readings.
        /// </summary>
        public Action DataUpdated { get; set; }

        public bool Connected { get; protected set; }

        public virtual bool TryConnectOnTimer => false;

        public virtual Task TryConnect() => Task.CompletedTask;

        /// <summary>
        /// The discrete voltages the supply can be set to; empty when any voltage up to MaxU goes.
        /// </summary>
        public virtual decimal[] GetSupportedVoltages() => new decimal[0];

        public decimal[] SupportedVoltages => GetSupportedVoltages();

        public bool HasVoltagesList => SupportedVoltages.Length > 0;

        public abstract Task SetUI(decimal u, decimal i);

        public virtual bool CanSwitchPowerMode => false;

        public virtual string PowerModeName => "";

        public virtual string PowerModeSwitchCommandName => "";

        public virtual Task SwitchPower() => Task.CompletedTask;

        /// <summary>
        /// Raised when the power mode changed, so the host builds the controller for the new mode.
        /// </summary>
        public event EventHandler PowerModeChanged;

        protected void RaisePowerModeChanged() => PowerModeChanged?.Invoke(this, EventArgs.Empty);

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

        Timer timer;
        int inTick;

        /// <summary>
        /// OnTimerTick runs once a second; a tick still running skips the next one.
        /// </summary>
        protected void StartTimer()
        {
            timer = new Timer(async _ =>
            {
                if (Interlocked.Exchange(ref inTick, 1) == 1)
                    return;
                try
                {
                    if (!Connected && TryConnectOnTimer)
                        await TryConnect();
                    await OnTimerTick();
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "PSUController timer");
                }
                finally
                {
                    inTick = 0;
                }
            }, null, 1000, 1000);
        }

        protected virtual Task OnTimerTick() => Task.CompletedTask;

        /// <summary>
        /// Keeps the last AC (Aktor) setting in the recorder's device settings file.
        /// </summary>
        protected void SaveAktorState(int u, int i) => SaveState(Reg?.UserDeviceSettings?.AktorState, u, i);

        /// <summary>
        /// Keeps the last DC (Gekat) setting in the recorder's device settings file.
        /// </summary>
        protected void SaveDCState(int u, int i) => SaveState(Reg?.UserDeviceSettings?.GekatState, u, i);

        void SaveState(UIState state, int u, int i)
        {
            if (state == null)
                return;
            state.U = u;
            state.I = i;
            Reg.UserDeviceSettings.Save(Reg.UserDeviceSettings.FileName);
        }

        protected static string Loc(string eng, string rus) => StringExtentions.Loc(eng, rus);

        /// <summary>
        /// The voltage of the list nearest to u.
        /// </summary>
        public static decimal GetClosestVoltage(decimal u, decimal[] voltages) => voltages.OrderBy(v => Math.Abs(v - u)).FirstOrDefault();
    }
}
