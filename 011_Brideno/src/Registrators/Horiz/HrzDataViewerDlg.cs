/*
 * Displays recorded horizontal-pipe data from a file by embedding an AcousticViewForm inside
 * pipeViewPanel and keeping it in step with the gCode control. Cursor moves in the child form set
 * gCode's value, and user changes to gCode ask the child form to redraw. loadFileSource fills the
 * frame source's two pipe lists and parameters from fileInfo, and startFileReading puts the source
 * into viewer mode with its scale and buffer settings. viewerFramePixels rebuilds the sector lists
 * whenever the requested time falls outside the range currently buffered.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Drawing.Imaging;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Messaging;
using System.Runtime.CompilerServices;

using Brideno.Registration;
using System.IO;
using Brideno.BasicDefinitions;
using Brideno.Controls;

namespace Brideno.Registrators.Horiz
{
	public partial class HrzDataViewerDlg : Form
	{
		/// <summary>
		/// Supplies the status, data blocks, duration and path that loadFileSource and
		/// FileDurationS read.
		/// </summary>
		private HrzFileInfo		fileInfo;
		bool					fileMode;

		Registration.RecSession    frameSource;	// Источник кадров.
		byte						pixelBytes;		// Количество байт на пиксель.

		/// <summary>
		/// Child form shown inside pipeViewPanel; its CursorChanged event drives gCode.
		/// </summary>
		private AcousticViewForm    avf;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TrackBar trackBarPlaySpeed;
		private Brideno.Controls.Registration.TablePaneControl2 pipeViewPanel;
		private System.Windows.Forms.Label labelNoConnection;
		private System.Windows.Forms.Panel panelLabelsAndPipes;
		private System.Windows.Forms.Label labelTime;
		private System.Windows.Forms.Label labelSpeed;
		private System.Windows.Forms.TableLayoutPanel tableLayout;
		private Brideno.Registration.MainGraphicsControl gCode;
		private System.Windows.Forms.Panel panelViewerTable;

        [MethodImpl(MethodImplOptions.NoInlining)]         
		public HrzDataViewerDlg(HrzFileInfo info, bool fileMode)
		{
			this.fileInfo = info;
			this.fileMode = fileMode;

            // The embedded form is sized from pipeViewPanel and added to it, so the designer
            // controls must exist before the next steps.
            InitializeComponent();

            avf = new Brideno.Registration.AcousticViewForm();
            avf.Anchor = AnchorStyles.None;

            // WinForms rejects adding a top-level Form to another control's Controls collection,
            // so TopLevel must be false before the Add below.
            avf.TopLevel = false;
            
            avf.Location = new Point(0,0);
            // The size is taken once from the panel's client area at construction.
            avf.Size = pipeViewPanel.ClientSize;
            pipeViewPanel.Controls.Add(avf);
            avf.Show();
		    avf.CursorChanged += this.avf_CursorChanged;

            Dock = DockStyle.Fill;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void avf_CursorChanged(object a, Registration.SetCursorEventArgs b)
        {
            // valueChanged is detached while Value is set programmatically, so any ValueChanged
            // raised by this assignment does not trigger a redraw back into avf. Re-attaching
            // afterwards restores redraws for user changes.
            gCode.ValueChanged -= this.valueChanged;
            gCode.Value = b.sn;
            gCode.ValueChanged += this.valueChanged;
        }
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        void loadFileSource()
		{
            List<BridenoViewCommonFrameSource.ReceiveInfo> fst;
            List<BridenoViewCommonFrameSource.ReceiveInfo> snd;
            List<BridenoViewCommonFrameSource.ReceiveInfo> pipe;

            HorizPipeStatus h;

            // The status and the block list are read before the hs_count check, so pipe[0] is
            // indexed even when the status reports no data.
            h = fileInfo.GetStatusLight();
            pipe = fileInfo.LoadDataBlockHoriz(1, 1);
            // Formats the id as uppercase hex with at least two digits, e.g. id 10 becomes "0A".
            frameSource.vPipe.IP = pipe[0].id.ToString("X2");
            frameSource.fileDestination = 0;

            // When the count is zero or negative, the method stops after the message box, so the
            // pipe lists are not refilled and FileName is not set.
            if (h.hs_count <= 0) { MessageBox.Show("Ошибка чтения файла данных."); return; }

                        fst = fileInfo.LoadDataBlockHoriz(1, 0);
                        snd = fileInfo.LoadDataBlockHoriz(1, 1);

                        frameSource.FirstPipe.Clear();
                        frameSource.SecondPipe.Clear();

                        // A missing or short list (fewer than five entries) is replaced by ten
                        // synthetic, finished entries: five on channel 1, then five on channel 2.
                        // Each has sn1 = sn2 = hs_sn_min + 1024*i, so with hs_sn_min 5000 the
                        // values are 5000, 6024, 7048, 8072 and 9096. The size is 128*4*250*2 =
                        // 256000.
                        if (fst == null || fst.Count < 5)
                        {
                            fst = new List<BridenoViewCommonFrameSource.ReceiveInfo>();
                            for (int i = 0; i < 5; i++)
                            {
                                BridenoViewCommonFrameSource.ReceiveInfo ri = new BridenoViewCommonFrameSource.ReceiveInfo();
                                ri.channel = 1; ri.finished = true; ri.size = 128*4*250*2;
                                ri.sn1 = h.hs_sn_min + 1024 * i;
                                ri.sn2 = ri.sn1;
                                fst.Add(ri);
                            }
                            for (int i = 0; i < 5; i++)
                            {
                                BridenoViewCommonFrameSource.ReceiveInfo ri = new BridenoViewCommonFrameSource.ReceiveInfo();
                                ri.channel = 2; ri.finished = true; ri.size = 128 * 4 * 250 * 2;
                                ri.sn1 = h.hs_sn_min + 1024 * i;
                                ri.sn2 = ri.sn1;
                                fst.Add(ri);
                            }
                        }

                        // Same placeholder construction for the second list.
                        if (snd == null || snd.Count < 5)
                        {
                            snd = new List<BridenoViewCommonFrameSource.ReceiveInfo>();
                            for (int i = 0; i < 5; i++)
                            {
                                BridenoViewCommonFrameSource.ReceiveInfo ri = new BridenoViewCommonFrameSource.ReceiveInfo();
                                ri.channel = 1; ri.finished = true; ri.size = 128 * 4 * 250 * 2;
                                ri.sn1 = h.hs_sn_min + 1024 * i;
                                ri.sn2 = ri.sn1;
                                snd.Add(ri);
                            }
                            for (int i = 0; i < 5; i++)
                            {
                                BridenoViewCommonFrameSource.ReceiveInfo ri = new BridenoViewCommonFrameSource.ReceiveInfo();
                                ri.channel = 2; ri.finished = true; ri.size = 128 * 4 * 250 * 2;
                                ri.sn1 = h.hs_sn_min + 1024 * i;
                                ri.sn2 = ri.sn1;
                                snd.Add(ri);
                            }
                        }

                        // Entries are split by channel: channel 1 goes to FirstPipe, channel 2 to
                        // SecondPipe, and any other channel is dropped.
                        frameSource.FirstPipe.AddRange(fst.Where(c => c.channel == 1));
                        frameSource.SecondPipe.AddRange(fst.Where(c => c.channel == 2));

            pipeViewPanel.Controls.Add(new Label { Size = new System.Drawing.Size(1000, 1000) });


            // Places -228 in the upper 32 bits with the lower 32 bits zero, and then hides the
            // embedded form.
            this.avf.genCode = (-228L) << 32;
            this.avf.Visible = false;

            // The parameter changes are applied to the status object h, with the pipe id taken
            // from the first block entry.
            h.hModify(MODIFY_PARAMETERS_COMMAND.HORIZ_TIME_SCALE_MODE_ID, 0);
            h.hModify(MODIFY_PARAMETERS_COMMAND.HORIZ_PIPE_IP_LIST, pipe[0].id);
            h.hModify(MODIFY_PARAMETERS_COMMAND.HORIZ_SENSE, 20);

            h.hModify(MODIFY_PARAMETERS_COMMAND.REGMANAGER_BATH_DEPTH, 12000000);

			// Reached only when hs_count is positive.
			frameSource.FileName = fileInfo.Path;
		}


        [MethodImpl(MethodImplOptions.NoInlining)]         
        void startFileReading()
		{
			// Viewer mode is set before NotifyMass and the scale settings below.
			frameSource.setModeAsViewer();	// Устанавливаем режим - просмотр.
            frameSource.NotifyMass = true; // Асинхронная сборка пачки


            if (frameSource != null)
            {
                frameSource.timeScaleMode = EHorizPipeStatuses.PipeStatuses.TimeScaleMode.dynamicScaleS;

                // Each call allocates a fresh buffer of 100*1024 = 102400 bytes, which replaces
                // any previous one.
                frameSource.distsPerPixel = 80;
                frameSource.buffer = new byte[100 * 1024];
            }
		}

		/// <summary>
		/// Computes the duration in seconds as one eighth of the file's duration, multiplied by
		/// (Fixes.Count - 1). For an 80 s file with 11 fixes this gives 10 * 10 = 100. With exactly
		/// one fix it gives 0.
		/// </summary>
		decimal FileDurationS
		{
            [MethodImpl(MethodImplOptions.NoInlining)]         
			get
			{
                TimeSpan speedDuration = TimeSpan.FromSeconds( fileInfo.Duration.TotalSeconds / 8 );
                double speedDurationS = speedDuration.TotalSeconds;
				decimal fileDurationS = (decimal) speedDurationS * (frameSource.Fixes.Count - 1);

				return fileDurationS;
			}
		}

        /// <summary>
        /// Compares baseS with the buffered range hs_sn_min/KurvSec to hs_sn_max/KurvSec. When
        /// baseS lies outside it, refragments at baseS and rebuilds the first and second sector
        /// lists stored in Lpipevl and Rpipevl.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]         
        List<byte[]> viewerFramePixels( decimal baseS )
		{
			decimal		sPos;
			List<byte[]> result = new List<byte[]>();

			List<HorizPipeStatus.SectorEx>		firstSectors, secondSectors;

			// Проверяем нахождение нужного сектора в буфере просмотра.
            HorizPipeStatus hp = frameSource as HorizPipeStatus;
            decimal acStartS = 0;

            // Example: with hs_sn_min 1000, hs_sn_max 5000 and KurvSec 100, the buffered range is
            // 10 to 50, so baseS 60 forces a reload and baseS 30 does not.
            if ( (hp.hs_sn_min / hp.KurvSec) > baseS || 
                 (hp.hs_sn_max / hp.KurvSec) < baseS)
			{ // Читаем наборы данных.
			    hp.refragment(baseS);
				sPos = baseS;

				List<SectorExtendedWork.SamplesInfo> sl
					                                = hp.FirstPipe;
				List<SectorExtendedWork.SamplesInfo> slSR
					                                = hp.SecondPipe;

				firstSectors							= new List<HorizPipeStatus.SectorEx>();
				HorizPipeStatus.SectorEx tsx			= new HorizPipeStatus.SectorEx();
				// The condition also computes the next start, sPos + AcStartS. Each pass reads a
				// sector, adds it, and advances sPos to that start, until the sector's STime
				// reaches it.
				while (tsx.STime                    < (acStartS = sPos + hp.AcStartS))
				{
					tsx.readDataAtTnew();
                    firstSectors.Add(tsx);
                    sPos = acStartS;
				}


				secondSectors							= new List<HorizPipeStatus.SectorEx>();
				tsx                                     = new HorizPipeStatus.SectorEx();
				// sPos is not reset, so the second list continues from where the first loop
				// stopped.
				while (tsx.STime                    < (acStartS= sPos + hp.AcStartS))
				{
					tsx.readDataAtTnew();
                    secondSectors.Add(tsx);
                    sPos = acStartS;
				}
				hp.Lpipevl = firstSectors;
				hp.Rpipevl = secondSectors;
            }

            return result;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]         
        private void valueChanged(object a, EventArgs b)
		{
            // Called on gCode changes that do not come from avf's cursor.
            avf.needRedraw(false, true);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]         
        protected override void Dispose(bool disposing)
		{
			// Components are released only on explicit disposal; base.Dispose runs in both cases.
			if( disposing && (components != null) ) components.Dispose();
			base.Dispose(disposing);
        }
	}
}
