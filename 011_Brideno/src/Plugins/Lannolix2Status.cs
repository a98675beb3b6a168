using System.Collections.Generic;
using System.IO;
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
    bool recording;
    public Lannolix2Status()
    {
    }

    public override void RegistratorDisconnected()
    {
      // The form refuses a user's close only while a registrator is connected; it goes with the connection.
      if (plugForm != null) plugForm.Close();
      plugForm = null;
    }


    private void ResetInfoTable()
    {
    }

    public override void StartRegistring()
    {
      if (plugForm == null || plugForm.IsDisposed) plugForm = new Lannolix2StatusForm();
      plugForm.Show();
    }
    public override void StopRegistring()
    {
    }

    public override void StartRecord()
    {
      zones = new List<DepthMT>();
      recording = true;
      if (plugForm != null) plugForm.StartRecord();
    }
    public override void StopRecord()
    {
      recording = false;
      if (plugForm != null) plugForm.StopRecord();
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


    /// <summary>
    /// The zones go into the interval as the MT_ZONES tag that the flash readers take back: zone, depth in cm
    /// and OLE date per record, as AMK2000SKU and FlashZonesRecorder write it.
    /// </summary>
    public override void WritingInterval(string fileName, Registration.IntervalInfo info, Registration.RecSession session)
    {
      if (zones == null || zones.Count == 0) return;
      var ms = new MemoryStream();
      var bw = new BinaryWriter(ms);
      foreach (DepthMT z in zones)
      {
        bw.Write(z.RecZone);
        bw.Write(z.Depth);
        bw.Write(z.Time.ToOADate());
      }
      info.Tag.Add(new Registration.BinaryTag(ZonesTagName, ms.ToArray()));
    }


    public override void RegDataReceived(RegData raw)
    {
      if (plugForm != null && !plugForm.IsDisposed) plugForm.SetData(raw);
    }

    /// <summary>
    /// While recording, a frame the MT answered keeps its record zone (word 1 low, word 2 high, as the status
    /// form reads it) with the depth.
    /// </summary>
    public override void ChannelsCalculated(RegistredData data, RegData raw)
    {
      if (recording && Lannolix2AutoStatus.ReceiveOK(raw))
        zones.Add(new DepthMT(raw.DataB[1] | (raw.DataB[2] << 16), raw.DepthCM, data.Time));
    }

    #endregion
  }
}
