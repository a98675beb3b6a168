/*
 * Holds drilling data. DrilResult records one hole's depth, size and start and end times for text
 * display. ReportFrame is one timed sample of drilling state that turns itself into a row of
 * report cells in the same order as GetHeaders.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Brideno.Controls;

namespace Brideno.Plugins
{
    public class DrilResult
    {
        public decimal Depth { get; set; }
        public decimal DrilSize { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Both times start at construction time, so an unset EndTime equals StartTime.
        /// </summary>
        public DrilResult()
        {
            StartTime = DateTime.Now;
            EndTime = DateTime.Now;
        }

        public override string ToString()
        {
            // "0.###" keeps at most three decimals and drops trailing zeros, so 1.2500 shows as
            // "1.25".
            return string.Format("Depth: {0}, Drillsize: {1}, Start time: {2}, End time: {3}",Depth.ToString("0.###"),DrilSize.ToString("0.###"),StartTime.ToLongTimeString(), EndTime.ToLongTimeString());
        }
    }
    public class ReportFrame
    {
        public DateTime Time { get; set; }
        public decimal Depth { get; set; }
        public decimal DrilPos { get; set; }
        public decimal DrilSpeed { get; set; }

        public double SpinSpeed { get; set; }

        public double Temp { get; set; }

        public double Noise { get; set; }

        public bool Driling { get; set; }

        public ReportFrame() { }
        public ReportFrame(DateTime time)
        {
            Time = time;
        }


        /// <summary>
        /// This order must match GetValues cell for cell.
        /// </summary>
        public static string[] GetHeaders()
        {
            return (new List<string> { Resources.Status, Resources.DepthDrilled, "Date", Resources.Time, "Drilpos", Resources.DrillingRate, Resources.Rpm, Resources.SoundNoise }).ToArray();
        }

        public string[] GetValues()
        { 
            // Depth, position and rate are multiplied by 100 before formatting, so a Depth of
            // 0.0125 becomes "1.25".
            return (new List<string> { Driling ? Resources.On : Resources.Off, (Depth * 100).ToString("0.####"), Time.ToShortDateString(), Time.ToLongTimeString(), (DrilPos * 100).ToString("0.####"), (DrilSpeed * 100).ToString("0.####"), SpinSpeed.ToString("0.####"), Noise.ToString("0.####") }).ToArray();
        }
    }
}
