using System.Windows.Forms;
using Brideno.Registrators.Horiz;

namespace Brideno.Plugins
{
    /// <summary>
    /// Боковая панель регистратора Горизонталь (HorizPlugin): последние данные регистратора и
    /// кнопки включения и выключения питания прибора.
    /// </summary>
    public class HorizSidePanelControl : UserControl, IHorizSidePanel
    {
        readonly Telbetec.Controls.RegDataInfoControl Info = new Telbetec.Controls.RegDataInfoControl() { Dock = DockStyle.Fill };

        public HorizSidePanelControl()
        {
            var on = new Button() { Text = "Power on".Loc("Включить питание"), Dock = DockStyle.Top, Height = 28 };
            var off = new Button() { Text = "Power off".Loc("Выключить питание"), Dock = DockStyle.Top, Height = 28 };
            on.Click += (s, e) => PowerOn();
            off.Click += (s, e) => PowerOff();
            Controls.Add(Info);
            Controls.Add(off);
            Controls.Add(on);
            Width = 200;
            Height = 260;
        }

        static HorizRegistrator Horiz => Registrator.Current as HorizRegistrator;

        public void SetData(RegData rd)
        {
            if (InvokeRequired)
                BeginInvoke(new System.Action(() => Info.SetData(rd)));
            else
                Info.SetData(rd);
        }

        public void PowerOn()
        {
            Horiz?.TurnPowerON();
        }

        public void PowerOff()
        {
            Horiz?.TurnPowerOFF();
        }
    }
}
