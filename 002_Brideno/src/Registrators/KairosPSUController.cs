/*
 * A485 power-supply controller that works as DC at frequency 0 and as AC at any positive
 * frequency. The frequency chooses the protocol mode and the voltage limits. It also decides
 * whether power-mode switching through the owning VulcanRegistrator is offered, which happens only
 * at frequency 0.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    public class KairosPSUController : A485PSControllerBase
    {

        public override string Description => Loc("A485", "Управление по A485");


        public override string BlockName => Loc("Kairos", "Кайрос");

        public override decimal MaxI => 1_000;
        public override decimal MaxU => _MaxU;
        public override decimal MinU => _MinU;


        /// <summary>
        /// Follows the same sequence as the base version, except that the reply drained after the
        /// write is 3 bytes instead of 8.
        /// </summary>
        protected override void SendUiTo485(decimal u, decimal i)
        {
            var cmd = A485.GetWriteCmdBytes((int)u, (int)i);
            Thread.Sleep(50);
            CommonA485Exchange.Write(cmd);
            Thread.Sleep(100);
            CommonA485Exchange.ReadBytes(3);
            Thread.Sleep(50);
        }

        public override bool CanSwitchPowerMode
        {
            get
            {
                if (Freq == 0)
                {
                    return (Reg as VulcanRegistrator)?.CanSwitchSupplyRele() ?? false;
                }
                return false;
            }
        }
        public override string PowerModeName
        {
            get
            {
                if (Freq == 0)
                {
                    return (Reg as VulcanRegistrator)?.GetSupplyModeName() ?? "";
                }
                return "";
            }
        }

        public override string PowerModeSwitchCommandName
        {
            get
            {
                if (Freq == 0)
                {
                    return (Reg as VulcanRegistrator)?.GetSupplyReleSwitchCommandName() ?? "";
                }
                return "";
            }
        }

        /// <summary>
        /// The voltage limits are 0 to 300 by default, and the constructor narrows them at 50 Hz.
        /// </summary>
        private int _MinU;
        private int _MaxU = 300;

        public override async Task SwitchPower()
        {
            if (Freq == 0 && CanSwitchPowerMode)
            {
                if (Reg is VulcanRegistrator v)
                {

                    await SetUI(0, 0);
                    await v.SwitchPowerSupplyMode();
                    RaisePowerModeChanged();
                }
            }
        }

        public KairosPSUController(VulcanRegistrator reg, int freq) : base(freq)
        {


            Reg = reg;
            // At 50 Hz the configured TalrezoU chooses the range: 110 gives 90 to 130, and 220
            // gives 200 to 240. Any other value keeps 0 to 300.
            if (freq == 50)
            {
                var dfu = reg.CurrentConfig.TalrezoU;
                if (dfu == 110)
                {
                    _MaxU = 130;
                    _MinU = 90;
                }

                if (dfu == 220)
                {
                    _MaxU = 240;
                    _MinU = 200;
                }
            }



        }

        /// <summary>
        /// Frequency 0 leaves CurMode as the new object sets it, while any positive frequency
        /// selects Aktor mode. AktorFreq is always copied from Freq.
        /// </summary>
        protected override AktorGekatControler485 CreateA485()
        {
            var res = new AktorGekatControler485Kairos();
            if (Freq > 0)
            {
                res.CurMode = AktorGekatMode.Aktor;
            }
            res.AktorFreq = Freq;
            return res;
        }
    }
}
