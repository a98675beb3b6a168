using System;
using System.Windows.Forms;
using Brideno.Registrators;

namespace Brideno.Controls.Registrators
{
    /// <summary>
    /// Одна вкладка AktorGekatForm (Актор, Гекат или Кронос): задание напряжения и тока блоку
    /// питания через AktorGekat и его последние показания; пока ExchangeActive, показания
    /// обновляются раз в секунду. Заданные U и I сообщаются в OnUIChanged.
    /// </summary>
    public class AktorGekatControl : UserControl
    {
        readonly NumericUpDown U_numericUpDown = new NumericUpDown() { Maximum = 1000, Width = 70 };
        readonly NumericUpDown I_numericUpDown = new NumericUpDown() { Maximum = 1000, Width = 70 };
        readonly Label State_label = new Label() { AutoSize = true };
        readonly Timer timer = new Timer() { Interval = 1000 };

        public AktorGekatControlerBase AktorGekat { get; set; }

        public AktorGekatMode Mode { get; set; }

        public bool ExchangeActive { get; set; }

        public Action<int, int, AktorGekatMode> OnUIChanged;

        public AktorGekatControl()
        {
            var set = new Button() { Text = "Set".Loc("Установить"), AutoSize = true };
            var off = new Button() { Text = "Off".Loc("Выкл"), AutoSize = true };
            set.Click += (s, e) => SetUI((int)U_numericUpDown.Value, (int)I_numericUpDown.Value);
            off.Click += (s, e) => AktorGekat?.TryTurnOff(false);
            var panel = new FlowLayoutPanel() { Dock = DockStyle.Fill };
            panel.Controls.AddRange(new Control[] { new Label() { Text = "U, V".Loc("U, В"), AutoSize = true }, U_numericUpDown,
                new Label() { Text = "I, mA".Loc("I, мА"), AutoSize = true }, I_numericUpDown, set, off, State_label });
            Controls.Add(panel);
            timer.Tick += (s, e) => ShowState();
            timer.Start();
        }

        void SetUI(int u, int i)
        {
            if (AktorGekat == null)
                return;
            AktorGekat.CurMode = Mode;
            AktorGekat.SetUI(u, i);
            OnUIChanged?.Invoke(u, i, Mode);
        }

        void ShowState()
        {
            var f = AktorGekat?.LastFrame;
            if (!ExchangeActive || f == null)
                return;
            Enabled = AktorGekat.Connected;
            State_label.Text = $"U = {f.CurrrentU} {"V".Loc("В")}, I = {f.CurrrentI} {"mA".Loc("мА")}";
        }

        public void SetLastState(UIState s)
        {
            U_numericUpDown.Value = Math.Min(U_numericUpDown.Maximum, s.U);
            I_numericUpDown.Value = Math.Min(I_numericUpDown.Maximum, s.I);
        }

        public void SetMaxI(int maxI)
        {
            I_numericUpDown.Maximum = maxI;
        }

        /// <summary>
        /// Частота актора: 50 Гц - сетевое питание 220 В.
        /// </summary>
        public void SetFreq(int freq)
        {
            U_numericUpDown.Maximum = freq == 50 ? 300 : 1000;
        }

        public void DisableU()
        {
            U_numericUpDown.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
