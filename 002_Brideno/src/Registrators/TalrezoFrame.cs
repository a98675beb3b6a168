/*
 * A plain holder of one frame's values, with no logic or checks on what is set.
 */
namespace Brideno.Registrators {
    public class TalrezoFrame {
        public int DepthCM { get; set; }

        public int Speed { get; set; }

        public bool MM { get; set; }

        public int U { get; set; }

        public int I { get; set; }

        public bool KZ { get; set; }

        public bool LebedkaStoped { get; set; }
    }
}
