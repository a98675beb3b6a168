/*
 * Builds a scrolling panel on the given tab page that holds the accumulation-time control, and
 * adds two print callbacks to the config. Starting a record seeds the control's countdown and
 * hooks it to a shared timer's ticks. Stopping a record unhooks it.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Brideno.Plugins
{
  public class StdSpecAcum : BasePlugin
  {
    public override object GetControl(object param)
    {
      // The panel is rebuilt only when it is missing or disposed. Repeated calls reuse it, and the
      // print callbacks are added once per panel.
      if (controlPanel == null || controlPanel.IsDisposed)
      {
        controlPanel = new FlowLayoutPanel()
        {
          WrapContents = false,
          AutoScroll = true,
          Dock = DockStyle.Fill,
          Parent = ControlManager.TabControl_Core.TabPages[(int)param],
        };
        sumControl = CreateControl();
        sumControl.Parent = controlPanel;
        sumControl.Location = new Point(100, 300);
        CFG.PrintNeeded += (s, f) => f(2000, 0, 0, "Значение фильтра:    " + filterValue + " мм");
        CFG.PrintNeeded += (s, f) => f((int)ControlManager.StoryForm.GetLastMeasureXY().SearchXParam, 0, 0, "Время накопления :     " + accumulationTime);
      }
      return controlPanel;
    }

    /// <summary>
    /// Subclasses override this to supply a different control, as StdSpecAcum_v2 does.
    /// </summary>
    protected virtual StdSpecSumControl CreateControl()
    {
      return new StdSpecSumControl(CFG) { Name = "StdSpecSumControl_2015_06_25", Dock = DockStyle.Fill };
    }

    public override void StartRecord()
    {
      StdSpecSumControl control = sumControl;
      // The progress bar starts at this value and drops by one on each tick until it reaches its
      // minimum.
      control.SetCounter(ControlManager.StoryForm.Yfgks9Fromgb1.IntParam);
      ControlManager.timer2.Tick += control.OnCounter;
      ControlManager.timer2.Start();
    }

    public override void StopRecord()
    {
      StdSpecSumControl control = sumControl;
      // This only unsubscribes; the timer is not stopped here.
      if (control != null) ControlManager.timer2.Tick -= control.OnCounter;
    }

    protected StdSpecSumControl sumControl = default;
  }
}
