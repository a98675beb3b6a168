/*
 * Hosts a plotting control and a hidden table panel, and drives a recording session object for a
 * fixed set of constant curves. The designer method builds the three child objects, but only the
 * table panel and the graphics control are added to this control's children. Start must be called
 * after construction. It sizes the plot from the given planshet, adds one coordinate area with
 * four constant curves on it, paints, shows the table, then starts the session and queues its
 * key-prompt messages. Stop halts the graphics control, and AddData reads one instrument value by
 * name from each recorded step.
 */
using Brideno;
using Brideno.Registration;
using Brideno.Controls.Registration;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class ZAZ_TSH_ACVIEW_Control : UserControl
    {
        /// <summary>
        /// Created in InitializeComponent but never added to Controls; Start hands it the planshet
        /// and fills its message list.
        /// </summary>
        private Registration.RecSession recSession = null;
        private decimal measuredValue;
        private String instrumentName;
        private bool useInstrument = true;
        private int channelIndex = 348;
        private System.ComponentModel.IContainer components = null;
        private Brideno.Registration.MainGraphicsControl mainGraphicsControl;
        private Brideno.Controls.Registration.TablePaneControl2 tablePanelControl;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mainGraphicsControl = new Brideno.Registration.MainGraphicsControl();
            this.tablePanelControl = new Brideno.Controls.Registration.TablePaneControl2();
            this.recSession = new Brideno.Registration.RecSession();
            this.SuspendLayout();
            // 
            // MGC_MainGraphicsControl
            // 
            this.mainGraphicsControl.AsynchFreeRun = true;
            this.mainGraphicsControl.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.mainGraphicsControl.Location = new System.Drawing.Point(0, 0);
            this.mainGraphicsControl.Name = "MGC_MainGraphicsControl";
            this.mainGraphicsControl.NeedCalc = false;
            this.mainGraphicsControl.OnMeasReturn = null;
            this.mainGraphicsControl.RestartState = false;
            this.mainGraphicsControl.Size = new System.Drawing.Size(45, 31);
            this.mainGraphicsControl.TabIndex = 8;
            this.mainGraphicsControl.Text = "MainGraphicsControl1";
            this.mainGraphicsControl.TimeMovingNeedRepeat = 0;
            this.mainGraphicsControl.Web = new Brideno.Registration.Webs(Brideno.Registration.Webs.WebFormat.Time);
            // 
            // ECP_ControlsRegistrationTablePanelControl2
            // 
            this.tablePanelControl.Location = new System.Drawing.Point(18, 10);
            this.tablePanelControl.Name = "ECP_ControlsRegistrationTablePanelControl2";
            this.tablePanelControl.Size = new System.Drawing.Size(24, 10);
            this.tablePanelControl.TabIndex = 11;
            this.tablePanelControl.Text = "TablePaneControl21";
            this.tablePanelControl.TableSize = new Brideno.Registration.TableSize(40M, 20M);
            this.tablePanelControl.Visible = false;
            // 
            // RS_RecSession
            // 
            this.recSession.Fact = false;
            this.recSession.HideTime = true;
            this.recSession.IntRecord = 30;
            this.recSession.MessageSize = new System.Drawing.Size(31, 190);
            this.recSession.MSGPosMode = null;
            this.recSession.Name = "RS_RecSession";
            this.recSession.PrimaryChanals = true;
            this.recSession.PrintMessage = true;
            this.recSession.Real = false;
            this.recSession.RightPanelVisible = false;
            this.recSession.ShowState = true;
            this.recSession.Size = new System.Drawing.Size(87, 31);
            this.recSession.TabIndex = 24;
            this.recSession.Text = "WhiteBoxControl1";
            // 
            // ZAZ_TSH_ACVIEW_Control
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.Controls.Add(this.tablePanelControl);
            this.Controls.Add(this.mainGraphicsControl);
            this.Name = "ZAZ_TSH_ACVIEW_Control";
            this.Size = new System.Drawing.Size(600, 400);
            this.VisibleChanged += new System.EventHandler(this.OnControlVisibleChanged);
            this.ResumeLayout(false);

        }

        #endregion

        public ZAZ_TSH_ACVIEW_Control()
        {
            InitializeComponent();
            instrumentName = "Kieiekent";
            Width = 1162;
            Height = 695;
        }

        public void Start(Registration.Planshet plt)
        {
            recSession.FontSizeMSG = 18;
            recSession.Volumes.Drft = false;

            // The plot leaves room for the session's width. With a palette 1000 wide and the
            // session still at its designer width of 87, Width becomes 913, and the coordinate
            // area below then spans 0 to 912 and is 80 high.
            Height = plt.Palette.Height;
            Width = plt.Palette.Width - recSession.Width;

            // The curves below attach to Coords[0], so this coordinate area must be added before
            // any AddCurve call. It spans the width the graphics control is given on the next line.
            mainGraphicsControl.Web.AddCoord(new WebCoord(0, 0, Width - 1, 80));
            mainGraphicsControl.Size = new Size(Width, Height);
            mainGraphicsControl.AddCurve(Curve.Constant("^Кислород", 21m, Constant.TypeConstant.NONE, Color.Lime, mainGraphicsControl.Web.Coords[0]), 0);
            mainGraphicsControl.AddCurve(Curve.Constant("^Влажность", 50m, Constant.TypeConstant.NONE, Color.Blue, mainGraphicsControl.Web.Coords[0]), 0);
            mainGraphicsControl.AddCurve(Curve.Constant("^Диоксид углерода", 0.50m, Constant.TypeConstant.NONE, Color.White, mainGraphicsControl.Web.Coords[0]), 0);
            mainGraphicsControl.AddCurve(Curve.Constant("^Скорость подачи кислорода", 0.05m, Constant.TypeConstant.NONE, Color.Yellow, mainGraphicsControl.Web.Coords[0]), 0);
            

            // Start shrinks the control while it paints and starts the session, then restores the
            // constructor's 1162 by 695 size and makes the control visible.
            Width = 45;
            Height = 631;

            mainGraphicsControl.Paint();
            tablePanelControl.Visible = true;
            recSession.Start(plt);
            // The lines are added to LastMessage in this order, and Vpech is called only after all
            // of them are in.
            recSession.Messages.LastMessage.Add("Нажмите <F2> для запуска<br>");
            recSession.Messages.LastMessage.Add("регистрации.<br>");
            recSession.Messages.LastMessage.Add("");
            recSession.Messages.LastMessage.Add("Нажмите <F3> для получения<br>");
            recSession.Messages.LastMessage.Add("протокола.<br>");
            recSession.Messages.Vpech();

            Width = 1162;
            Height = 695;
            Visible = true;
            BackColor = System.Drawing.Color.LightGray;
        }

        public void Stop()
        {
            mainGraphicsControl.Stop();
        }

        public void AddData(OneStepRecord r)
        {
            // Looks up the reading by the instrument name set in the constructor, with an empty
            // second argument; each call overwrites the previous value.
            measuredValue = r.Measures.GetInstr(instrumentName, "");
        }

        private void OnControlVisibleChanged(object sender, EventArgs e)
        {
            // Every show or hide sets the session's IntRecord back to 30, the same value the
            // designer gives it.
            recSession.IntRecord = 30;
        }
    }
}
