using System;
using System.Linq;

namespace Brideno.Plugins;

/// <summary>
/// Плагин для работы с КИС прибором типа MS#.
/// </summary>
public class KIStoMS : BasePlugin
{
    /// <summary>
    /// Static, so it holds the control created most recently by any instance.
    /// </summary>
    private static KIStoMSControl _mainControl = default!;
    private int? _cntBytes;

    /// <summary>
    /// Получить объект управляющий вкладкой.
    /// </summary>
    /// <returns>Объект управляющий вкладкой.</returns>
    public override object GetSidePanelControl()
    {
        _mainControl = new KIStoMSControl { Cfg = PriborConfig };
        return _mainControl;
    }

    /// <summary>
    /// Активировать плагин.
    /// </summary>
    /// <param name="argument">Аргумент загрузки плагина.</param>
    /// <param name="plt">Данные о планшете.</param>
    /// <param name="cfg">Конфигурация прибора.</param>
    public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
    {
        base.Activate(argument, plt, cfg);
        var cnt = 0;
        var cnl = cfg.Chanels.FirstOrDefault(c => c.ChanelName == "166758");
        if (cnl == null) return;
        // Strips any leading or trailing 'k' and 'b' characters before parsing, so a source such
        // as "k12b" yields 12 and _cntBytes becomes 11.
        if (int.TryParse(cnl.ChanelSource.Trim('k', 'b'), out cnt))
            _cntBytes = cnt - 1;
    }

    /// <summary>
    /// Получена порция данных. Тут же проводится обработка для отображения.
    /// </summary>
    /// <param name="raw">Данные регистрации.</param>
    public override void RegDataReceived(RegData raw)
    {
        base.RegDataReceived(raw);
        if (!raw.HasNewData) return;
        // Data that arrives before the side panel has been created is not shown.
        if (_mainControl == null) return;
        // Without a parsed channel count the offset falls back to three words before the end: a
        // 10-word buffer gives 7.
        var fz = _cntBytes.HasValue ? _cntBytes.Value : raw.DataB.Length - 3;
        _mainControl.SetData(raw.DataB, fz);
    }
}
