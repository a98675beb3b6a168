/*
 * Supplies the fixed BG-mode calibration settings by overriding MndCalibHelper's read-only
 * properties: operator instruction and prompt texts, device mode, cycle, and the allowed range of
 * the calibration coefficient. Each getter returns a constant, so nothing is computed and no state
 * is kept.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
  public class BG_MndCalib : MndCalibHelper
  {
    public override string Instruction {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
        // The operator guide converts the BG dose rate shown in the status bar to diR, divides 0.9
        // μGy/h by it, and lets the result be scaled by 10, 15, 100 or more for easier reading.
        return "▌测量测试源后，状态栏会给出一个BG剂量率，用BG剂量率换算：\n1μGy=(1÷2.58)μC/Kg=(1000÷2.58)mC/Kg=（87÷2.58）diR,\n市场上卖的0.9μGy/小时的自发光手表，相当于67diR/小时，\n标定公式是：0.9μGy/h÷BG剂量率=\nm÷BG剂量率换算出的diR数,然后得到一个数值，\n方便阅读可以按10、15、100倍放大或者更大。N";
                      }
    }
    public override bool RepeatSens {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return false; } }
    public override string SensErrComm {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return "测量值小于1倍BG，请将计数灌满有机玻璃片，重试"; } }
    public override string StartSensComm {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return "请将测试源(例如：计数灌)给荧光体充电，放满待测物的试件盘（有机玻璃片）放入测量位置，关闭仪表,盖紧暗室盖，测量老化..."; } }
    public override MndDevType Mode {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return MndDevType.BG; } }
    public override decimal Cycle {
      // Built from raw 96-bit integer parts with a scale of 26, so the value is that integer
      // divided by 10^26.
      [MethodImpl(MethodImplOptions.NoInlining)] get { return new decimal(894784853, -819591186, 1807003620, false, 26); } }
    public override string Name {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return ""; } }
    public override string ParamName {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return ""; } }
    public override string ParamComm {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return "γ断面BG校核系数"; } }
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
        // Together with ParamMin, this limits the coefficient to the range 0 to 1,200,000.
        return new decimal(1200000);
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public BG_MndCalib()
    {
    }
  }
}
