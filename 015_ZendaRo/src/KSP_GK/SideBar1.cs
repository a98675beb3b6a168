using System.Windows.Forms;

namespace ZendaRo.KSP_GK
{
    /// <summary>
    /// Боковая панель прибора: состояние по первым битам кадра и кнопка окна калибровки.
    /// </summary>
    public class SideBar1 : UserControl
    {
        private static readonly string[] StatusTexts = { "закрыт", "открыт", "в движении" };
        private readonly Label _status = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24 };
        private readonly Plugin _plugin;
        private CalibrationForm _calibration;

        public SideBar1(Plugin plugin)
        {
            _plugin = plugin;
            AutoSize = true;
            var calibrate = new Button { Text = "Калибровка порога...", Dock = DockStyle.Top, Height = 28 };
            calibrate.Click += (s, e) =>
            {
                if (_calibration == null || _calibration.IsDisposed)
                    _calibration = new CalibrationForm(_plugin);
                _calibration.Show();
                _calibration.Activate();
            };
            Controls.Add(calibrate);
            Controls.Add(_status);
            SetOpenCloseStatus(0);
        }

        /// <summary>
        /// 0, 1 or 2 as Plugin reads it from the frame.
        /// </summary>
        public void SetOpenCloseStatus(int st)
        {
            string text = "Состояние: " + (st >= 0 && st < StatusTexts.Length ? StatusTexts[st] : st.ToString());
            if (_status.InvokeRequired)
                _status.BeginInvoke(new MethodInvoker(() => _status.Text = text));
            else
                _status.Text = text;
        }
    }
}
