using System;
using System.Collections.Generic;
using System.IO;

namespace Brideno.Plugins
{
    /// <summary>
    /// The members of the older plug-in base that BaseGKS uses and no file holds, written from their uses.
    /// </summary>
    public abstract partial class BaseGKS
    {
        /// <summary>
        /// The frames of the run (one GetFrame per depth step), written into the .dat file by StopRecord.
        /// </summary>
        protected MemoryStream Rec = new MemoryStream();

        /// <summary>
        /// The live gamma window of the run.
        /// </summary>
        protected GammaFrm frm;

        /// <summary>
        /// Whether the window shows the first and second calibration passes.
        /// </summary>
        protected bool firstCal;
        protected bool secondCal;

        /// <summary>
        /// The run's files without extension (.ans, .inf, .dat); by default the recorded-data folder,
        /// the planshet's tool name and the start time.
        /// </summary>
        protected string CurrentFile;

        /// <summary>
        /// Calibration buffers of the passes (first in, second in, first out, second out).
        /// </summary>
        protected List<byte[]> CalibrationData = new List<byte[]>();

        /// <summary>
        /// Per-channel values of the run, cleared after each calibration pass.
        /// </summary>
        protected ChannelData[] Struct = new ChannelData[0];

        protected class ChannelData
        {
            public List<decimal> Data = new List<decimal>();
        }

        protected int RegChNum => Struct.Length;

        /// <summary>
        /// Depth step of a measurement, in the units of RegData.DepthCM (the registration's depth step).
        /// </summary>
        protected long StepCount => Reg3Config.Instance.Step;

        protected bool IsCalibrationMode => FirstCalibration || SecondCalibration;

        /// <summary>
        /// Texts of the tool's header: the schedule text and the subject of the run.
        /// </summary>
        protected string SText;
        protected string SSubject;

        RegData lastFrame;

        /// <summary>
        /// The last frame received (kept for WriteWPFile).
        /// </summary>
        public override void JustReceived(RegData rd)
        {
            lastFrame = rd;
        }

        /// <summary>
        /// Writes the frame of the step just measured into the run's record.
        /// </summary>
        protected void WriteWPFile()
        {
            if (CurrentFile == null)
                CurrentFile = RegPaths.RecordedDataPath + (Planshet != null ? Planshet.PriborName : GetType().Name) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
            byte[] frame = lastFrame == null ? null : GetFrame(lastFrame);
            if (frame != null)
                Rec.Write(frame, 0, frame.Length);
        }

        /// <summary>
        /// A 24-bit count from three bytes, low byte first.
        /// </summary>
        protected static decimal ops(byte b0, byte b1, byte b2)
        {
            return b0 + (b1 << 8) + (b2 << 16);
        }

        protected static double log(double value, double logBase)
        {
            return Math.Log(value, logBase);
        }
    }
}
