/*
 * Exposes a plugin configuration, derived from PluginConfig, whose settings are public flag and
 * integer properties. Each getter returns a constant (true for the flags, 0 for the integers), and
 * each setter discards the assigned value. Reading a property after setting it therefore still
 * yields that constant. The static helpers likewise return true or have empty bodies, whatever
 * arguments they get.
 */
namespace Brideno.Plugins {
    public class CSP_3INGKS_Config : PluginConfig {
        private bool gksTest;
        private int time;
        private int gksGain;
        private bool isGksTest;
        private bool isNgksGenerator;
        private int isNgksKoef;
        private int isNgksPorog;
        private int isNgksDalay;
        /// <summary>
        /// Reads as true even after being set to false, because the setter ignores value and the
        /// getter never consults the gksTest field.
        /// </summary>
        public bool GKSTest {
            get { return true; }
            set { }
        }
        public int Time {
            get { return 0; }
            set { }
        }
        public int GksGain {
            get { return 0; }
            set { }
        }
        public bool ISGKS_Test {
            get { return true; }
            set { }
        }
        public bool ISNGKS_Generator {
            get { return true; }
            set { }
        }
        public int ISNGKS_Koef {
            get { return 0; }
            set { }
        }
        public int ISNGKS_Porog {
            get { return 0; }
            set { }
        }
        public int ISNGKS_Dalay {
            get { return 0; }
            set { }
        }
        public void SendComand() {
        }

        public CSP_3INGKS_Config() {
        }

        internal static bool IsAvailable() {
            return true;
        }

        internal static bool IsEnabled() {
            return true;
        }

        internal static bool IsSet(int value) {
            return true;
        }

        internal static void SendGekCommand(
          decimal v3Cmd,
          decimal gekAdr,
          decimal GekCmd
        ) {
        }

        internal static void Initialize() {
        }
    }
}
