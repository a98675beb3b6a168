/*
 * Reads a device's parameters and recorded data as a fixed sequence of awaited calls on Energy,
 * writing progress text to the output and files into a new dated folder. The control stays
 * disabled for the whole run and is re-enabled in the finally block. An exception from any step
 * skips the remaining reads and is reported as one error line.
 */
using PrivaVio;
using System;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class EnergyAutonom_GGKLP_PluginControl : UserControl, IEnergyAutonom_GGKLP_PluginControl
    {
        /// <summary>
        /// Because this is async void, the caller regains control at the first await and cannot
        /// observe completion, so the catch below is the only error handling.
        /// </summary>
        async void IEnergyAutonom_GGKLP_PluginControl.ReadMemoryParameters(Output _output, bool _useFasterAlgorithm)
        {
            bool progressShown = Brideno.Progress.Show("Chytám parametry z Energy Autonoma...", false);
            try
            {
                this.Enabled = false;
                AddOutputSeparator();
                string dirPath = Path.Combine(Brideno.RegPaths.RecordedDataPath, "Energy_AUTONOM");
                // CreateDirectory does nothing for an existing folder, so a rerun with the same
                // date string reuses it.
                Directory.CreateDirectory(dirPath);
                dirPath = Path.Combine(dirPath, Brideno.StringExtentions.GetDateString(true));
                Directory.CreateDirectory(dirPath);
                AddOutputSeparator();

                // Device time and PC time are printed together so the two clocks can be compared.
                DateTime deviceTime = await Energy.ReadTime();
                AddOutput("Tool ID času: " + deviceTime.ToLongTimeString(), false);
                AddOutput("Čas PC: " + DateTime.Now.ToLongTimeString(), false);
                AddOutputSeparator();

                Brideno.Progress.SetInfoText("Čtu Tool ID...");
                await Energy.ReadToolID();
                Brideno.Progress.SetInfoText("Čtu parametry paměti...");
                await Energy.ReadMemoryParameters();
                if (Energy.MEMORY_PARAMETER != null)
                    AddOutput(Energy.MEMORY_PARAMETER.ToString(), false);
                Brideno.Progress.SetInfoText("Čtu technologický blok...");
                await Energy.ReadTechBlock();
                Brideno.Progress.SetInfoText("Čtu chybové bloky...");
                await Energy.ReadErrBlocks();
                Brideno.Progress.SetInfoText("Čtu kalibraci...");
                // Both this call and ReadFlashDataToFiles write into dirPath, which must already
                // exist.
                await Energy.ReadClb(dirPath);
                Brideno.Progress.SetInfoText("Rekonstruuji data...");
                AddOutput("Rekonstruuji data...", false);
                await Energy.ReadFlashDataToFiles(dirPath);
                AddOutputSeparator();
                AddOutput("50Hz digitalizér", false);
                // The path is quoted so that spaces in it do not split the argument.
                System.Diagnostics.Process.Start("explorer.exe", "\"" + dirPath + "\"");
                dirPath = null;
            }
            catch (Exception exc) { AddOutput("Chyba: " + exc.Message, true); }
            finally
            {
                // Close is called only when Show reported that the progress window opened.
                if (progressShown)
                    Brideno.Progress.Close();
                this.Enabled = true;
            }
        }
    }
}
