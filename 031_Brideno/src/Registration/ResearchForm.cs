/*
 * Shows and edits the current registration job, which lives in the static Research.CurrentResearch
 * rather than in the form. Assigning a job binds the items list to it, redraws the summary and one
 * TaskElementControl row per method, and subscribes to its StateChanged so that each change
 * redraws and saves. Buttons save, load, create, reset and export the job; loading and creating
 * also record the job file in Reg3Config. A row's load action raises LoadPlanshet and makes that
 * method current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Registration
{
    public class ResearchForm : Form
    {
        System.ComponentModel.IContainer components;
        Button Save_button;
        Button Load_button;
        Label State_label;
        ProgressBar progressBar1;
        Controls.ItemsListConrtol itemsListConrtol;
        PropertyGrid propertyGrid;
        GroupBox State_groupBox;
        GroupBox SelectedMethod_groupBox;
        Button MethodParams_button;
        Label MethodStatus_label;
        GroupBox Tasks_groupBox;
        TabControl tabControl;
        TabPage tabPage1;
        TabPage tabPage2;
        Button NewTask_button;
        Button Clear_button;
        Panel Tasks_panel;
        Button SendData_button;

        /// <summary>
        /// Reads and writes the shared Research.CurrentResearch, so every form sees the same job.
        /// The setter binds the UI first and then subscribes to the new job's StateChanged.
        /// </summary>
        public Research      Research
        {
            get { return Research.CurrentResearch; }
            set
            {
                Research.CurrentResearch = value;
                ApplyResearch();
                Research.StateChanged += OnStateChanged;
            }
        }

        public event EventHandler<EventArgs> LoadPlanshet;


        public ResearchForm()
        {
            InitializeComponent();
            // This constructor shows whatever job is already current and subscribes to that
            // job's state changes.
            ApplyResearch();
            Research.StateChanged += OnStateChanged;
        }

        public ResearchForm(Research research)
        {
            InitializeComponent();
            Research            = research;
        }

        /// <summary>
        /// Points the items list at the job and refreshes the summary and rows. Callers subscribe
        /// to StateChanged themselves.
        /// </summary>
        void ApplyResearch()
        {
            itemsListConrtol.SetList(Research);
            UpdateState();
        }

        /// <summary>
        /// Each state change is saved at once, so the job file follows recorded progress.
        /// </summary>
        void OnStateChanged(object sender, EventArgs e)
        {
            UpdateState();
            Research.Save();
        }

        /// <summary>
        /// The form is never closed by the user. Closing saves the job; a close by the user hides
        /// the form, so the same instance can be shown again.
        /// </summary>
        void ResearchForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Research.Save();
            // Other close reasons, such as an application exit, let the form close after the save.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            Hide();
        }

        void Save_button_Click(object sender, EventArgs e)
        {
            var sdlg        = new SaveFileDialog();
            sdlg.Filter     = "Задание на регистрацию (*.RegTask) | *.RegTask";
            sdlg.InitialDirectory = RegPaths.TasksPath;
            if (sdlg.ShowDialog() == DialogResult.OK)
            {
                Research.Save(sdlg.FileName);
            }
        }

        void Load_button_Click(object sender, EventArgs e)
        {
            var odlg = new OpenFileDialog();
            odlg.Filter = "Задание на регистрацию (*.RegTask) | *.RegTask";
            odlg.InitialDirectory = RegPaths.TasksPath;

            if (odlg.ShowDialog() == DialogResult.OK)
            {
                // Goes through the Research setter, so the loaded job is bound to the list and its
                // state changes get saved.
                Research = XmlSerrializedObject.FromFile<Research>(odlg.FileName);
                Reg3Config.Instance.CurrentTask = odlg.FileName;
                Reg3Config.Save();
            }
        }

        void itemsListConrtol_Added(object sender, Controls.AddItemEventArgs e)
        {
            UpdateState();
        }

        void itemsListConrtol_Cleared(object sender, EventArgs e)
        {
            UpdateState();
        }

        void itemsListConrtol_Deleted(object sender, EventArgs e)
        {
            UpdateState();
        }

        void UpdateState()
        {
            State_label.Text    = $"Выполнено: "+Research.Methods.Count(m => m.Complited).ToString()+" из "+Research.Methods.Count.ToString();
            // The label turns green only when every method is complete. TrueForAll is true for an
            // empty list, so a job with no methods shows green with 0 of 0.
            State_label.ForeColor = Research.Methods.TrueForAll(m => m.Complited)?System.Drawing.Color.Green:System.Drawing.Color.IndianRed;
            // Maximum is set before Value so that Value never exceeds it, which ProgressBar
            // rejects. With 2 of 5 methods done, this gives Maximum 5 and Value 2.
            progressBar1.Maximum= Research.Methods.Count;
            progressBar1.Value = Research.Methods.Count(m => m.Complited);

            // The old rows are disposed as well as removed, because Controls.Clear alone does not
            // dispose the controls it removes.
            var oldRows = Tasks_panel.Controls.Cast<Control>().ToList();
            Tasks_panel.Controls.Clear();
            oldRows.ForEach(c => c.Dispose());
            // Rows stack from y=20, each one directly below the last, so rows 30 high get tops of
            // 20, 50 and 80. The current method's row gets a single border.
            int y = 20;
            foreach (var t in Research.Methods)
            {
                var ctrl = new Controls.Registration.TaskElementControl(t) { Top = y };
                ctrl.LoadPlt += OnLoadPlt;
                ctrl.BorderStyle = t == Research.CurrentMethod ? BorderStyle.FixedSingle : BorderStyle.None;
                Tasks_panel.Controls.Add(ctrl);
                ctrl.Width = Tasks_panel.Width;
                ctrl.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                y += ctrl.Height;
            }
        }

        void OnLoadPlt(object sender, EventArgs e)
        {
            // Does nothing unless the sender is a task row and LoadPlanshet has a subscriber. When
            // both hold, the method becomes current even without an available plt, and the redraw
            // moves the border to its row.
            if((sender is Controls.Registration.TaskElementControl) && LoadPlanshet != null )
            {
                var method = (sender as Controls.Registration.TaskElementControl).ResearchMethod;
                if(method != null && method.FiirstAvaliblePlt!=null)
                {
                    LoadPlanshet(method.FiirstAvaliblePlt, EventArgs.Empty);

                }
                Research.CurrentMethod = method;
                UpdateState();
            }
        }

        void itemsListConrtol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The sender is the selected item, not the list control. Anything that is not a
            // ResearchMethod hides the details group.
            var method = sender as ResearchMethod;
            if(method!=null)//select method
            {
                SelectedMethod_groupBox.Text    = method.ToString();
                SelectedMethod_groupBox.Visible = true;
                propertyGrid.SelectedObject     = method;
                MethodStatus_label.Text         = method.Complited ? "Выполнено" : "Не выполнено";
                MethodStatus_label.ForeColor    = method.Complited ? System.Drawing.Color.Green : System.Drawing.Color.Red;
            }
            else
                SelectedMethod_groupBox.Visible = false;
        }

        void MethodParams_button_Click(object sender, EventArgs e)
        {
            if(Research.CurrentMethod!=null)
            {
                // The dialog edits an XML clone of the template, so Cancel leaves the method's
                // template unchanged.
                var cfgFrm = new ConfigForm(Research.CurrentMethod.Template.CloneXml(), false, PropertySort.NoSort);
                if (cfgFrm.ShowDialog() == DialogResult.OK)
                {
                    Research.CurrentMethod.Template = cfgFrm.SelectedObject as ResearchMethodTemplate;
                    UpdateState();
                }
            }
        }

        void NewTask_button_Click(object sender, EventArgs e)
        {
            var nameDlg = new GetStringDlg();
            nameDlg.Text = "Укажите название задания";
            if (nameDlg.ShowDialog()==DialogResult.OK)
            {
                var resNew = new Research();
                // The new job is saved under TasksPath with the typed name and .RegTask before it
                // becomes current and its FileName goes into Reg3Config.
                resNew.Save(RegPaths.TasksPath +nameDlg.Selected+ ".RegTask");
                Research = resNew;
                Reg3Config.Instance.CurrentTask = resNew.FileName;
                Reg3Config.Save();
            }
        }

        void Clear_button_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Вы уверены, что хотите сбросить задание на регистрацию?", Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            foreach (var m in Research.Methods)
            {
                m.RecordedIntervals.Clear();
                m.MainRecorded      = false;
                m.RepeatRecorded    = false;
            }
            UpdateState();
        }

        void SendData_button_Click(object sender, EventArgs e)
        {
            var dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                SendData(dlg.SelectedPath + "\\");
            }
        }

        /// <summary>
        /// Writes output files for the recorded intervals of all methods into path. It then copies
        /// each interval's source file, plus a same-named .rd file beside it when one exists, into
        /// path\source\, overwriting older copies, and saves a copy of the job there. With no
        /// intervals, no job copy is written.
        /// </summary>
        void SendData(string path)
        {
            bool done = Progress.Show("Чтение интервалов", false, false);
            try
            {
                var intervaks = Research.Methods.SelectMany(m=>m.RecordedIntervals).Select(f=> new RecordInterval(f,true)).ToList();

                intervaks.CreateFiles(path, new LasWritingParams());
                Progress.SetCaption("Копирование файлов");
                path += "source\\";
                if (!System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);
                foreach(var f in intervaks)
                {
                    var las = f.IntervalInfo.FileName;
                    System.IO.File.Copy(las, path + System.IO.Path.GetFileName(las), true);
                    var rdFile = System.IO.Path.GetDirectoryName(las) + "\\" + System.IO.Path.GetFileNameWithoutExtension(las) + ".rd";
                    if (System.IO.File.Exists(rdFile))
                        System.IO.File.Copy(rdFile, path + System.IO.Path.GetFileName(rdFile), true);
                    Research.SaveCopy(path + System.IO.Path.GetFileName(Research.FileName));
                }
            }
            finally
            {
                // Show reported whether this call opened the progress window, and only then is it
                // closed here.
                if (done)
                    Progress.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two tabs. The status tab holds the summary, the task rows panel and the load and
        /// send buttons. The detail tab holds the items list, the selected method's property grid
        /// and parameters button, and the reset, new and save-as buttons.
        /// </summary>
        void InitializeComponent()
        {
            this.Save_button = new Button();
            this.Load_button = new Button();
            this.State_label = new Label();
            this.progressBar1 = new ProgressBar();
            this.propertyGrid = new PropertyGrid();
            this.State_groupBox = new GroupBox();
            this.SelectedMethod_groupBox = new GroupBox();
            this.MethodStatus_label = new Label();
            this.MethodParams_button = new Button();
            this.Tasks_groupBox = new GroupBox();
            this.Tasks_panel = new Panel();
            this.tabControl = new TabControl();
            this.tabPage1 = new TabPage();
            this.SendData_button = new Button();
            this.tabPage2 = new TabPage();
            this.Clear_button = new Button();
            this.NewTask_button = new Button();
            this.itemsListConrtol = new Controls.ItemsListConrtol();
            this.State_groupBox.SuspendLayout();
            this.SelectedMethod_groupBox.SuspendLayout();
            this.Tasks_groupBox.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // Save_button
            // 
            this.Save_button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.Save_button.Location = new System.Drawing.Point(433, 417);
            this.Save_button.Name = "Save_button";
            this.Save_button.Size = new System.Drawing.Size(108, 23);
            this.Save_button.TabIndex = 13;
            this.Save_button.Text = "Сохранить как...";
            this.Save_button.UseVisualStyleBackColor = true;
            this.Save_button.Click += Save_button_Click;
            // 
            // Load_button
            // 
            this.Load_button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.Load_button.Location = new System.Drawing.Point(6, 444);
            this.Load_button.Name = "Load_button";
            this.Load_button.Size = new System.Drawing.Size(75, 23);
            this.Load_button.TabIndex = 14;
            this.Load_button.Text = "Загрузить";
            this.Load_button.UseVisualStyleBackColor = true;
            this.Load_button.Click += Load_button_Click;
            // 
            // State_label
            // 
            this.State_label.AutoSize = true;
            this.State_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.State_label.Location = new System.Drawing.Point(6, 26);
            this.State_label.Name = "State_label";
            this.State_label.Size = new System.Drawing.Size(108, 24);
            this.State_label.TabIndex = 15;
            this.State_label.Text = "Состояние";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(10, 53);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(189, 12);
            this.progressBar1.TabIndex = 16;
            // 
            // propertyGrid
            // 
            this.propertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.Location = new System.Drawing.Point(15, 19);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = PropertySort.NoSort;
            this.propertyGrid.Size = new System.Drawing.Size(338, 214);
            this.propertyGrid.TabIndex = 18;
            this.propertyGrid.ToolbarVisible = false;
            // 
            // State_groupBox
            // 
            this.State_groupBox.Controls.Add(this.State_label);
            this.State_groupBox.Controls.Add(this.progressBar1);
            this.State_groupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            this.State_groupBox.Location = new System.Drawing.Point(6, 16);
            this.State_groupBox.Name = "State_groupBox";
            this.State_groupBox.Size = new System.Drawing.Size(536, 78);
            this.State_groupBox.TabIndex = 20;
            this.State_groupBox.TabStop = false;
            this.State_groupBox.Text = "Состояние";
            // 
            // SelectedMethod_groupBox
            // 
            this.SelectedMethod_groupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SelectedMethod_groupBox.Controls.Add(this.MethodStatus_label);
            this.SelectedMethod_groupBox.Controls.Add(this.MethodParams_button);
            this.SelectedMethod_groupBox.Controls.Add(this.propertyGrid);
            this.SelectedMethod_groupBox.Location = new System.Drawing.Point(188, 6);
            this.SelectedMethod_groupBox.Name = "SelectedMethod_groupBox";
            this.SelectedMethod_groupBox.Size = new System.Drawing.Size(359, 290);
            this.SelectedMethod_groupBox.TabIndex = 21;
            this.SelectedMethod_groupBox.TabStop = false;
            // 
            // MethodStatus_label
            // 
            this.MethodStatus_label.AutoSize = true;
            this.MethodStatus_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.MethodStatus_label.Location = new System.Drawing.Point(11, 247);
            this.MethodStatus_label.Name = "MethodStatus_label";
            this.MethodStatus_label.Size = new System.Drawing.Size(108, 24);
            this.MethodStatus_label.TabIndex = 15;
            this.MethodStatus_label.Text = "Состояние";
            // 
            // MethodParams_button
            // 
            this.MethodParams_button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.MethodParams_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.MethodParams_button.Location = new System.Drawing.Point(252, 249);
            this.MethodParams_button.Name = "MethodParams_button";
            this.MethodParams_button.Size = new System.Drawing.Size(101, 24);
            this.MethodParams_button.TabIndex = 20;
            this.MethodParams_button.Text = "Параметры";
            this.MethodParams_button.UseVisualStyleBackColor = true;
            this.MethodParams_button.Click += MethodParams_button_Click;
            // 
            // Tasks_groupBox
            // 
            this.Tasks_groupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Tasks_groupBox.Controls.Add(this.Tasks_panel);
            this.Tasks_groupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.Tasks_groupBox.Location = new System.Drawing.Point(6, 100);
            this.Tasks_groupBox.Name = "Tasks_groupBox";
            this.Tasks_groupBox.Size = new System.Drawing.Size(535, 338);
            this.Tasks_groupBox.TabIndex = 22;
            this.Tasks_groupBox.TabStop = false;
            this.Tasks_groupBox.Text = "Список заданий";
            // 
            // Tasks_panel
            // 
            this.Tasks_panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Tasks_panel.Location = new System.Drawing.Point(10, 21);
            this.Tasks_panel.Name = "Tasks_panel";
            this.Tasks_panel.Size = new System.Drawing.Size(504, 297);
            this.Tasks_panel.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(561, 499);
            this.tabControl.TabIndex = 23;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.SendData_button);
            this.tabPage1.Controls.Add(this.Tasks_groupBox);
            this.tabPage1.Controls.Add(this.Load_button);
            this.tabPage1.Controls.Add(this.State_groupBox);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(553, 473);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Состояние";
            // 
            // SendData_button
            // 
            this.SendData_button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.SendData_button.Location = new System.Drawing.Point(398, 444);
            this.SendData_button.Name = "SendData_button";
            this.SendData_button.Size = new System.Drawing.Size(143, 23);
            this.SendData_button.TabIndex = 24;
            this.SendData_button.Text = "Передать данные";
            this.SendData_button.UseVisualStyleBackColor = true;
            this.SendData_button.Click += SendData_button_Click;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.Clear_button);
            this.tabPage2.Controls.Add(this.NewTask_button);
            this.tabPage2.Controls.Add(this.Save_button);
            this.tabPage2.Controls.Add(this.SelectedMethod_groupBox);
            this.tabPage2.Controls.Add(this.itemsListConrtol);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(553, 473);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Подробно";
            // 
            // Clear_button
            // 
            this.Clear_button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.Clear_button.Location = new System.Drawing.Point(433, 360);
            this.Clear_button.Name = "Clear_button";
            this.Clear_button.Size = new System.Drawing.Size(108, 23);
            this.Clear_button.TabIndex = 25;
            this.Clear_button.Text = "Сброс";
            this.Clear_button.UseVisualStyleBackColor = true;
            this.Clear_button.Click += Clear_button_Click;
            // 
            // NewTask_button
            // 
            this.NewTask_button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.NewTask_button.Location = new System.Drawing.Point(433, 388);
            this.NewTask_button.Name = "NewTask_button";
            this.NewTask_button.Size = new System.Drawing.Size(108, 23);
            this.NewTask_button.TabIndex = 24;
            this.NewTask_button.Text = "Новое задание";
            this.NewTask_button.UseVisualStyleBackColor = true;
            this.NewTask_button.Click += NewTask_button_Click;
            // 
            // itemsListConrtol
            // 
            this.itemsListConrtol.List = null;
            this.itemsListConrtol.Location = new System.Drawing.Point(6, 6);
            this.itemsListConrtol.MultySelect = true;
            this.itemsListConrtol.Name = "itemsListConrtol";
            this.itemsListConrtol.Size = new System.Drawing.Size(176, 365);
            this.itemsListConrtol.TabIndex = 17;
            this.itemsListConrtol.Added += itemsListConrtol_Added;
            this.itemsListConrtol.Deleted += itemsListConrtol_Deleted;
            this.itemsListConrtol.Cleared += itemsListConrtol_Cleared;
            this.itemsListConrtol.SelectedIndexChanged += itemsListConrtol_SelectedIndexChanged;
            // 
            // ResearchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(577, 523);
            this.Controls.Add(this.tabControl);
            this.Name = "ResearchForm";
            this.Text = "Задание на регистрацию";
            this.FormClosing += ResearchForm_FormClosing;
            this.State_groupBox.ResumeLayout(false);
            this.State_groupBox.PerformLayout();
            this.SelectedMethod_groupBox.ResumeLayout(false);
            this.SelectedMethod_groupBox.PerformLayout();
            this.Tasks_groupBox.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
