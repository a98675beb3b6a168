/*
 * A WinForms control that shows device messages as a scrolling list of labels, shows or hides
 * chart curves, and switches its panels between registering and idle states. Starting registration
 * disables the graph panel, starts timer1, shows the address wrapper and clears the collected
 * frames. Stopping reverses these, except that the frames are kept. A disconnect closes the shared
 * device object, updates the panels and raises ConnectedChanged. AverageFrames reduces the
 * collected frames to one array of frameAverages values.
 */
namespace Brideno.Plugins
{
    using PrivaVio;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using ZedGraph;

    public partial class EnergyAutonom_GGKLP_PluginControl : UserControl, IEnergyAutonom_GGKLP_PluginControl
    {
        public event EventHandler<EventArgs> ConnectedChanged;
        /// <summary>
        /// Static, so every instance of this control shares one device object, and closing it from
        /// one instance affects all of them.
        /// </summary>
        private static EnergyAutonom_GGKLP energKLP;

        private string currentTime;
        private LineItem energyCurve;
        private LineItem heartRateCurve;

        public bool Connected;

        private bool registering;

        /// <summary>
        /// Each array must hold at least frameAverages elements, or AverageFrames throws when it
        /// indexes past the end.
        /// </summary>
        private List<float[]> frames;

        /// <summary>
        /// Length of the array AverageFrames returns, including the all-zero array it returns when
        /// no frames exist.
        /// </summary>
        private int frameAverages;

        private bool update;

        private IContainer components = null;

        private System.Windows.Forms.Label TxtWorkingMode;

        private System.Windows.Forms.ComboBox CmbAddress;

        private System.Windows.Forms.Button BtnClearOutput;

        private System.Windows.Forms.FlowLayoutPanel OutPanel;

        private System.Windows.Forms.Button BtnGraphAdd;

        private System.Windows.Forms.Panel GraphPanel;

        private System.Windows.Forms.Button BtnGraphCancel;

        private System.Windows.Forms.Button BtnGraphOk;

        private System.Windows.Forms.NumericUpDown NudGraphLength;

        private System.Windows.Forms.Label Label7;

        private System.Windows.Forms.GroupBox GrBx_Report;

        private System.Windows.Forms.DateTimePicker DtP_ReportDT;

        private System.Windows.Forms.Label Lbl_Report_DT;

        private System.Windows.Forms.Timer timer1;

        private ZedGraphCursorControl ZedGraphKLP;

        private System.Windows.Forms.CheckBox Chx_EnableFilter;

        private System.Windows.Forms.GroupBox GrBx_ChartSettings;

        private System.Windows.Forms.Button btnClearChart;

        private System.Windows.Forms.Button btnUpdateChart;

        private System.Windows.Forms.NumericUpDown NmrUD_Amount_ChartPoints;

        private System.Windows.Forms.Label Lbl_Amount_ChartPoints;

        private System.Windows.Forms.Panel OutPanelAddressWrapper;

        private System.Windows.Forms.CheckBox Chx_EnergyCurve;

        private System.Windows.Forms.CheckBox Chx_HeartRateCurve;

        private System.Windows.Forms.Panel OutputWrapper;

        private void Device_Disconnected(object sender, EventArgs e)
        {
            if (energKLP != null)
            {
                Close_EnergyAutonom_GGKLP(energKLP);
            }
            GraphPanel.Enabled = false;
            Connected = false;
            OutputWrapper.Enabled = true;
            // Raised last, so subscribers already see Connected as false and the panels in their
            // disconnected state.
            ConnectedChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Unlike Device_Disconnected, this only closes the device. It leaves Connected and the
        /// panels unchanged and raises no event.
        /// </summary>
        public void OnDisconnected()
        {
            if (energKLP != null)
            {
                Close_EnergyAutonom_GGKLP(energKLP);
            }
        }

        public void AddOutputSeparator()
        {
            AddOutput("{0}", false);
        }

        public void AddOutput(string str, bool error = false)
        {
            System.Windows.Forms.Label label;

            // Suspending layout makes trimming and adding the label cost one layout pass, and the
            // finally block resumes layout even if a step throws.
            this.OutPanel.SuspendLayout();
            try
            {
                System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();

                label4.Text = str;

                label4.AutoSize = true;
                label = label4;

                if (error)
                {
                    label.ForeColor = Color.Red;
                }
                // When more than 512 labels exist, the 100 oldest are removed before the new one
                // is added. For example, 513 labels drop to 413, and then one is added, giving
                // 414.
                if (this.OutPanel.Controls.Count > 512)
                {
                    for (int i = 0; i < 100; i++)
                    {
                        var removed = this.OutPanel.Controls[0];
                        this.OutPanel.Controls.RemoveAt(0);
                        // Removing a control from the collection does not dispose it, so the label
                        // is disposed here to free its resources.
                        removed.Dispose();
                    }
                }
                this.OutPanel.Controls.Add(label);
            }
            finally
            {
                this.OutPanel.ResumeLayout();
            }
            // Runs after ResumeLayout so that Maximum includes the new label, which scrolls the
            // newest line into view.
            this.OutPanel.VerticalScroll.Value = this.OutPanel.VerticalScroll.Maximum;
        }

        public Brideno.RegData CurrentRegData { get; set; }

        public PrivaVio.TechDataFrame CurrentTechDataFrame { get; set; }

        public AccelData CurrentAccelData { get; set; }

        public void OnStartRegistring()
        {
            GraphPanel.Enabled = false;
            timer1.Start();
            registering = true;
            OutPanelAddressWrapper.Visible = true;
            update = true;
            frames.Clear();
        }

        public void OnStopRegistring()
        {
            timer1.Stop();
            GraphPanel.Enabled = true;
            registering = false;
            OutPanelAddressWrapper.Visible = false;
            update = true;
        }

        private float[] FilterNeighbors(float[] arr, float freq)
        {
            // The frequency becomes a period. For example, freq 75 gives 800, so values within 300
            // of 800 are kept and every other value becomes 800. A freq of zero gives an infinite
            // period, which turns every value into infinity.
            var per = 60000f / freq;
            return arr.Select(v => Math.Abs(v - per) < 300f ? v : per).ToArray();
        }

        /// <summary>
        /// Уравновешивает данные из <see cref="frames"/>.
        /// </summary>
        private float[] AverageFrames()
        {
            // Averages each index across all frames. For example, frames {1,2} and {3,6} with
            // frameAverages 2 give {2,4}.
            if (this.frames.Count > 0)
            {
                var valArr = new List<float>();

                for (var i = 0; i < this.frameAverages; i++)
                {
                    valArr.Add(this.frames.Average(a => a[i]));
                }

                return valArr.ToArray();
            }
            return new float[this.frameAverages];
        }

        private void Chx_EnableFilter_CheckedChanged(object sender, EventArgs e)
        {
            // The filter checkbox toggles the heart-rate curve. The null check covers the case
            // where the curve is not yet created, and the chart is refreshed in either case.
            if (this.heartRateCurve != null)
            {
                this.heartRateCurve.IsVisible = this.Chx_EnableFilter.Checked;
            }
            this.ZedGraphKLP.UpdateCurves();
        }

        private void Chx_EnergyCurve_CheckedChanged(object sender, EventArgs e)
        {
            if (this.energyCurve != null)
            {
                this.energyCurve.IsVisible = this.Chx_EnergyCurve.Checked;
            }
            this.ZedGraphKLP.UpdateCurves();
        }
    }
}
