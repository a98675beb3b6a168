/*
 * Reads an optional "depth" argument, creates a side panel with it, and feeds each step's value of
 * this instance's curve into that panel. Activate must run before GetSidePanelControl for the
 * panel to receive the parsed depth. ChannelsCalculated updates only a panel that exists and is
 * not disposed, and SetVaribles copies that panel's variables out.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Brideno.Registration;

namespace Brideno.Plugins
{
  public class MetrEtalonKV : MetrEtalon
  {
    /// <summary>
    /// Stays 4 when the arguments have no "depth" key.
    /// </summary>
    private int depth = 4;
    /// <summary>
    /// The panel last built by this instance's GetSidePanelControl; values from this instance
    /// go to that panel.
    /// </summary>
    private MetrEtalonControlKV control;
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
    {
      base.Activate(argument, plt, cfg);
      if (!this._ArgParams.ContainsKey("depth"))
        return;
      // If the text does not parse as an integer, TryParse writes 0 here, replacing the default 4.
      int.TryParse(this._ArgParams["depth"].NormDecimal().Trim(), out this.depth);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override object GetSidePanelControl()
    {
      this.control = new MetrEtalonControlKV(this.CurveName, this.Planshet.Name, this.depth)
      {
        Tag = (object) ("Метре-к стр:" + this.CurveName + "- v 0,6")
      };
      return (System.Windows.Forms.Control) this.control;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void ChannelsCalculated(RegistredData data, RegData raw)
    {
      base.ChannelsCalculated(data, raw);
      // Builds a one-step record at the raw depth in centimetres; channels are calculated before
      // the curves that are read from them.
      OneStepRecord oneStepRecord = new OneStepRecord((long) raw.DepthCM);
      oneStepRecord.AddData(data);
      oneStepRecord.CalculateChanels(this.PriborConfig, this.Planshet);
      oneStepRecord.CalculateCurves(this.Planshet);
      // Drops the value if no panel has been built, the panel is disposed, or this step produced
      // no value for this curve.
      if (this.control == null || this.control.IsDisposed || !oneStepRecord.CurvesData.ContainsKey(this.CurveName))
        return;
      double val = oneStepRecord.CurvesData[this.CurveName];
      this.control.SetValue(val);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void SetVaribles(VaribleCollection cv)
    {
      // With no panel built yet, the collection is left as it is.
      if (this.control == null)
        return;
      foreach (VaribleEntry varible in (IEnumerable<VaribleEntry>) this.control.GetaVaribles())
        cv.Set(varible.Name, varible.Data);
    }
  }
}
