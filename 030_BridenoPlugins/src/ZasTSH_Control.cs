using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel of ZAZ_TSH42: chooses the recording mode of the current tool.
    /// </summary>
    public class ZasTSH_Control : UserControl
    {
        public ZasTSH_Control()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true };
            foreach (ZasRecMode mode in Enum.GetValues(typeof(ZasRecMode)))
            {
                RadioButton button = new RadioButton
                {
                    AutoSize = true,
                    Text = EnumTypeConverter.GetEnumName(mode),
                    Checked = ZAZ_TSH42.Current != null && ZAZ_TSH42.Current.RecMode == mode
                };
                ZasRecMode buttonMode = mode;
                button.CheckedChanged += (s, e) =>
                {
                    if (button.Checked && ZAZ_TSH42.Current != null)
                        ZAZ_TSH42.Current.RecMode = buttonMode;
                };
                panel.Controls.Add(button);
            }
            Controls.Add(panel);
            Height = 30;
        }
    }
}
