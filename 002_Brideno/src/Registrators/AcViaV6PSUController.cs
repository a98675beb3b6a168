/*
 * Presents 50 Hz AC power as a power-supply controller that has no timer of its own. It takes
 * measurements from V6 on each V6MessageReceived event and sends setpoints as text commands
 * through SendCommandToV6.
 */
using System;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    public class AcViaV6PSUController : PSUController
    {

        public override string Title => Loc("AC 50 Hz", "Переменный ток 50 Гц");

        public override string Description => Loc("Board version: ", "Версия платы: ") + V6?.AcBoardVersionStr;


        public override string BlockName => Loc("Vulcan-6", "Вулкан-6");



        public int DefaultU { get; }
        public int DefaultI { get; }
        public V6Registrator V6 { get; }

        public AcViaV6PSUController(V6Registrator v6, int defaultU, int defaultI) : base()
        {

            DefaultU = defaultU;
            DefaultI = defaultI;
            V6 = v6;
            Freq = 50;
            V6.V6MessageReceived += V6_V6MessageReceived;
        }

        /// <summary>
        /// Connected is true only when both CurrentAcU and CurrentAcI have values. Otherwise
        /// CurrentU and CurrentI keep their previous values and Connected becomes false, but
        /// DataUpdated still fires.
        /// </summary>
        private void V6_V6MessageReceived(object sender, V6MessageEventArgs e)
        {
            var res = false;
            if (V6 != null)
            {
                if (V6.CurrentAcU.HasValue)
                {
                    if (V6.CurrentAcI.HasValue)
                    {
                        CurrentU = (decimal)V6.CurrentAcU.Value;
                        CurrentI = (decimal)V6.CurrentAcI.Value;
                        res = true;
                    }
                }
            }
            Connected = res;
            DataUpdated?.Invoke();
        }

        public override decimal MaxI => 1_000;
        public override decimal MaxU => 300;
        public override decimal? LastI => DefaultI;

        public override decimal? LastU => BluetoothACPower.GetClosestVoltage(DefaultU);

        /// <summary>
        /// A default of 110 or 220 limits the choice to that single voltage. Any other default
        /// offers both.
        /// </summary>
        public override decimal[] GetSupportedVoltages()
        {
            if (DefaultU == 110)
            {
                return new[] { 110m };
            }
            if (DefaultU == 220)
            {
                return new[] { 220m };
            }
            return new[] { 110m, 220m };


        }

        /// <summary>
        /// Sends the setpoint first and then switches the display to AC. Both commands are issued
        /// before returning, and the awaited completed task adds no delay.
        /// </summary>
        public override async Task SetUI(decimal u, decimal i)
        {
            V6.SendCommandToV6($"set_ac_ui; u={u}; i={i}; ");
            V6.SendCommandToV6("set_display_mode; mode=AC");
            await Task.FromResult(0);
        }
    }
}
