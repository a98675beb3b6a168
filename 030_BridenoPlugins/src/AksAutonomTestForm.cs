/*
 * Displays a tool's live test data. A timer polls AksTaskForm.CurrentToolTestData and draws each
 * record into the table pane and, once the acoustic screen has been opened, into its waves. The
 * button opens that screen for the table's planshet.
 */
using Brideno.Controls.Registration;
using Brideno.Registration;
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Окно с таблицей и сигналами для автономного теста
    /// </summary>
    public partial class AksAutonomTestForm : Form
    {
        AcousticViewForm AcousticViewForm = null;

        #region Constructor

        public AksAutonomTestForm()
        {
            this.InitializeComponent();
        }

        /// <summary>The test window of a tool: its table shows the tool's planshet.</summary>
        public AksAutonomTestForm(Planshet plt) : this()
        {
            tablePane.Planshet = plt;
        }

        /// <summary>
        /// Обработчик таймера
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TestTimer_Tick(object sender, EventArgs e)
        {
            // Stopping here and restarting at the end makes the 500 ms wait count from the end of
            // each redraw.
            TestTimer.Stop();

            OneStepRecord oneStepRecord = AksTaskForm.CurrentToolTestData;
            // A null record skips this tick's drawing, but polling still resumes.
            if (oneStepRecord != null)
            {
                tablePane.DrawDataToTable(oneStepRecord);

                if (AcousticViewForm != null)
                    AcousticViewForm.DrawWaves(oneStepRecord);
            }
            TestTimer.Start();
        }

        private void ShowAlgorithmButton_Click(object sender, EventArgs e)
        {
            AcousticViewForm = new AcousticViewForm(tablePane.Planshet);
            // ShowDialog blocks here, yet the form timer keeps ticking through the modal message
            // loop, so the open screen receives waves.
            AcousticViewForm.ShowDialog();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
