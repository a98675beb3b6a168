/*
 * Replaces only the time command of the base control. It sends the same addresses, but the time
 * value comes after two repeated 0x80 bytes rather than between them.
 */
using System.Windows.Forms;

namespace Brideno.Plugins
{
  public class StdSpecSumControl_v2 : StdSpecSumControl
  {
    public StdSpecSumControl_v2(PriborConfig cfg) : base(cfg)
    {
    }

    protected override void SendTimeCmd(int timeVal)
    {
      // The as cast yields null for other protocol types, and the method then returns without
      // sending.
      var pr = CFG.Author as FpgaBasedProtocol;
      if (pr == null) return;
      decimal v3Cmd = 0xC8, Fx = 0x0;
      decimal AdrANT = pr.RoundedPhase( Brideno.Common.LongBin(CFG.GetDecimal("Антенна_карта Номер карты","SPMNA.25.02")));
      decimal gekAdr = pr.RoundedPhase(Brideno.Common.LongBin(CFG.GetDecimal("Гек_карта Номер Адр","SPMNA.25.02")));

      decimal GekCmd = 0x80;
      
      ControlManager.SendBytes(v3Cmd, gekAdr, GekCmd, GekCmd, timeVal, 0xA8, AdrANT, Fx);
    }
  }
}
