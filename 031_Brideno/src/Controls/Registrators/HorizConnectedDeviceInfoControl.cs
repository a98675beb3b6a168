using System.Windows.Forms;

namespace Brideno.Controls.Registrators
{
    /// <summary>
    /// Shows what the Horiz module reports of the tool connected to it (HorizTestForm's device panel).
    /// </summary>
    public class HorizConnectedDeviceInfoControl : UserControl
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        public HorizConnectedDeviceInfoControl()
        {
            Controls.Add(list);
        }

        public void SetData(HorizConnectedDeviceInfo info)
        {
            list.BeginUpdate();
            list.Items.Clear();
            if (info != null)
            {
                list.Items.Add("Name: " + info.Name);
                list.Items.Add("ID: " + (info.StringAsID ? info.StringID : info.ID.ToString()));
                list.Items.Add("Serial: " + info.Serial + (info.Serial2 != 0 ? " / " + info.Serial2 : ""));
                list.Items.Add("Device found: " + info.DeviceFound);
                list.Items.Add("Settings found: " + info.SettingsFound);
                list.Items.Add("Assembly: " + info.AsmMode);
                list.Items.Add("Auth: " + info.Auth);
            }
            list.EndUpdate();
        }
    }
}
