/*
 * A plugin that, on registration, reads the instrument number from settings and, if it is an
 * integer, loads a calibration file from a fixed location under RegPaths.ConstPath through the
 * native LoadClb. A return code of 0 counts as success. If the number does not parse or the load
 * fails, a message box shows the plugin name, the path and the number text. Incoming registration
 * data is ignored.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class IS_48M : BasePlugin
    {
        public override void StartRegistring()
        {
            // Reset first so that a success from an earlier run cannot hide a failure now.
            calibrationLoaded = false;
            active = true;
            string numberText = Planshet.PriborNumber.Default;
            string clbPath = Path.Combine(RegPaths.ConstPath, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(64664));
            int pribor;
            int resultCode;
            // Text such as "12a" or an empty string fails to parse, so LoadClb is skipped and the
            // error message is shown.
            if (int.TryParse(numberText, out pribor))
            {
                resultCode = LoadClb(clbPath, pribor);
                calibrationLoaded = resultCode == 0;
            }
            if (!calibrationLoaded)
            {
                MessageBox.Show(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(62016) + Planshet.Name + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(64672) + clbPath + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(64792) + numberText, Planshet.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        [DllImport("libis48m.dll", EntryPoint = "LoadClb", CallingConvention = CallingConvention.StdCall)]
        private static extern int LoadClb([MarshalAs(UnmanagedType.AnsiBStr)] string p0, int p1);

        [DllImport("libis48m.dll", EntryPoint = "Calc", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe int Calc(ushort* p0, double* p1);

        /// <summary>
        /// Received data is dropped.
        /// </summary>
        public override void RegDataReceived(RegData raw)
        {
        }
        public IS_48M()
        {
            active = true;
        }
        private bool calibrationLoaded;
        private bool active;

    }
}
