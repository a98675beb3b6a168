using System;

namespace Brideno.Plugins
{
    /// <summary>
    /// The designer's handlers and GUSyncro, which no file held: the counter runs between
    /// "Запустить отсчет" and "Остановить"/"Выход", "Сбросить" zeroes it, and GUSyncro puts
    /// the buttons and the result in step with it. What counts an item is held by no file
    /// (SetData is empty), so the count only changes by those buttons.
    /// </summary>
    public partial class MeltelinGGKLPControl
    {
        int count;

        void GUSyncro()
        {
            bool running = tmrTesting.Enabled;
            btnCount.Enabled = !running;
            btnStop.Enabled = running;
            btnReset.Enabled = !running && count > 0;
            gbManualSettings.Enabled = !running;
            lblResult.Text = count.ToString();
        }

        void btnCount_Click(object sender, EventArgs e)
        {
            count = 0;
            tmrTesting.Start();
            GUSyncro();
        }

        void btnStop_Click(object sender, EventArgs e)
        {
            tmrTesting.Stop();
            GUSyncro();
        }

        void btnReset_Click(object sender, EventArgs e)
        {
            count = 0;
            GUSyncro();
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            tmrTesting.Stop();
            count = 0;
            GUSyncro();
        }

        void nudManualSettingsChanged(object sender, EventArgs e)
        {
            GUSyncro();
        }

        void tmrTesting_Tick(object sender, EventArgs e)
        {
            GUSyncro();
        }
    }
}
