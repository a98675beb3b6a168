using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Texts of the operator panel by language id. No language table ships with the plug-ins, so
    /// each id gives the text its caller passes along with it.
    /// </summary>
    public static class UserHelper
    {
        public static string StringByLanguageID(string id, string text)
        {
            return text;
        }
    }

    /// <summary>
    /// Delegates the panels use to re-enter a status setter on the UI thread.
    /// </summary>
    public static class Invoker
    {
        public delegate void DInvoke(float[] data);
    }

    /// <summary>
    /// Window shown while the Marka calibration runs; the panel closes it when the calibration
    /// ends.
    /// </summary>
    public class MarkaCalibrationForm : Form
    {
    }
}
