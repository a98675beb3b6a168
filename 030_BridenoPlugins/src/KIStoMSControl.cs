using System;
using System.Windows.Forms;

namespace Brideno.Plugins;

/// <summary>
/// Вкладка КИС прибора типа MS#: the word at the KIS offset of each new frame, in decimal, hex
/// and bits.
/// </summary>
public class KIStoMSControl : UserControl
{
    private readonly Label valueLabel = new Label { Dock = DockStyle.Fill, Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 10F) };

    public KIStoMSControl()
    {
        Controls.Add(valueLabel);
        Size = new System.Drawing.Size(250, 80);
    }

    /// <summary>
    /// Конфигурация прибора.
    /// </summary>
    public PriborConfig Cfg { get; set; }

    /// <summary>
    /// Показать слово КИС из кадра.
    /// </summary>
    /// <param name="data">Кадр (DataB).</param>
    /// <param name="fz">Номер слова КИС в кадре.</param>
    public void SetData(ushort[] data, int fz)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new Action<ushort[], int>(SetData), data, fz);
            return;
        }
        if (fz < 0 || fz >= data.Length)
        {
            valueLabel.Text = "";
            return;
        }
        ushort word = data[fz];
        valueLabel.Text = string.Format("[{0}] {1} (0x{1:X4})\n{2}", fz, word, Convert.ToString(word, 2).PadLeft(16, '0'));
    }
}
