/*
 * A DC power-supply controller on the A485 exchange, built with frequency 0 and Gekat mode, so
 * SetUI saves nonzero setpoints as DC state. Power-mode switching is delegated to the owning
 * VulcanRegistrator. When Reg is not one, the properties report that switching is unavailable and
 * return empty names.
 */
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    public class GekatPSUController : A485PSControllerBase
    {

        public override string Title => Loc("DC", "Постоянный ток");

        public override string BlockName => Loc("Gekat", "Гекат");

        public override bool CanSwitchPowerMode
        {
            get
            {
                return (Reg as VulcanRegistrator)?.CanSwitchSupplyRele() ?? false;
            }
        }
        public override string PowerModeName
        {
            get
            {
                return (Reg as VulcanRegistrator)?.GetSupplyModeName() ?? "";
            }
        }

        public override string PowerModeSwitchCommandName
        {
            get
            {
                return (Reg as VulcanRegistrator)?.GetSupplyReleSwitchCommandName() ?? "";
            }
        }


        /// <summary>
        /// The output is set to zero before the supply mode is switched. The power-mode change is
        /// raised only after the switch completes.
        /// </summary>
        public override async Task SwitchPower()
        {
            if (CanSwitchPowerMode)
            {
                if (Reg is VulcanRegistrator v)
                {

                    await SetUI(0, 0);
                    await v.SwitchPowerSupplyMode();
                    RaisePowerModeChanged();
                }
            }
        }
        protected override AktorGekatControler485 CreateA485()
        {
            return new AktorGekatControler485()
            {
                CurMode = AktorGekatMode.Gekat
            };
        }

        public GekatPSUController(VulcanRegistrator reg) : base(0)
        {


            Reg = reg;


        }
        public override decimal MaxI => 1_000;
        public override decimal MaxU => 300;
    }
}
