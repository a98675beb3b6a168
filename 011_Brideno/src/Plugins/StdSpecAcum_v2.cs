/*
 * Uses StdSpecAcum unchanged except that its control sends a reordered time command.
 */
namespace Brideno.Plugins
{
  public class StdSpecAcum_v2 : StdSpecAcum
  {
    protected override StdSpecSumControl CreateControl()
    {
      return new StdSpecSumControl_v2(CFG) { Dock = System.Windows.Forms.DockStyle.Fill };
    }
  }
}
