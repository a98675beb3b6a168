using System;
using System.Windows.Forms;

namespace ZendaRo.KSP_GK
{
    /// <summary>
    /// Окно калибровки порога канала ГК: PorogCali на данных плагина и выгрузка результатов в
    /// Excel (UploadForm). С PreventClosing закрытие пользователем только скрывает окно.
    /// </summary>
    public class CalibrationForm : Form
    {
        private readonly Plugin _plugin;
        private readonly PorogCali _porogCali = new PorogCali { Dock = DockStyle.Fill };

        public bool PreventClosing { get; set; } = true;

        public CalibrationForm(Plugin plugin)
        {
            _plugin = plugin ?? throw new ArgumentNullException(nameof(plugin));
            Text = "Калибровка порога ГК";
            Size = new System.Drawing.Size(640, 480);

            var upload = new Button { Text = "Выгрузка в Excel...", Dock = DockStyle.Top, Height = 28 };
            upload.Click += (s, e) => new UploadForm { Plugin = _plugin, avg_hv = _plugin.v_y, avg_porog_int = _plugin.p_y, avg_porog_diff = _plugin.p_dy }.Show(this);

            _porogCali.SetPlugin(_plugin);
            _porogCali.StartCali += () => upload.Enabled = false;
            _porogCali.StopCali += () => upload.Enabled = true;

            Controls.Add(_porogCali);
            Controls.Add(upload);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (PreventClosing && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            _porogCali.Cancel();
            base.OnFormClosing(e);
        }
    }
}
