using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
  /// <summary>
  /// Variant with a save-to-file button and a 15 to 120 time range; it keeps its own sumControl
  /// and also stores it in the base class field.
  /// </summary>
  public class StdSpecAcumKb : StdSpecAcum
  {
    private int svd = default;
    private StdSpecSumControl sumControl = default;
    public override void Activate(string argument, Planshet plt, PriborConfig cfg)
    {
      base.Activate(argument, plt, cfg);
      ReadArguments();
    }
    private int Svd
    {
      get => svd;
      set => svd = value;
    }

    public void ReadArguments()
    {
      // An argument such as "svd.30" sets Svd to 30, and "svd.-30" also gives 30; a non-numeric
      // suffix makes int.Parse throw.
      foreach (var s in Argument) if (s.StartsWith("svd.", StringComparison.OrdinalIgnoreCase))
        {
          Svd = Math.Abs(int.Parse(s.Substring(4).Trim()));
        }
    }

    /// <summary>
    /// Each call builds a new panel and adds the print handlers again.
    /// </summary>
    public override object GetControl(object param)
    {
      var rif = new FlowLayoutPanel()
      {
        WrapContents = false,
        AutoScroll = true,
        Dock = DockStyle.Fill,
        Parent = ControlManager.TabControl_Core.TabPages[(int)param],
      };
      var btn = new Button() { Text = "В файл...", AutoSizeMode = AutoSizeMode.GrowAndShrink, AutoSize = true, Parent = rif };
      btn.Click += (s, f) =>
      {
        using (var saveFileDialog = new SaveFileDialog() { Filter = "Текстовые файлы|*.txt" })
        {
          if (DialogResult.OK == saveFileDialog.ShowDialog())
          {
            // Commas become dots so decimal separators from the current culture do not break the
            // text file.
            if (savedValues != null) System.IO.File.WriteAllText(saveFileDialog.FileName, string.Join(Environment.NewLine, savedValues.Select(z => z.ToString().Replace(",", ".")).ToArray()));
          }
        }
      };
      base.sumControl = sumControl = CreateControl();
      if (sumControl != null)
      {
        sumControl.Parent = rif;
        sumControl.SetMinMax(15, 120);
      }
      CFG.PrintNeeded += (s, f) => f(2000, 0, 0, "Значение фильтра:    " + filterValue + " мм");
      CFG.PrintNeeded += (s, f) => f((int)ControlManager.StoryForm.GetLastMeasureXY().SearchXParam, 0, 0, "Время накопления :     " + accumulationTime);
      return rif;
    }

    public override void RegDataReceived(RegData raw)
    {
      // If accumulationTime is 0, the result is infinity or NaN rather than an exception, since this is
      // double division.
      var z = accumulatedSum / (double)accumulationTime;
      Planshet.AddNewGraphics(new Snm.Common.NewGraphics()
      {
        rMQks7k9Wk8 = "SEF",
        ycHksnkI4gd = new double[] { accumulatedSum },
        MyTksiaMGLJ = new double[] { z },
        pt9ksgW15Ea = 10,
        srVks2cGn8N = Color.FromArgb(192, 192, 0),
      });

      // The counter increases only while it is below accumulationTime, so the final mark is drawn and
      // the value stored once, on the tick it reaches that value; e.g. with 3, the third packet
      // triggers it.
      if (sumControl != null && accumulatedTicks < accumulationTime && ++accumulatedTicks == accumulationTime)
      {
        Planshet.AddNewGraphics(new Snm.Common.NewGraphics()
        {
          rMQks7k9Wk8 = "SEF",
          ycHksnkI4gd = new double[] { accumulatedSum },
          MyTksiaMGLJ = new double[] { accumulatedSum / (double)accumulationTime },
          pt9ksgW15Ea = 10,
          srVks2cGn8N = Color.FromArgb(255, 128, 0),
          f3Ok83IfJYkJLqwbgnSI = new System.Drawing.Font("Tahoma", 12, FontStyle.Regular),
          GVekuNLN1Z5 = true,
        });
        if (savedValues != null)
        {
          savedValues.Add(z);
        }
      }
    }
  }
}
