namespace Brideno.Plugins;

using Brideno.Registration;
using System.Windows.Forms;

/// <summary>
/// Класс плагина, управляющий записью диалогового режима по акустике
/// для старых файлов первые 2 каналаистории, со сдвигом 8 дБ, по умолчанию, 3 канал - хвост эхо
/// для новых - инженерный режим + 2 канала для ак8
/// </summary>
public class DialogAKSH : BasePlugin
{
    // контрол, обеспечивающий интерфейт выбора каналов
    protected static DialogAKSHControl DialogAKSHControl;

    // указатель на текущий экземпляр
    public static DialogAKSH Current;

    /// <summary>
    /// Метод, возвращающий экземпляр WinForms компонента, выводимого на левой панели
    /// </summary>
    public override object GetSidePanelControl()
    {
        Registrator.SendRegComand(new RegCommand("DLTSH"), this);

        // The static field is shared with DialogAK8, so whichever panel was created last is the
        // one stored.
        DialogAKSHControl = new DialogAKSHControl();

        return DialogAKSHControl;
    }
    public override void AfterSetAsm(Planshet plt, PriborConfig cfg, Registration.Asm asm)
    {
        base.AfterSetAsm(plt, cfg, asm);

        Registrator.SendRegComand(new RegCommand("DLTSH"), this);
    }

    public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
    {
        base.Activate(argument, plt, cfg);

        // Set only after base activation succeeds, so Current points at the active plugin.
        Current = this;
    }

    public void SetTrackVisible(bool[] tr)
    {
        // пробег по номерам каналов в дорожках со звуком

        int start = 0;
        // Road numbers count from 1, so subtracting 1 gives the list index; with the first
        // acoustic track on road 3, start is 2 and tr[0] drives Roads[2].
        if (Planshet.Acoustics.Count > 0)
            start = Planshet.Acoustics[0].Road - 1;

        // Flags beyond the remaining roads are ignored, and roads beyond the flag array keep their
        // current visibility.
        for (int i = 0; i < Planshet.Roads.Count - start; i++)
        {
            if (i >= tr.Length)
                break;

            Planshet.Roads[i + start].Visible = tr[i];
        }

        // Reorder after visibility changes, before the main panel is redrawn.
        Planshet.Roads.OrderRoads();

        SendReRenderMainPanel();
    }
}
