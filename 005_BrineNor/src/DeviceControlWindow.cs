using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms.Integration;
using Brideno;
using Brideno.Controls.Registrators;

namespace BrineNor
{
    /// <summary>
    /// Окно управления прибором: DeviceControlControl, команды уходят текущему регистратору (как
    /// DeviceControlDlg).
    /// </summary>
    public class DeviceControlWindow : Window
    {
        private readonly DeviceControlControl DeviceControl;

        public DeviceControlWindow(PriborCommandCollecton commands, Dictionary<string, string> lastCommands, Dictionary<string, decimal> values)
        {
            DeviceControl = new DeviceControlControl();
            DeviceControl.SetCommands(commands, lastCommands, values);
            DeviceControl.DeviceControlCommand += (s, e) =>
                Registrator.SendRegComand(new RegCommand(RegCommandType.DeviceControl) { Param = e.Command }, this);
            Registrator.GlobalRegComand += DeviceControl.OnGlobalRegCmd;
            Closed += (s, e) => Registrator.GlobalRegComand -= DeviceControl.OnGlobalRegCmd;
            Content = new WindowsFormsHost() { Child = DeviceControl };
            Title = "Device control".Loc("Управление прибором");
            Width = 320;
            Height = 420;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
