namespace Brideno.Plugins;

using System.Windows.Forms;

/// <summary>
/// Класс, реализующий запись на канал АК8
/// </summary>
public class DialogAK8 : DialogAKSH
{
    /// <summary>
    /// Метод, возвращающий экземпляр WinForms компонента, выводимого на левой панели
    /// </summary>
    public override object GetSidePanelControl()
    {
        // Sends the eight-channel command instead of the base "DLTSH".
        Registrator.SendRegComand(new RegCommand("DLTAK8"), this);

        DialogAKSHControl = new DialogAKSHControl();

        // Switches the shared control into its eight-channel mode.
        DialogAKSHControl.SetMode(true);

        return DialogAKSHControl;
    }
    public override void AfterSetAsm(Registration.Planshet plt, PriborConfig cfg, Registration.Asm asm)
    {
        base.AfterSetAsm(plt, cfg, asm);

        Registrator.SendRegComand(new RegCommand("DLTAK8"), this);
    }

}
