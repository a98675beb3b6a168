using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// The declarations the other pieces of the panel use and none of them holds, written from their
    /// uses: the panel's constructor, the connected tool, the controls of the designer piece that the
    /// code names and the handlers it wires.
    /// </summary>
    public partial class EnergyAutonom_GGKLP_PluginControl
    {
        /// <summary>
        /// The panel last made (IsInstanceNull/GetInstance).
        /// </summary>
        private static EnergyAutonom_GGKLP_PluginControl instance;

        private System.Windows.Forms.ComboBox cmbComPort;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnRefreshPorts;
        private System.Windows.Forms.GroupBox parametersGroupBox;
        private System.Windows.Forms.Label timeLabel;
        private System.Windows.Forms.DateTimePicker Time;
        private System.Windows.Forms.Button setButton;
        private System.Windows.Forms.Label valueLabel;
        private System.Windows.Forms.NumericUpDown RegParameter;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.GroupBox controlGroupBox;
        private System.Windows.Forms.CheckBox chkAutoGain;
        private System.Windows.Forms.Button firstControlButton;
        private System.Windows.Forms.Button secondControlButton;
        private System.Windows.Forms.NumericUpDown NumberUpDown_CurrLampLevel;
        private System.Windows.Forms.Label controlLabel;

        /// <summary>
        /// Whether the tool answered the last connect; DeviceConnected tells of it.
        /// </summary>
        private bool deviceConnected;
        public event EventHandler DeviceConnected;

        public EnergyAutonom_GGKLP_PluginControl()
        {
            frames = new List<float[]>();
            InitializeComponent();
            instance = this;
            VisibleChanged += EnergyAutonom_GGKLP_PluginControl_VisibleChanged;
            RefreshPorts();
        }

        /// <summary>
        /// The tool the panel is connected to (one for all panels).
        /// </summary>
        public static PrivaVio.EnergyAutonom_GGKLP Energy
        {
            get { return energKLP; }
            set { energKLP = value; }
        }

        /// <summary>
        /// The serial ports of this machine and the tool's TCP link.
        /// </summary>
        private void RefreshPorts()
        {
            cmbComPort.Items.Clear();
            cmbComPort.Items.AddRange(SerialPort.GetPortNames());
            cmbComPort.Items.Add(PrivaVio.EnergyAutonom.TcpPortName);
            cmbComPort.SelectedIndex = 0;
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            RefreshPorts();
        }

        private void selectButton_Click(object sender, EventArgs e)
        {
            btnConnect_Click();
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            btnStart_Click();
        }

        private void controlCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            btnStart_Click();
        }

        /// <summary>
        /// On showing with a tool connected, the panel's settings take the tool's state.
        /// </summary>
        private async Task InitializeUiAfterVisibleAsync()
        {
            OutputWrapper.Enabled = Connected;
            GraphPanel.Enabled = Connected && !registering;
            await Task.Yield();
        }

        /// <summary>
        /// Closes the tool's link; the panel is no longer connected.
        /// </summary>
        private void Close_EnergyAutonom_GGKLP(PrivaVio.EnergyAutonom_GGKLP tool)
        {
            timer1.Stop();
            tool.DisConnect();
            Connected = false;
            deviceConnected = false;
        }

        /// <summary>
        /// The curve's values in the record's scale; the history is averaged over as many points.
        /// </summary>
        private float[] DmIFMA36KU(float[] values, float scale)
        {
            frameAverages = values.Length;
            return values.Select(v => v / scale).ToArray();
        }
    }
}
