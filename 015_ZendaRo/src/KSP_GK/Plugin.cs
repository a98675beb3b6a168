/*
 * Holds the plugin's shared calibration state and routes device data. Each incoming RegData frame
 * first updates the side bar's open/close status and is then passed to DataReceived subscribers,
 * such as PorogCali's NextData. The 128-entry arrays are working buffers that the calibration
 * control fills and plots. SendCmdToV3 is how that control sends commands to the device.
 */
using Brideno;
using System.Windows.Forms;

namespace ZendaRo.KSP_GK
{
    public class Plugin : BasePlugin
    {
        /// <summary>
        /// Side panel instance returned to the host. It is a separate SideBar1 from DevControl, and
        /// only this one receives the open/close status in RegDataReceived.
        /// </summary>
        SideBar1 sb;
        public override object GetSidePanelControl()
        {
            return sb;

        }

        public string Operator { get; set; } = "";
        public string ToolNumber { get; set; } = "";
        public string Date { get; set; } = "";
        public double SourceEnergy { get; set; } = 59.0; // keV
        public string SourceName { get; set; } = "Am-241";
        /// <summary>
        /// Indexed by threshold step 0–127. PorogCali writes summed counts into p_y and their
        /// step-to-step differences into p_dy, then searches p_dy for its peak.
        /// </summary>
        public double[] p_x { get; set; } = new double[128];
        public double[] p_y { get; set; } = new double[128];
        public double[] p_dy { get; set; } = new double[128];

        
        public double[] v_x { get; set; } = new double[128];
        public double[] v_y { get; set; } = new double[128];

        /// <summary>
        /// Stays -1 until a calibration stores a result; PorogCali.Calc writes PorogValue.
        /// </summary>
        public int PorogValue { get; set; } = -1;
        public int VoltageValue { get; set; } = -1;

        /// <summary>
        /// Number of data frames that PorogCali sums for each threshold step.
        /// </summary>
        public int tme { get; set; } = 4;

        SideBar1 DevControl;

        public Plugin()
        {
            DevControl = new SideBar1(this);
            sb = new SideBar1(this);

            // заполняем фейковые массивы для графиков порога и напряжения
            for (int i=0;i<128;i++)
                p_x[i] = v_x[i] = i;
        }

        System.Windows.Forms.Form DevControlForm = new System.Windows.Forms.Form();

        public delegate void RegDataReceivedEvent(RegData raw);

        public event RegDataReceivedEvent DataReceived;

        public override void RegDataReceived(RegData raw)
        {
            {
                int st = 0;
                // Bit 0 takes priority over bit 1. For example, DataB[0] = 3 gives 2, DataB[0] = 2
                // gives 1 and DataB[0] = 0 gives 0.
                if ((raw.DataB[0] & 1) == 0)
                    if ((raw.DataB[0] & 2) == 0)
                        st = 0;
                    else
                        st = 1;
                else
                    st=2;

                sb.SetOpenCloseStatus(st);

            }
            // Forwarded only after the status update; when nothing is subscribed the
            // null-conditional call does nothing.
            DataReceived?.Invoke(raw);
        }

        public static void SendCmdToV3 (string cmd)
        {
            // When no registrator is connected, or it is not a VulcanRegistrator, the command is
            // dropped without any error.
            if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
            {
                VulcanRegistrator vreg = Registrator.Current as VulcanRegistrator;
                vreg.PerformComand(new RegCommand(cmd), null);
            }

        }

        public override void DeviceControlButton()
        {           
            DevControlForm.Text = "Управление прибором";
            DevControlForm.FormClosing += DevControlForm_FormClosing;
            // Clearing first keeps DevControl as the only child each time the form is reopened.
            DevControlForm.Controls.Clear();
            DevControlForm.Controls.Add(DevControl);
            DevControlForm.AutoSize = true;
            DevControlForm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            DevControlForm.Show();
        }

        /// <summary>
        /// Обработка закрытия формы управления прибором.
        /// Если пользователь закрывает форму, то она не закрывается, а только скрывается.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DevControlForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // если нажали крестик или Alt+F4, то форму только скрываем
            if (e.CloseReason == CloseReason.UserClosing)
            {
                DevControlForm.Hide();
                // Cancelling keeps the form and DevControl alive for the next Show; close reasons
                // other than UserClosing let the form close normally.
                e.Cancel = true;
                return;
            }
        }


    }
}
