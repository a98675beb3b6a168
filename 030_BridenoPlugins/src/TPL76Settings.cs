/*
 * Keeps a list of per-item settings, saved as XML under the user device settings path.
 * LoadOrCreate returns the stored copy when the file exists and loads; otherwise it builds a fresh
 * set of four default entries, which are written to disk only when Save is called.
 */
namespace Brideno.Plugins;

using System.IO;

public class TPL76Settings
{
    public TPLChSettingsItem[]  ChItems { get; set; }

    public static string    FileName => Path.Combine(RegPaths.UserDeviceSettingsPath, "TPL76.xml");

    public void Save() => this.SaveAsXml(TPL76Settings.FileName);

    public static TPL76Settings LoadOrCreate()
    {
        if (File.Exists(TPL76Settings.FileName))
        {
            var loaded = Utils.TryLoadFromXml<TPL76Settings>(TPL76Settings.FileName, false);
            // On a null result the code falls through to the defaults rather than returning null.
            if (loaded != null)
                return loaded;
        }

        var c = new TPL76Settings();
        // The first entry has Num 0, so the control shows only the three entries after it.
        c.ChItems = new TPLChSettingsItem[]
        {
            new TPLChSettingsItem { U = 0, I = 0, Delay_ms = 100 },
            new TPLChSettingsItem { U = 20, I = 60, Delay_ms = 500, Num = 1, Name = "Вакуум 20В" },
            new TPLChSettingsItem { U = 40, I = 90, Delay_ms = 500, Num = 2, Name = "Холостой ход" },
            new TPLChSettingsItem { U = 20, I = 60, Delay_ms = 500, Num = 3, Negative = true, Name = "Инверсия 20В" },
        };
        return c;
    }
}

/// <summary>
/// Plain get/set storage for one entry; Name starts as an empty string, so it is null only if set
/// to null.
/// </summary>
public class TPLChSettingsItem
{
    private int _U;
    public int U
    {
        get { return this._U; }
        set { this._U = value;  }
    }

    private int _I;
    public int I
    {
        get => _I;
        set
        {
            _I = value;
        }
    }

    private int _Delay_ms;
    public int Delay_ms
    {
        get => _Delay_ms;
        set
        {
            _Delay_ms = value;
        }
    }

    private bool _Negative;
    public bool Negative
    {
        get => _Negative;
        set
        {
            _Negative = value;
        }
    }

    private int _Num;
    public int Num
    {
        get => _Num;
        set
        {
            _Num = value;
        }
    }

    private string _Name = "";
    public string Name
    {
        get => _Name;
        set
        {
            _Name = value;
        }
    }
}
