/*
 * Shows a registrator's threshold and gain values as two groups of track controls and keeps them
 * in step with the device in both directions. The constructor hides tracks according to the device
 * config and loads the current values. It then listens to global registrator commands to refresh
 * them. Moving a track sends a command back through Registrator, but only while the bound
 * registrator is the current one.
 */
using System.Linq;
using Brideno;
using Brideno.Controls.Registrators;

namespace Brideno.Controls.Registrators
{
  public partial class SidePanelV3GainPorogControl : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Bound registrator. It stays null when the parameterless constructor is used, so track moves
    /// then send no commands.
    /// </summary>
    private Brideno.VulcanRegistratorBase V3;

    public SidePanelV3GainPorogControl()
    {
      InitializeComponent();
    }

    public SidePanelV3GainPorogControl(Brideno.VulcanRegistratorBase reg)
    {
      InitializeComponent();
      // Values are loaded before V3 is assigned, so any ValueChanged events these assignments
      // raise find V3 null and send nothing back to the device.
      this.SetTracksVisibility(reg.CurrentConfig);
      this.SetValues(reg.CurrentGain, reg.CurrentPorog);
      V3 = reg;

      Registrator.GlobalRegComand += OnGlobalRegCmd;
    }

    private void OnGlobalRegCmd(object sender, RegCmdEventArgs e)
    {
      if (this.IsDisposed || V3 != Registrator.Current) return;
      // Skips commands this panel sent itself, so a track move is not reloaded from the
      // registrator.
      if (sender == this) return;

      switch (e.Command.CommandType)
      {
        case RegCommandType.SetByMs:
        case RegCommandType.SetFromNaborPorog:
        case RegCommandType.SetFromNaborGain:
          // Reloads both arrays from the registrator for any command that changes gains or
          // thresholds; other command types are ignored.
          this.SetValues(V3.CurrentGain, V3.CurrentPorog);
          break;
      }
    }

    private V3GainPorogTrackControl GetTrack(System.Windows.Forms.Control.ControlCollection col, int num)
    {
      // Matches by GainPorogNumber rather than by position in the collection. It returns null when
      // no track has that number, and callers then skip that array entry.
      return col.Cast<System.Windows.Forms.Control>()
          .Where(c => c is V3GainPorogTrackControl).Select(c => c as V3GainPorogTrackControl)
          .Where(c => c.GainPorogNumber == num).FirstOrDefault();
    }

    public void SetValues(float[] gain, float[] porog)
    {
      for (var i = 0; i < porog.Length; i++)
      {
        var track = this.GetTrack(this.Porogs_tableLayoutPanel.Controls, i);
        if (track != null) track.Value = porog[i];
      }
      for (var i = 0; i < gain.Length; i++)
      {
        var track = this.GetTrack(this.Gains_tableLayoutPanel.Controls, i);
        if (track != null) track.Value = gain[i];
      }
    }

    public void SetTracksVisibility(Brideno.PriborConfig cfg)
    {
      int counterVisiblePorogs = 0;
      for (var i = 0; i < cfg.Porogs.Length; i++)
      {
        var porog = cfg.Porogs[i];
        // A threshold equal to 5.0 or 0.25 hides its track; a gain equal to 0 hides its track. For
        // example, Porogs {1, 5, 0.25} leaves track 0 visible and hides tracks 1 and 2.
        var visibility = porog != 5.0f && porog != 0.25f;
        var track = this.GetTrack(this.Porogs_tableLayoutPanel.Controls, i);
        if (track != null) track.Visible = visibility;
        if (visibility) counterVisiblePorogs++;
      }
      int counterVisibleGains = 0;
      for (var i = 0; i < cfg.Gains.Length; i++)
      {
        var visibility = cfg.Gains[i] != 0.0f;
        var track = this.GetTrack(this.Gains_tableLayoutPanel.Controls, i);
        if (track != null) track.Visible = visibility;
        if (visibility) counterVisibleGains++;
      }
      // A group box is hidden when none of its entries were visible.
      this.Porogs_groupBox.Visible = counterVisiblePorogs > 0;
      this.Gains_groupBox.Visible = counterVisibleGains > 0;
    }

    private void v3GainPorogTrackControl1_ValueChanged(object sender, System.EventArgs e)
    {
      if (this.IsDisposed) return;
      if (!(sender is V3GainPorogTrackControl)) return;
      var ctrl = sender as V3GainPorogTrackControl;
      // Track numbers are zero-based and the command index is one-based: a threshold track
      // numbered 2 set to 1.5 becomes SetFromNaborPorog, 3, 1.5m.
      var cmd = new Brideno.RegCommand(
          ctrl.Type == GainPorogType.Porog ? RegCommandType.SetFromNaborPorog : RegCommandType.SetFromNaborGain,
          ctrl.GainPorogNumber + 1, (decimal)ctrl.Value);
      if (V3 != null)
        if (V3 == Registrator.Current)
          Registrator.SendRegComand(cmd, this);
    }
  }
}
