/*
 * An AC power-supply controller on the A485 exchange. It builds its protocol object in Aktor mode
 * at the frequency passed to the constructor and shows that frequency in the title, for example
 * "AC (400 Hz)" for 400.
 */
namespace Brideno.Registrators
{
    public class ActorPSUController : A485PSControllerBase
    {


        public ActorPSUController(VulcanRegistrator reg, int freq) : base(freq)
        {
            Reg = reg;
        }

        public override string Title => $"{Loc("AC", "Переменный ток")} ({Freq} {Loc("Hz", "Гц")})";

        public override string BlockName => Loc("Aktor", "Актор");

        protected override AktorGekatControler485 CreateA485()
        {

            return new AktorGekatControler485()
            {
                CurMode = AktorGekatMode.Aktor,
                AktorFreq = Freq
            };
        }

        public override decimal MaxI => 1_000;
        public override decimal MaxU => 300;
    }
}
