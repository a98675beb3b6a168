using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Live window of a step-by-step gamma run (BaseGKS): the frames of the current step are gathered
    /// (AddBuffer), each step ends in one measurement (GetData: the counts summed over the step), and
    /// the list of measurements is the run's answer text (GetANS).
    /// </summary>
    public class GammaFrm : Form
    {
        readonly ListBox measures = new ListBox { Dock = DockStyle.Fill };
        readonly List<byte[]> buffers = new List<byte[]>();
        readonly List<decimal> results = new List<decimal>();
        bool measuring;

        public GammaFrm(bool firstCal, bool secondCal, string name)
        {
            Text = name + (firstCal ? " 1" : "") + (secondCal ? " 2" : "");
            Width = 320;
            Height = 400;
            Controls.Add(measures);
        }

        public void start()
        {
            buffers.Clear();
            results.Clear();
            measures.Items.Clear();
            measuring = true;
        }

        public void AddBuffer(byte[] buffer)
        {
            if (measuring && buffer != null)
                buffers.Add(buffer);
        }

        /// <summary>
        /// Ends the step: the sum of the step's 16-bit counts is its measurement.
        /// </summary>
        public void GetData()
        {
            decimal sum = 0;
            foreach (var b in buffers)
                for (int i = 0; i + 1 < b.Length; i += 2)
                    sum += BitConverter.ToUInt16(b, i);
            buffers.Clear();
            results.Add(sum);
            measures.Items.Add(results.Count + ": " + sum);
        }

        public void StopMeasure()
        {
            measuring = false;
        }

        /// <summary>
        /// Number of the next measurement, the meaning of a stop marker.
        /// </summary>
        public string GetNext()
        {
            return (results.Count + 1).ToString();
        }

        public string GetANS()
        {
            return string.Join("\r\n", results.Select((r, i) => (i + 1) + ";" + r));
        }
    }
}
