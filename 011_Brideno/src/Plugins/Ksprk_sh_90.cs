/*
 * Holds ten settings as public get/set properties on an XmlSerrializedObject subclass: four int
 * Gain values, three int MinInt values and three decimal Err values.
 */
using System.Net.Sockets;
using System.Windows.Forms;
using Brideno.Plugins.UI;
using ObjectProtoPult;
using Brideno.UI;
using Brideno.Registration;
using Brideno.Devices;
using Brideno.Plugins.Prk_sh_90;

namespace Brideno.Plugins {
  public class Ksprk_sh_90_Config : XmlSerrializedObject {
    public int MZ_Gain { get; set; }
    public int BZ_Gain { get; set; }
    public int SZ_Gain { get; set; }
    public int SGK_Gain { get; set; }
    public int MinIntMZ { get; set; }
    public int MinIntSZ { get; set; }
    public int MinIntBZ { get; set; }
    public decimal ErrMZ { get; set; }
    public decimal ErrSZ { get; set; }
    public decimal ErrBZ { get; set; }

    /// <summary>
    /// Returns null on every call, not a new Ksprk_sh_90_Config.
    /// </summary>
    public override XmlSerrializedObject CreateNew() { return null; }
  }

}
