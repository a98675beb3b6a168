/*
 * Reuses the MND calibration settings for NNK mode. It inherits the cycle of 50, the 0 to 500,000
 * parameter range, the parameter name and the start prompt from MND_MndCalib, and replaces the
 * instruction, mode, name, parameter comment and error prompt.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;


namespace Brideno.Plugins
{
  public class NNK_MndCalib : MND_MndCalib
  {
    public override string Instruction {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
        // X times the measuring time is divided by 86 400, the number of seconds in a day.
        return "▌计算公式：(M ÷ 标准源单位刻度当量) ÷ (1 − (X×测量时间 ÷ 86 400))\n当前衰变倍率=(500 000÷ 标准源单位刻度当量) ÷ (1 − (17 859×120 ÷ 86 400))";
                      }
    }
    public override MndDevType Mode {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
        return MndDevType.NNK;
                           }
    }
    public override string Name {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return ""; } }
    public override string ParamComm {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return ""; } }
    public override string SensErrComm {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return "";
      } 
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public NNK_MndCalib()
    {
    }
  }
}
