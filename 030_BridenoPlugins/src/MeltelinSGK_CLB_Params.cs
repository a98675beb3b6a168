/*
 * Holds calibration-device parameters as settable properties, each with a display caption; all but
 * the accumulation time carry the marker attribute. The constructor gives the two text fields
 * empty strings rather than null and starts accumulation at 60 seconds, leaving the numeric fields
 * at zero.
 */
using System.ComponentModel;

namespace Brideno.Plugins;

public class MeltelinSGK_CLB_Params
{
    [DisplayName("СПРАВОЧНАЯ ИНФОРМАЦИЯ")]
    [CLSItem]
    public string CMNT { get; set; }

    [CLSItem]
    [DisplayName("ТИП КАЛИБРОВОЧНОГО УСТРОЙСТВА")]
    public string TCTL { get; set; }

    [DisplayName("НОМЕР КАЛИБРОВОЧНОГО УСТРОЙСТВА")]
    [CLSItem]
    public ushort NSTC { get; set; }

    [DisplayName("ЭНЕРГЕТИЧЕСКОЕ РАЗРЕШЕНИЕ, %")]
    [CLSItem]
    public float ERES { get; set; }

    [DisplayName("ПАСПОРТНОЕ СОДЕРЖАНИЕ ТОРИЯ, PPM")]
    [CLSItem]
    public float THOR { get; set; }

    [CLSItem]
    [DisplayName("ПАСПОРТНОЕ СОДЕРЖАНИЕ УРАНА, PPM")]
    public float URAN { get; set; }

    [DisplayName("ПАСПОРТНОЕ СОДЕРЖАНИЕ КАЛИЯ, PPM")]
    [CLSItem]
    public float POTA { get; set; }

    [CLSItem]
    [DisplayName("ПАСПОРТНАЯ АКТИВНОСТЬ УСТРОЙСТВА, UR/H")]
    public float GRS { get; set; }

    [DisplayName("Время накопления, сек")]
    public double CLB_TIME { get; set; }

    public MeltelinSGK_CLB_Params()
    {
        CMNT = "";
        TCTL = "";
        // The value is in seconds, per the caption on CLB_TIME.
        CLB_TIME = 60.0;
    }
}
