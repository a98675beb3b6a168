using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Plugins
{
  public class Lannolix2Status : BasePlugin
  {
    /// <summary>
    /// Static, so every Lannolix2Status instance shares this one form reference rather than owning its
    /// own.
    /// </summary>
    static Lannolix2StatusForm plugForm;

    bool notConnected;
    public Lannolix2Status()
    {
    }

    public override void RegistratorDisconnected()
    {
    }


    private void ResetInfoTable()
    {
    }

    public override void StartRegistring()
    {
    }
    public override void StopRegistring()
    {
    }

    public override void StartRecord()
    {
    }
    public override void StopRecord()
    {
    }


    /// <summary>
    /// Public const values are copied into referencing assemblies at compile time, so changing this
    /// text requires rebuilding those callers.
    /// </summary>
    public const string ZonesTagName = "MT_ZONES";

    #region Вызываемые методы

    string currentFileName;
    RegData rd;
    int intervalCount;

    List<DepthMT> zones;


    public override void WritingInterval(string fileName, Registration.IntervalInfo info, Registration.RecSession session)
    {
    }


    public override void RegDataReceived(RegData raw)
    {

    }

    public override void ChannelsCalculated(RegistredData data, RegData raw)
    {
    }

    #endregion
  }
}
