/*
 * Dialog that lets the user pick a dump file and then reads it through a Lannolix2FlashReader on a
 * BackgroundWorker. The select and OK buttons both run btSelectDump_Click, which waits out any
 * earlier run, stores the chosen path, remembers its location in Options and starts the worker.
 * DoWork opens the first adapter that accepts OpenDevice and then calls ReadDeviceDumpEx, whose
 * step callback drives progressBar through ReportProgress. The flags m_bComplete and m_bCancel
 * gate new runs, and the reader gets a delegate that returns m_bCancel. Cancelling or closing the
 * form calls FinishOperation, which raises the cancel flag and pumps messages until the worker
 * stops.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using GarteDex;
using TopasmProdControl;

namespace Brideno.Registration
{
    public class LannolixFlashRestoreForm : Form
    {
        private BackgroundWorker backgroundWorker1;
        /// <summary>
        /// Cancel request seen by the reader through the delegate built in DoWork; FinishOperation
        /// sets it only while a run is active, and it is cleared before each new run.
        /// </summary>
        private bool m_bCancel = false;
        /// <summary>
        /// True while no read is running; it starts true so the first click is accepted, is cleared
        /// when a run starts and is set again in RunWorkerCompleted.
        /// </summary>
        private bool m_bComplete = true;
        private Lannolix2FlashReader m_oReader;
        private System.Threading.Thread m_thread;
        /// <summary>
        /// Holds the selected dump path as its only element; DoWork uses element 0 as the file and
        /// also passes the whole array to ReadDeviceDumpEx.
        /// </summary>
        private string[] m_ElectronicMeterIntervals;
        
        private System.ComponentModel.IContainer components;
        private Button btCancel;
        private Button btOk;
        private Label label2;
        private ProgressBar progressBar;
        private Label lbResult;
        private Label label9;
        private GroupBox groupBox1;
        private Button btSelectDump;
        private CheckBox chcBypassCrcCheck;
        private Label lbFileName;
        private ProgressBar pgbProgress;
        private Label lbProgress;
        
        public LannolixFlashRestoreForm()
        {
            InitializeComponent();
        

            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);

          
        }
        /// <summary>
        /// Exposes the same array DoWork reads; btSelectDump_Click replaces it with a one-element
        /// array before each run, so a value set here is overwritten when a run starts.
        /// </summary>
        public string[] SelectedIntervals
        {
            get { return m_ElectronicMeterIntervals; }
            set { m_ElectronicMeterIntervals = value; }
        }

        private void btSelectDump_Click(object sender, EventArgs e)
        {
            // Clicks are ignored while a run is in progress or a cancel is pending.
            if (m_bComplete && !m_bCancel)
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                if (Options.PersonsDevDescriptionPath == "")
                {
                    openFileDialog.InitialDirectory = Options.DevDescriptionsPath;
                }
                else
                {
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(Options.PersonsDevDescriptionPath);
                }
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Waits for any earlier worker to stop before the shared fields are reset;
                    // RunWorkerAsync throws if the worker is still busy.
                    FinishOperation();

                    GC.Collect();
                    progressBar.Value = 0;
                    this.Refresh();
                    m_ElectronicMeterIntervals = new string[] { openFileDialog.FileName };
                    m_bCancel = false;
                    m_bComplete = false;
                    // The chosen location is written back to whichever option supplied the start
                    // directory: a folder for DevDescriptionsPath, the full file path for
                    // PersonsDevDescriptionPath.
                    if (Options.PersonsDevDescriptionPath == "")
                    {
                        Options.DevDescriptionsPath = Path.GetDirectoryName(openFileDialog.FileName);
                    }
                    else
                    {
                        Options.PersonsDevDescriptionPath = openFileDialog.FileName;
                    }
                    backgroundWorker1.RunWorkerAsync();
                }
            }

        }

        

      
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
          
                string[] l_sAdapters;
                        
                int i = 0;
                // Tries each adapter name in order and keeps the first one OpenDevice accepts; i
                // ends equal to the array length when every attempt threw.
                l_sAdapters = Lannolix2FlashReader.GetAdapters();
                if (l_sAdapters != null) {
                        m_oReader = new Lannolix2FlashReader(Lannolix2FlashReader.RichDataFlag.DestructiveCrcCheck, () => m_bCancel);

                i = 0;
                while (i < l_sAdapters.Length)
                {
                    try {
                        m_oReader.OpenDevice(l_sAdapters[i]);
                        break;
                    }
                    catch (Exception)
                    {
                        i++;
                        
                    }
                }
                // The method returns here only when no adapter opened and Err holds text; if Err
                // is empty, the read still goes ahead.
                if (i == l_sAdapters.Length && m_oReader.Err != "") {
                    MessageBox.Show("Не удаётся подключиться к адаптеру.\r\n" + m_oReader.Err, "Открытие файла", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
                // Подключение к прибору завершено, выждем некоторое время, чтобы прибор вывел все сообщения на экран.
                System.Threading.Thread.Sleep(2000);
             
                string l_oDefaultRestorePath = "f:\\ELSTER\\RECOVERY";
                try {
                    string l_oTmp = Options.DevDescriptionsPath;
                    // Joins the options folder and the dump name without extension, e.g. folder
                    // C:\Data and file meter.bin give C:\Data\meter; on failure a warning is shown
                    // and the default is kept.
                    l_oDefaultRestorePath = l_oTmp + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(m_ElectronicMeterIntervals[0]);
                } catch {
                    MessageBox.Show("Базовый путь не задан", "Открытие файла", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                try {
                    // The step callback turns steps into a percentage, e.g. step 3 of 12 gives
                    // 3*100/12 = 25, with integer division rounding down. The total-progress
                    // callback does nothing, and the checkbox state is passed as the fifth
                    // argument.
                    m_oReader.ReadDeviceDumpEx(m_ElectronicMeterIntervals[0], 
                    new Lannolix2FlashReader.Lannolix2FlashReaderProgressReporter((Int32 dwCurrStep,  Int32 dwAllSteps,  string snCurStep) => backgroundWorker1.ReportProgress(dwCurrStep * 100 / dwAllSteps)),
                         m_ElectronicMeterIntervals,
                        (Lannolix2FlashReader.ReportTotalDeviceDumpProgress)((Int32 dwCurrStep, Int32 dwAllSteps, string snCurStep) => {
                        }), chcBypassCrcCheck.Checked, false);
                    
                } catch (Exception ex) 
                {
                    // After the message DoWork returns normally, so RunWorkerCompleted still shows
                    // the restore as finished.
                    string l_oMsg = "Произошла ошибка при чтении дампа памяти прибора. " + ex.Message;
                    MessageBox.Show(  l_oMsg, "Восстановление памяти ИСПК",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

        }
       
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Values above 100 are held at 100; lower values are passed through unchanged.
            if (e.ProgressPercentage > 100)
                progressBar.Value = 100;
            else
                progressBar.Value = e.ProgressPercentage;
        }

       
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread once DoWork returns, whether it succeeded, failed or was
            // cancelled, and clears the second progress display.
            lbFileName.Text = "";
            pgbProgress.Value = 0;
            lbProgress.Text = "";
            this.Refresh();
            
                lbResult.Text = " Восстановление окончено";
                // Setting m_bComplete lets btSelectDump_Click accept the next run.
                m_bComplete = true;
                btSelectDump.Enabled = true;
                btSelectDump.Text = "Выбрать и обработать";

            this.Refresh();

         
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            FinishOperation();
            this.Close();
        }

     
        /// <summary>
        /// Raises the cancel flag only if a run is active, then pumps window messages until the
        /// worker stops. Pumping lets the ProgressChanged and RunWorkerCompleted handlers, which
        /// run on this UI thread, still execute while it waits.
        /// </summary>
        private void FinishOperation()
        {
            if (!m_bComplete)
            {
                m_bCancel = true;
            }
            while (backgroundWorker1.IsBusy)
            {
                Application.DoEvents();
            }
            // Then blocks until the finalizer queue has drained.
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Also reached after btCancel_Click closes the form; that second call finds the worker no
        /// longer busy and does not wait in the loop.
        /// </summary>
        private void LannolixFlashRestoreForm_FormClosing(object sender, EventArgs e)
        {
            FinishOperation();
        }

        

        /// <summary>
        /// Disposes only the designer container; backgroundWorker1 is created in the constructor
        /// and is not added to components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LannolixFlashRestoreForm));
            components = new System.ComponentModel.Container();
            btCancel = new Button();
            btOk = new Button();
            progressBar = new ProgressBar();
            lbResult = new Label();
            label2 = new Label();
            label9 = new Label();
            groupBox1 = new GroupBox();
            btSelectDump = new Button();
            chcBypassCrcCheck = new CheckBox();
            pgbProgress = new ProgressBar();
            lbProgress = new Label();
            lbFileName = new Label();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // btCancel
            // 
            resources.ApplyResources(btCancel, "btCancel");
            btCancel.Name = "btCancel";
            btCancel.Click += new EventHandler(btCancel_Click);
            // 
            // btOk
            // 
            resources.ApplyResources(btOk, "btOk");
            btOk.Name = "btOk";
            btOk.Click += new EventHandler(btSelectDump_Click);
            // 
            // progressBar
            // 
            resources.ApplyResources(progressBar, "progressBar");
            progressBar.Name = "progressBar";
            // 
            // lbResult
            // 
            resources.ApplyResources(lbResult, "lbResult");
            lbResult.ForeColor = Color.FromArgb(128, 128, 255);
            lbResult.Name = "lbResult";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.ForeColor = Color.FromArgb(128, 128, 255);
            label2.Name = "label2";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.ForeColor = Color.FromArgb(128, 128, 255);
            label9.Name = "label9";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btSelectDump);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.ForeColor = Color.FromArgb(128, 128, 255);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // btSelectDump
            // 
            resources.ApplyResources(btSelectDump, "btSelectDump");
            btSelectDump.Name = "btSelectDump";
            btSelectDump.Click += new EventHandler(btSelectDump_Click);
            // 
            // chcBypassCrcCheck
            // 
            resources.ApplyResources(chcBypassCrcCheck, "chcBypassCrcCheck");
            chcBypassCrcCheck.ForeColor = Color.FromArgb(128, 128, 255);
            chcBypassCrcCheck.Name = "chcBypassCrcCheck";
            chcBypassCrcCheck.UseVisualStyleBackColor = true;
            // 
            // pgbProgress
            // 
            resources.ApplyResources(pgbProgress, "pgbProgress");
            pgbProgress.Name = "pgbProgress";
            // 
            // lbProgress
            // 
            resources.ApplyResources(lbProgress, "lbProgress");
            lbProgress.ForeColor = Color.FromArgb(128, 128, 255);
            lbProgress.Name = "lbProgress";
            // 
            // lbFileName
            // 
            resources.ApplyResources(lbFileName, "lbFileName");
            lbFileName.ForeColor = Color.FromArgb(128, 128, 255);
            lbFileName.Name = "lbFileName";
            // 
            // LannolixFlashRestoreForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lbFileName);
            Controls.Add(lbProgress);
            Controls.Add(pgbProgress);
            Controls.Add(chcBypassCrcCheck);
            Controls.Add(groupBox1);
            Controls.Add(label9);
            Controls.Add(label2);
            Controls.Add(lbResult);
            Controls.Add(progressBar);
            Controls.Add(btCancel);
            Controls.Add(btOk);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LannolixFlashRestoreForm";
            FormClosing += new FormClosingEventHandler(LannolixFlashRestoreForm_FormClosing);
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
