/*
 * Shows chosen curves of a Planshet as a rolling window of incoming records, drawn both as a graph
 * and as a table. Start copies the chosen curves into a new Planshet, opens a RecSession on a
 * temporary file and renders both views. AddData then places each record in the window and wraps
 * to the top once the window is full. Stop closes the session and deletes the file, and the
 * started flag makes AddData ignore records outside a Start–Stop span.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class TimeDiagram_Control : UserControl
    {
        RecSession session = null;

        /// <summary>
        /// Window length in the same units as toWindow; each record advances 10, so one window
        /// holds 100 records.
        /// </summary>
        decimal step = 1000;
        string sessionFile = "";
        bool started = false;


        private IContainer components;
        private MainGraphicsControl mainGraphicsControl;
        private Brideno.Controls.Registration.TablePaneControl2 tablePaneControl21;

        public TimeDiagram_Control()
        {

            InitializeComponent();
        }
        public void Start(Planshet plt, List<string> curves)
        {
            sessionFile = Path.GetTempFileName();
            mainGraphicsControl.UnitConvert = new UnitConvert();
            var pltout = new Planshet();
            // Names in curves are compared with lower-cased curve names, so they must be passed in
            // lower case or the curve is left out.
            pltout.Curves.AddRange(plt.Curves.Where(c => curves.Contains(c.Name.ToLower())).Select(c => c.CloneXml() as Curve).ToArray());

            foreach (var curve in pltout.Curves)
            {
                curve.RecordPoint = 0;
            }
            for (int i = 0; i < pltout.Curves.Count; i++)
            {
                // Each curve gets its own road, numbered from 1, with one road added per curve.
                pltout.Curves[i].Road = i + 1;
                pltout.Roads.AddRoad(4);
            }
            pltout.Roads.OrderRoads();

            session = new RecSession(10);
            session.Start(sessionFile, false);
            mainGraphicsControl.Planshet = pltout;
            mainGraphicsControl.RecSession = session;
            mainGraphicsControl.Render(mainGraphicsControl.UnitConvert.DepthToCM(step));
            tablePaneControl21.Planshet = pltout;
            tablePaneControl21.TableSize = TableSize.Small;
            tablePaneControl21.Render();


            started = true;
        }
        public void Stop()
        {
            // Cleared before closing so that AddData stops writing to the session.
            started = false;
            if (session != null)
            {
                session.Close();
            }
            if (sessionFile != null)
            {
                if (File.Exists(sessionFile))
                {
                    File.Delete(sessionFile);
                }
            }
        }

        int toWindow = 0;
        public void AddData(OneStepRecord r)
        {
            if (!started)
                return;

            // From 0, the 99th record sits at 990; the 100th reaches 1000, so the session is
            // cleared, the graph redrawn and that record lands at 0.
            toWindow += 10;
            if (toWindow >= step)
            {

                toWindow = 0;

                session.Clear();

                mainGraphicsControl.Render(mainGraphicsControl.UnitConvert.DepthToCM(step));
            }
            // Sets the record's slot in the current window before the record is stored and drawn.
            r.DestIndex = toWindow;
            session.AddRecord(r);
            mainGraphicsControl.DrawData(r);
            tablePaneControl21.DrawDataToTable(r);
        }

        private void MainGraphicsControl_TrackSizeChanged(object sender, EventArgs e)
        {
            mainGraphicsControl.Render(mainGraphicsControl.UnitConvert.DepthToCM(step));
            // On a resize the depth range 0 to step is drawn again along with the graph and table.
            mainGraphicsControl.DrawDiapason(new DepthDiapason(0, (int)step, 10));
            tablePaneControl21.Render();
        }
        private void MainGraphicsControl_Load(object sender, EventArgs e)
        {
        }

        Button bshow;

        private void bshow_Click(object sender, EventArgs e)
        {
            OnOff(!pup.Visible);

        }
        FlowLayoutPanel pup;
        public void OnOff(bool on)
        {
            pup.Visible = on;
            // Shows × while the panel is open and + while it is hidden.
            bshow.Text = pup.Visible ? "×" : "+";
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code




        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeDiagram_Control));
            Brideno.Registration.PlanshColorSettings mainGraphicsControl_ColorSettings = new Brideno.Registration.PlanshColorSettings();
            Brideno.Registration.PlanshColorSettings tablePaneControl21_ColorSettings = new Brideno.Registration.PlanshColorSettings();
            Brideno.Registration.UnitConvert tablePaneControl21_UnitConvert = new Brideno.Registration.UnitConvert();
            this.mainGraphicsControl = new Brideno.Registration.MainGraphicsControl();
            this.tablePaneControl21 = new Brideno.Controls.Registration.TablePaneControl2();
            this.bshow = new System.Windows.Forms.Button();
            this.pup = new System.Windows.Forms.FlowLayoutPanel();
            this.pup.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainGraphicsControl
            // 
            resources.ApplyResources(this.mainGraphicsControl, "mainGraphicsControl");
            mainGraphicsControl_ColorSettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            mainGraphicsControl_ColorSettings.BackColorArgb = -1;
            mainGraphicsControl_ColorSettings.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            mainGraphicsControl_ColorSettings.BorderColorArgb = -16711423;
            mainGraphicsControl_ColorSettings.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(127)))), ((int)(((byte)(129)))));
            mainGraphicsControl_ColorSettings.GridColorArgb = -8290431;
            mainGraphicsControl_ColorSettings.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            mainGraphicsControl_ColorSettings.TextColorArgb = -16711423;
            this.mainGraphicsControl.ColorSettings = mainGraphicsControl_ColorSettings;
            this.mainGraphicsControl.CursorPosition = null;
            this.mainGraphicsControl.CurveCaptureEnabled = true;
            this.mainGraphicsControl.DepthControl = null;
            this.mainGraphicsControl.DepthPosition = 0;
            this.mainGraphicsControl.Graphics = null;
            this.mainGraphicsControl.HQ = true;
            this.mainGraphicsControl.Image = null;
            this.mainGraphicsControl.Name = "mainGraphicsControl";
            this.mainGraphicsControl.Planshet = null;
            this.mainGraphicsControl.RecSession = null;
            this.mainGraphicsControl.Registring = false;
            this.mainGraphicsControl.UnitConvert = null;
            this.mainGraphicsControl.TrackSizeChanged += new System.EventHandler<System.EventArgs>(this.MainGraphicsControl_TrackSizeChanged);
            this.mainGraphicsControl.Load += new System.EventHandler(this.MainGraphicsControl_Load);
            // 
            // tablePaneControl21
            // 
            resources.ApplyResources(this.tablePaneControl21, "tablePaneControl21");
            this.tablePaneControl21.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            tablePaneControl21_ColorSettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            tablePaneControl21_ColorSettings.BackColorArgb = -1;
            tablePaneControl21_ColorSettings.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            tablePaneControl21_ColorSettings.BorderColorArgb = -16711423;
            tablePaneControl21_ColorSettings.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(127)))), ((int)(((byte)(129)))));
            tablePaneControl21_ColorSettings.GridColorArgb = -8290431;
            tablePaneControl21_ColorSettings.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            tablePaneControl21_ColorSettings.TextColorArgb = -16711423;
            this.tablePaneControl21.ColorSettings = tablePaneControl21_ColorSettings;
            this.tablePaneControl21.Name = "tablePaneControl21";
            this.tablePaneControl21.Planshet = null;
            this.tablePaneControl21.SelectedCurve = null;
            this.tablePaneControl21.TableSize = Brideno.Registration.TableSize.Middle;
            tablePaneControl21_UnitConvert.Resolution = 32;
            tablePaneControl21_UnitConvert.Scale = 100;
            this.tablePaneControl21.UnitConvert = tablePaneControl21_UnitConvert;
            // 
            // bshow
            // 
            resources.ApplyResources(this.bshow, "bshow");
            this.bshow.Name = "bshow";
            this.bshow.UseVisualStyleBackColor = true;
            this.bshow.Click += new System.EventHandler(this.bshow_Click);
            // 
            // pup
            // 
            resources.ApplyResources(this.pup, "pup");
            this.pup.Controls.Add(this.tablePaneControl21);
            this.pup.Controls.Add(this.mainGraphicsControl);
            this.pup.Name = "pup";
            // 
            // TimeDiagram_Control
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pup);
            this.Controls.Add(this.bshow);
            this.Name = "TimeDiagram_Control";
            this.Tag = "";
            this.pup.ResumeLayout(false);
            this.pup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
