/*
 * Reads a run of fixed-size blocks from a recorded file, either from disk or through the current
 * `HorizRegistrator`, starting at the point chosen on the track bar. Each block is decoded into a
 * `OneStepRecord`, and the last record is shown in the table. In file mode every record also goes
 * into `DataSession`, is plotted on `mainGraphicsControl`, and can be looked up again by clicking
 * the graph. Dragging the track bar only refreshes the percent and time labels. Data is reloaded
 * when the key or mouse is released. `FileMode` is set once in the constructor and decides which
 * reading path and which controls are used.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace Brideno.Registrators.Horiz
{
    public partial class HrzDataViewerDlg : Form
    {
        /// <summary>
        /// Source file description: header, settings, planshet, calibrations, size and timing.
        /// Every read and decode step uses it.
        /// </summary>
        HrzFileInfo HrzFileInfo;
        bool FileMode = true;
        /// <summary>
        /// Holds the decoded records in file mode, keyed by record index. The graph draws from it
        /// and cursor clicks read from it. It is cleared at the start of each reload.
        /// </summary>
        RecSession DataSession = new RecSession(10);
        /// <summary>
        /// Frame counter passed to `MakeRegData`. It keeps rising across reloads and wraps from 255
        /// back to 0.
        /// </summary>
        byte byteCounter = 0;
        private Brideno.Registration.AcousticViewForm AcousticViewForm;

        public HrzDataViewerDlg(HrzFileInfo info,bool fileMode)
        {
            InitializeComponent();
            this.Text += "  [" + info.Planshet.Name + "]   (" + info.FileName + ")";
            this.FileMode = fileMode;
            this.HrzFileInfo = info;

            // The table always uses the shared planshet, while the graph in file mode gets its own
            // clone.
            tablePaneControl.Planshet = info.Planshet;
            this.tablePaneControl.Render();
            if (fileMode)
            {
                mainGraphicsControl.UnitConvert = new UnitConvert();
                // The graph works on a clone whose curves have `RecordPoint` reset to 0. Redrawing
                // after each reload then does not depend on the caller's planshet state.
                mainGraphicsControl.Planshet = info.Planshet.GetClone();
                foreach (Curve c in mainGraphicsControl.Planshet.Curves)
                {
                    c.RecordPoint = 0;
                }
                mainGraphicsControl.Render(10);

                // The session is backed by a new temporary file, so records exist only for the
                // life of this dialog.
                DataSession.Start(Path.GetTempFileName(), false);
                mainGraphicsControl.RecSession = DataSession;
                mainGraphicsControl.CursorWasSet += new EventHandler<SetCursorEventArgs>(mainGraphicsControl_CursorWasSet);
            }
            else
            {
                // Outside file mode no records are kept, so only the table is shown.
                mainGraphicsControl.Visible = false;
            }
            // Calibrations must be loaded before the first `UpdateData`, because decoding and
            // channel calculation use them.
            HrzReaderUniversal.LoadCalibrations(info, info.Planshet);

            UpdateData();

        }

        /// <summary>
        /// Shows the record stored at the clicked depth in the table. Nothing happens if no record
        /// has that index.
        /// </summary>
        private void mainGraphicsControl_CursorWasSet(object sender, Registration.SetCursorEventArgs e)
        {
            OneStepRecord data = DataSession.GetData(e.Depth);
            if (data != null)
            {
                this.tablePaneControl.DrawDataToTable(data);
            }
        }

        /// <summary>
        /// Converts the track bar position to a percent and to a wall-clock time. With a 3600 s
        /// duration and 25 %, 3600 / 100 * 25 = 900 s is added to `Start`.
        /// </summary>
        private void UpdateLabels()
        {
            this.Percent_label.Text = this.Percent.ToString() + " %";
            double seconds = HrzFileInfo.Duration.TotalSeconds / 100 * (double)this.Percent;
            this.Time_label.Text = HrzFileInfo.Start.AddSeconds(seconds).ToString();
        }



        /// <summary>
        /// Only the labels change while dragging. The costly reload waits for `KeyUp` or `MouseUp`.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            UpdateLabels();
        }

        private void trackBar1_KeyUp(object sender, KeyEventArgs e)
        {
            UpdateData();
        }

        private void trackBar1_MouseUp(object sender, MouseEventArgs e)
        {
            UpdateData();
        }

        /// <summary>
        /// Track bar position as a percent of `Maximum`. For example, a value of 250 out of 1000
        /// gives 25.
        /// </summary>
        private decimal Percent { get { return new decimal(100) * this.trackBar1.Value / this.trackBar1.Maximum; } }

        /// <summary>
        /// Reloads blocks at the current position and decodes each into a record. It then updates
        /// the graph and the table. The track bar and cursor are restored in `finally` even if
        /// decoding throws.
        /// </summary>
        private void UpdateData()
        {
            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            this.trackBar1.Enabled = false;
            if (FileMode)
            {
                DataSession.Clear();
            }

            try
            {
                this.UpdateLabels();
                // Builds a device config from the file's settings and planshet channels. Only
                // `MacroFunctions` is taken from the saved `.pcfg` file, and only when that file
                // loads.
                PriborConfig config = new PriborConfig();
                config.Name = this.HrzFileInfo.Settings.Name;
                config.Chanels = this.HrzFileInfo.Planshet.Channels;

                var oldConfig = PriborConfig.FromFile(Path.Combine(RegPaths.CfgPath, this.HrzFileInfo.Planshet.PriborName + ".pcfg"));
                if (oldConfig != null)
                {
                    config.MacroFunctions = oldConfig.MacroFunctions;
                }
                var deltaT = this.HrzFileInfo.RealTimeStepS;
                // A time step under 1 ms is not used. `RegFreq / 1000` takes its place, so a
                // `RegFreq` of 500 gives 0.5.
                if (deltaT < 0.001)
                {
                    deltaT = this.HrzFileInfo.Header.RegFreq / 1000.0;
                }

                List<byte[]> blocks = this.GetData(Percent);


                OneStepRecord lastRecord = null;
                tablePaneControl.ResetData();
                int ind = 0;
                foreach (byte[] block in blocks)
                {

                    // Each block is copied into a buffer of the full `FileBlockSize`. Blocks read
                    // with a smaller header block size are zero-padded at the end.
                    byte[] data = new byte[this.HrzFileInfo.Settings.FileBlockSize];
                    block.CopyTo(data, 0);

                    var regData = new RegData(new ushort[0x40], new ushort[0x40]);
                    regData.HasNewData = true;

                    this.HrzFileInfo.Settings.MakeRegData(regData, data, (float)deltaT, this.HrzFileInfo.Header.RegFreq, byteCounter++);

                    var info = new HorizInfoFrame(regData);

                    info.Ai = this.HrzFileInfo.Header.AI;
                    info.Aubat = this.HrzFileInfo.Header.AUBat;
                    info.Ausurf = this.HrzFileInfo.Header.AUSurf;
                    info.NoClb = this.HrzFileInfo.Header.NoClb;



                    var rd = new RegistredData(regData, config, this.HrzFileInfo.Planshet);

                    HorizInfoFrame.SetRegChannels(rd, regData);

                    this.HrzFileInfo.Settings.CurrentProcessor?.SetSN(this.HrzFileInfo.Header.PribSN1, this.HrzFileInfo.Header.PribSN2);
                    this.HrzFileInfo.Settings.CurrentProcessor?.ChannelsCalculated(rd, regData);

                    OneStepRecord r = new OneStepRecord(ind * 10);
                    r.AddData(rd);
                    r.CalculateChanels(config, this.HrzFileInfo.Planshet);
                    r.CalculateCurves(this.HrzFileInfo.Planshet);

                    // With a processor attached, several frames can share one index until
                    // `FrameReady` returns true. Without one, each block gets its own index,
                    // spaced 10 apart.
                    bool newRecord = true;
                    if (this.HrzFileInfo.Settings.CurrentProcessor != null)
                    {
                        newRecord = this.HrzFileInfo.Settings.CurrentProcessor.FrameReady(regData);
                    }

                    if (FileMode)
                    {
                        DataSession.AddRecord(r);
                    }
                    if (newRecord)
                    {
                        ind++;
                    }

                    lastRecord = r;
                }
                if (FileMode)
                {
                    // The depth range covers exactly the indices stored in this reload. The graph
                    // is re-rendered from position 0 across its full width before the curves are
                    // drawn.
                    DepthDiapason dd = new DepthDiapason(DataSession.MinIndex, DataSession.MaxIndex);
                    this.mainGraphicsControl.DepthPosition = 0;
                    this.mainGraphicsControl.Render(this.mainGraphicsControl.UnitConvert.PointsToCM(this.mainGraphicsControl.Width));

                    PlanshetDraw.DrawCurves(this.mainGraphicsControl.Planshet, DataSession, this.mainGraphicsControl, dd);

                    this.mainGraphicsControl.InvalidateGrapthics();
                }

                this.Enabled = true;

                // With no blocks read, the table keeps the state left by `ResetData`.
                if (lastRecord != null)
                {
                    this.tablePaneControl.DrawDataToTable(lastRecord);
                    if (this.AcousticViewForm != null)
                    {
                        this.AcousticViewForm.DrawWaves(lastRecord);
                    }
                }
            }
            finally
            {
                this.Cursor = oldCursor;
                this.trackBar1.Enabled = true;
            }
        }

        /// <summary>
        /// Returns up to `count` raw blocks starting at `percent` of the file's block area. In file
        /// mode `count` is 1000. In device mode it is 30, or the largest `ZondCount` when acoustics
        /// are configured. Blocks that would run past the end of the data are skipped.
        /// </summary>
        private List<byte[]> GetData(decimal percent)
        {
            int count = 30;
            if (FileMode)
            {
                count = 1000;
            }
            else
            {
                if (this.HrzFileInfo.Settings.HasAcoustics && this.HrzFileInfo.Settings.ReceiveInfoCollection.Count > 0)
                {
                    count = this.HrzFileInfo.Settings.ReceiveInfoCollection.Max(c => c.ZondCount);
                }
            }

            List<byte[]> res = new List<byte[]>();
            var blockSize = this.HrzFileInfo.Settings.FileBlockSize;
            // A header block size of 128 or less takes precedence over the settings block size.
            if (this.HrzFileInfo.Header.BlockSize <= 128)
            {
                blockSize = this.HrzFileInfo.Header.BlockSize;
            }


            // The first 1024 bytes are left out of the block count and added back to the offset.
            // For example, a size of 103424 with 1024-byte blocks gives 100 blocks, and 25 % gives
            // pos = 25 * 1024 + 1024 = 26624.
            int blocks = (int)(this.HrzFileInfo.Size - 1 * 1024) / blockSize;
            int pos = (int)(percent * blocks / 100M) * blockSize + 1024;

            if (FileMode)
            {
                // `FileShare.ReadWrite` lets the file be opened while another writer still holds
                // it.
                using (FileStream fs = File.Open(this.HrzFileInfo.FullFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    fs.Position = pos;
                    for (int i = 0; i < count; i++)
                    {
                        if (fs.Length - fs.Position >= blockSize)
                        {
                            byte[] data = new byte[blockSize];
                            fs.Read(data, 0, blockSize);
                            res.Add(data);
                        }
                    }
                }
            }
            else
            {
                if (Registrator.Current is HorizRegistrator)
                {
                    var hreg = Registrator.Current as HorizRegistrator;

                    // The device is asked for whole 1024-byte units. The start is rounded down to
                    // a unit, and one extra unit is requested. With 30 blocks of 64 bytes that is
                    // 1920 / 1024 = 1, plus 1, giving 2 units.
                    int pos1k = pos / 1024;
                    int blocks1k = (int)(count * (decimal)blockSize / 1024M) + 1;

                    MemoryStream ms1 = new MemoryStream(hreg.ReadFilePart(pos1k, blocks1k, this.HrzFileInfo));
                    ms1.Position = 0;
                    BinaryReader br = new BinaryReader(ms1);

                    for (int i = 0; i < count; i++)
                    {
                        if (ms1.Length - ms1.Position >= blockSize)
                        {
                            res.Add(br.ReadBytes(blockSize));
                        }
                    }
                }
            }
            return res;
        }


        private void HrzDataViewerDlg_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// In device mode the form is kept disabled for two seconds after it first appears.
        /// </summary>
        private void HrzDataViewerDlg_Shown(object sender, EventArgs e)
        {
            if (!this.FileMode)
            {
                this.Enabled = false;
                Thread.Sleep(2000);
                this.Enabled = true;
            }
        }

        private void HrzDataViewerDlg_SizeChanged(object sender, EventArgs e)
        {
        }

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
