/*
 * Loads a calibration for a Kaskad instrument module through a native library before registration
 * starts. Activate must run first: after the base class parses the arguments, it reads the class
 * name, the device address and the module name from them. StartRegistring then builds the
 * calibration file path from that class name, looks up the instrument number for the module and
 * records whether the native call accepted the file.
 */
using Brideno.Plugins;
using Brideno.Registration;
using System;
using System.IO;

namespace Brideno.Plugins
{
  public class KaskadEL7R : KaskadDllBase
  {
    private int address;
    /// <summary>
    /// Reset to false at each StartRegistring call and set true only when CalcClbKoef returns 0.
    /// </summary>
    private bool calibrationLoaded;
    private string[] channelNames;

    public override int ToolAdress
    {
      get
      {
        return 61716;
      }
    }

    public KaskadEL7R()
    {
      this.address = 9549;
      this.channelNames = new string[13]
      {
        "Провод – 3.3, ПГ-50.3, ГТ-25.3",
        " Фаза.3.3,  д  = 200 мм - ASU/100",
        "Фаза, трехфазный конечный регулятор (250 кВА)",
        "Фаза. Противорадужный экран, 6кВ.",
        " Первичная обмотка", " провод – провод-3. Выходной", "Гибридный трансформатор Удл Н",
        "Транспозиция  Фаза – 3.3, ПГ 50.3, 27 витков, материал провода НБА-П",
        " Фаза.6.0,  д  = 250 мм - ASU/100", "Трансформатор АСГЛ-ц 630/6(10)У-О-У-13",
        "Трансформатор АСГЛ-ц 630/6-1,2(3,15)У-0-У-13", "Трансформатор ОСГЛ 1.5кВт", "Сердечник"
      };
    }

    public override void Activate(
      string argument,
      Planshet plt,
      PriborConfig cfg)
    {
      base.Activate(argument, plt, cfg);
      base.ClsName = "<unreadable>";
      // The class name is replaced only when the parameter's value ends, ignoring case, with the
      // key text itself; otherwise the base value stays.
      if (base.ArgParams.ContainsKey("СетьЭталон") && base.ArgParams["СетьЭталон"].ToLower().EndsWith("СетьЭталон".ToLower()))
        base.ClsName = base.ArgParams["СетьЭталон"].Trim();
      int result;
      // A missing or non-integer value keeps the constructor default of 9549.
      if (base.ArgParams.ContainsKey("Адрес") && int.TryParse(base.ArgParams["Адрес"], out result))
        this.address = result;
      if (base.ArgParams.ContainsKey("КоеффВр"))
        base.ModuleName = base.ArgParams["КоеффВр"].Trim();
    }

    [System.Runtime.InteropServices.DllImport("CalcEL7R.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    private static extern int CalcClbKoef(
      string fname,
      int adr,
      int iskId);

    [System.Runtime.InteropServices.DllImport("CalcEL7R.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    private static extern unsafe void CalcFrame(ushort* pr, float* res);

    public override void StartRegistring()
    {
      base.StartRegistring();
      string number1 = base.Planshet.PriborNumber.GetNumber(base.ModuleName);
      int result = 0;
      this.calibrationLoaded = false;
      // No separator is inserted, so ConstPath must end with one for the ClsName from Activate to
      // become a file name.
      string RegistryPath = RegPaths.ConstPath + base.ClsName;
      // A non-numeric instrument number returns without any message, leaving calibrationLoaded
      // false.
      if (!int.TryParse(number1, out result))
        return;
      if (!File.Exists(RegistryPath))
      {
        this.SentTextMessage(base.ModuleName, "<unreadable>" + RegistryPath, NotifyIconType.Error);
        return;
      }
      // Any non-zero result counts as failure and is reported together with the number.
      int FileType = KaskadEL7R.CalcClbKoef(RegistryPath, result, 0);
      this.calibrationLoaded = FileType == 0;
      if (this.calibrationLoaded)
        return;
      this.SentTextMessage(base.ModuleName, "<unreadable>" + RegistryPath + "<unreadable>" + result.ToString(), NotifyIconType.Error);
    }
  }
}
