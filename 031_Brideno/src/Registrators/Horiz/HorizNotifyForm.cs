using System;
using System.Drawing;
using System.Windows.Forms;
using BrineNor.Horiz;

namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// WinForms reminder of the last Horiz logging task: its status, start and end, and the time
    /// left, refreshed every second from HorizNotifyWindowModel.
    /// </summary>
    public class HorizNotifyForm : Form
    {
        /// <summary>
        /// Only one reminder window is kept; opening again brings the existing one forward.
        /// </summary>
        static HorizNotifyForm ActiveWindow;

        public static string LastTaskFileName => HorizNotifyWindowModel.LastTaskFileName;

        public static void OpenNotifyWindow()
        {
            if (ActiveWindow != null && !ActiveWindow.IsDisposed)
            {
                ActiveWindow.Activate();
                return;
            }
            ActiveWindow = new HorizNotifyForm();
            ActiveWindow.Show();
        }

        public HorizNotifyWindowModel Model { get; } = new HorizNotifyWindowModel();

        readonly Label StatusLabel = new Label { AutoSize = true, Font = new Font(SystemFonts.DefaultFont.FontFamily, 14) };
        readonly Label InfoLabel = new Label { AutoSize = true, Top = 40 };
        readonly Timer Timer = new Timer { Interval = 1000 };
        bool RealClose;

        public HorizNotifyForm()
        {
            Text = "Задание на регистрацию";
            Size = new Size(400, 200);
            StartPosition = FormStartPosition.CenterScreen;
            var exit = new Button { Text = "Выход", Dock = DockStyle.Bottom };
            exit.Click += (s, e) => { RealClose = true; Close(); };
            Controls.Add(StatusLabel);
            Controls.Add(InfoLabel);
            Controls.Add(exit);

            Model.UpdateTime();
            Model.UpdateState();
            ShowModel();
            Timer.Tick += (s, e) => { Model.UpdateTime(); ShowModel(); };
            Timer.Start();
        }

        void ShowModel()
        {
            StatusLabel.Text = Model.Status;
            StatusLabel.ForeColor = Color.FromName(Model.StatusColor ?? "Black");
            InfoLabel.Text = Model.CurrentTime +
                (Model.TaskVisible ? "\r\nНачало: " + Model.TaskStartDateStr + " " + Model.TaskStartTimeStr +
                                     "\r\nОкончание: " + Model.TaskEndDateStr + " " + Model.TaskTaskEndTimeStr : "") +
                (Model.TimeLeftVisible ? "\r\nОсталось: " + Model.TimeLeftStr : "");
            TopMost = Model.TopMost;
        }

        /// <summary>
        /// While a task waits or records, closing only minimises the window so the reminder is not
        /// lost; the exit button closes it.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!RealClose && (Model.State == HorizNotifyState.Waiting || Model.State == HorizNotifyState.Recording))
            {
                e.Cancel = true;
                WindowState = FormWindowState.Minimized;
            }
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Timer.Stop();
            base.OnFormClosed(e);
        }
    }
}
