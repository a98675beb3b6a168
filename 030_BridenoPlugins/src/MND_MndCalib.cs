/*
 * Defines the MND-mode "formula one" calibration as constant property overrides of MndCalibHelper:
 * instruction text, mode, a cycle of 50 and a parameter range of 0 to 500,000. NNK_MndCalib
 * derives from this class and inherits every value it does not override.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
  public class MND_MndCalib : MndCalibHelper
  {
    public override string Instruction {
      [MethodImpl(MethodImplOptions.NoInlining)] get {
        // The formula scales N by the known standard-source count divided by its current count X,
        // so with 500,000 known, X = 250,000 gives N × 500,000 × 2.
        return "▌衰变倍率计算公式：N×\n已知的衰变倍率 × 已知数量的标准源 × (标准源当前数量 ÷ 已知数量的标准源)\n当前衰变倍率=N×500 000×(500 000÷ X) ="; } }
    public override string Name {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
        return "公式一标定";
      }
    }
    public override string ParamName {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return ""; } }
    public override string ParamComm {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return ""; } }
    public override decimal ParamMin {
            [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return new decimal() + 0;
      }
    }
    public override decimal ParamMax {
            [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
            // The upper bound equals the 500,000 standard-source count used in the instruction
            // formula.
            return new decimal(500000);
      }
    }
    public override decimal Cycle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new decimal(50);
            }
    }
    public override MndDevType Mode {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
        return MndDevType.MND;
                           }
    }
    public override string StartSensComm {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return ""; } }
    public override string SensErrComm {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return ""; }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public MND_MndCalib()
    {
    }
  }
}
