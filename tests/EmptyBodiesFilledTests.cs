using System.Linq;
using System.Windows.Forms;
using Brideno;
using Registration3;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Bodies left empty in the given code that a job reaches, filled from a sibling that shows
    /// what they do, each through the job's own path.
    /// </summary>
    public class EmptyBodiesFilledTests
    {
        /// <summary>
        /// Restore HRZ (MainWindowHelper.OpenRestoreHRZ): the extractor dialog opens with its
        /// designer layout, and its size estimate follows the chosen duration (120 min at 125
        /// pulses and 64-byte blocks: 3686400 bytes).
        /// </summary>
        [Fact]
        public void RestoreHrzOpensTheExtractorWithItsSizeEstimate()
        {
            IGlobalUI bakUI = GlobalUI.UI;
            GlobalUI.UI = new Brideno.WinForms.GlobalUIWinForms();
            string size = null;
            var closer = new Timer { Interval = 300 };
            closer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<HrzExtractForm>().FirstOrDefault();
                if (f == null)
                    return;
                closer.Stop();
                ((NumericUpDown)f.Controls.Find("durationUpDown", true).Single()).Value = 120;
                size = f.Controls.Find("sizeLabel", true).Single().Text;
                f.Close();
            };
            try
            {
                closer.Start();
                MainWindowHelper.Instaince.OpenRestoreHRZ();
            }
            finally
            {
                closer.Dispose();
                GlobalUI.UI = bakUI;
            }
            Assert.Equal((3686400m / 1024m / 1024m).ToString("N2"), size);
        }
    }
}
