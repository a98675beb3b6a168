using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno.Controls.Registrators;

namespace Brideno.Dialogs.Registrators
{
    /// <summary>
    /// Окно управления прибором: DeviceControlControl, команды уходят текущему регистратору.
    /// </summary>
    public class DeviceControlDlg : Form
    {
        private readonly DeviceControlControl DeviceControl;

        public DeviceControlDlg(PriborCommandCollecton commands, Dictionary<string, string> lastCommands, Dictionary<string, decimal> values)
        {
            DeviceControl = new DeviceControlControl() { Dock = DockStyle.Fill };
            DeviceControl.SetCommands(commands, lastCommands, values);
            DeviceControl.DeviceControlCommand += (s, e) =>
                Registrator.SendRegComand(new RegCommand(RegCommandType.DeviceControl) { Param = e.Command }, this);
            Registrator.GlobalRegComand += DeviceControl.OnGlobalRegCmd;
            FormClosed += (s, e) => Registrator.GlobalRegComand -= DeviceControl.OnGlobalRegCmd;
            Controls.Add(DeviceControl);
            Text = "Device control".Loc("Управление прибором");
            ClientSize = new System.Drawing.Size(320, 420);
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Изменилось состояние регистратора: обновить выделение команд
        /// </summary>
        public void OnUIChanged(object sender, EventArgs e)
        {
            DeviceControl.OnGlobalRegCmd(sender, null);
        }
    }
}
