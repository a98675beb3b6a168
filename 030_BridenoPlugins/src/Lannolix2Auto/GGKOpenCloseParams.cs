/*
 * Two OpenCloseParams subclasses that decode a module's open/close state and motor status from one
 * word of RegData.DataB, at a fixed index plus DataOffset. When that index lies past the end of
 * the array, they report Intermediate and motor off. GGKOpenCloseParams also has a ГГК-73 mode,
 * switched by SetPlanshetName. The mode changes the word index, the Rele value and the hex codes
 * inserted into the motor command strings. SetPlanshetName must run before those members are read;
 * otherwise the default mode applies.
 */
using System;

namespace Brideno.Plugins.Lannolix2Auto
{
  public class GGKLPOpenCloseParams : OpenCloseParams
  {
    /// <summary>
    /// Reads bits 8–9 of word 10+DataOffset: 2 gives Closed and 1 gives Opened, while 0, 3 or an
    /// out-of-range index give Intermediate. Example: 0x0200 gives (0x0200&gt;&gt;8)&amp;3 = 2, so
    /// Closed.
    /// </summary>
    public override OpenCloseState GetState(RegData rd)
    {
      int shift = 10 + DataOffset;
      if (shift < rd.DataB.Length)
      {
        int relstate = rd.DataB[shift] >> 8 & 3;
        if (relstate == 2)
          return OpenCloseState.Closed;
        if (relstate == 1)
          return OpenCloseState.Opened;
      }
      return OpenCloseState.Intermediate;
    }

    /// <summary>
    /// Bit 10 of the same word is active-low, so the motor counts as on when it is clear; 0x0400
    /// gives off.
    /// </summary>
    public override bool IsMotorOn(RegData rd)
    {
      int shift = 10 + DataOffset;
      if (shift >= rd.DataB.Length)
        return false;
      int def = (rd.DataB[shift] >> 10) & 1;
      return def == 0;
    }

    public override string ModuleName
    {
      get { return "МАГИС-ГГК-ЛП"; }
    }
  }

  public class GGKOpenCloseParams : OpenCloseParams
  {
    private bool ggk73mode = false;

    /// <summary>
    /// Claims entries whose planshet name, upper-cased, equals the ГГК-73 name exactly; anything
    /// else is left to the base rule.
    /// </summary>
    public override bool IsMyEntry(AsmAutoDetectEntry e)
    {
      if (e.PltEntry != null &&  e.PltEntry.Planshet.Name.ToUpper() == "МАГИС-ГГК-73")
        return true;
      return base.IsMyEntry(e);
    }

    /// <summary>
    /// In ГГК-73 mode a fixed constant replaces the base value.
    /// </summary>
    public override int Rele
    {
      get
      {
        if (ggk73mode)
          return 0x22A01;          
        return base.Rele;
      }
    }

    /// <summary>
    /// Adress is rendered in lowercase hex without padding, e.g. 26 becomes "0x1a", followed by the
    /// mode- and action-dependent code from cmdMotorOn.
    /// </summary>
    public override string MotorOnCmd
    {
      get
      {
        return "VulcanComandB 0xC6 0x2 0x0 0x0 0x" + Convert.ToString(Adress, 16) + " 0x1 " +  cmdMotorOn + " 0xFF 0x01";
      }
    }

    public override string MotorOffCmd
    {
      get
      {
        return "VulcanComandB 0xC6 0x2 0x0 0x0 0x" + Convert.ToString(Adress, 16) + " 0x1 " + cmdMotorOff + " 0xFF 0x01";
      }
    }

    /// <summary>
    /// Chosen by Action; in default mode opening and closing share one code, and only ГГК-73 mode
    /// distinguishes them.
    /// </summary>
    private string cmdMotorOn
    {
      get
      {
        if (Action == OpenCloseAction.Открытие)
          return cmdMotorOnOpen;
        else
          return cmdMotorOnClose;
      }
    }

    private string cmdMotorOnOpen
    {
      get
      {
        if (!ggk73mode)
          return "0xA2";
        else
          return "0xA8";
      }
    }

    private string cmdMotorOnClose
    {
      get
      {
        if (!ggk73mode)
          return "0xA2";
        else
          return "0xA9";
      }
    }

    private string cmdMotorOff
    {
      get
      {
        if (!ggk73mode)
          return "0xA4";
        else
          return "0xAA";
      }
    }

    /// <summary>
    /// Mode is on when the upper-cased name ends with "ГГК-73", so any prefix matches, unlike the
    /// exact comparison in IsMyEntry.
    /// </summary>
    public override void SetPlanshetName(string name)
    {
      ggk73mode = name.ToUpper().EndsWith("ГГК-73");
      base.SetPlanshetName(name);
    }

    private int Shift
    {
      get
      {
        if (!ggk73mode)
          return 5;
        else
          return 6;
      }
    }

    /// <summary>
    /// Bit 0 is tested first, so a clear bit 0 means Closed whatever bit 1 holds. Examples: 0b10
    /// gives Closed, 0b01 gives Opened, and 0b11 gives Intermediate.
    /// </summary>
    public override OpenCloseState GetState(RegData rd)
    {
      if (Shift + DataOffset < rd.DataB.Length)
      {
        int state = rd.DataB[Shift + DataOffset];
        if ((state & 1) == 0)
          return OpenCloseState.Closed;
        if (((state >> 1) & 1) == 0)
          return OpenCloseState.Opened;
      }
      return OpenCloseState.Intermediate;
    }

    /// <summary>
    /// Bit 2 of the same word is active-low: clear means the motor is on.
    /// </summary>
    public override bool IsMotorOn(RegData rd)
    {
      int shift = Shift + DataOffset;
      if (shift >= rd.DataB.Length)
        return false;
      int def = (rd.DataB[shift] >> 2) & 1;
      return def == 0;
    }

    public override string ModuleName
    {
      get { return "МАГИС-ГГК-П"; }
    }
  }
}
