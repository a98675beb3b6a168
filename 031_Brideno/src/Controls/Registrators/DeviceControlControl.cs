using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Controls.Registrators
{
    /// <summary>
    /// Панель управления прибором: команды конфигурации, по группе на рамку. Команда без значения -
    /// кнопка; числовая команда - поле значения с кнопкой. Последняя команда группы выделена.
    /// </summary>
    public class DeviceControlControl : UserControl
    {
        private readonly FlowLayoutPanel Groups_panel;
        private readonly Dictionary<PriborCommand, Button> Buttons = new Dictionary<PriborCommand, Button>();
        private Dictionary<string, string> LastCommands = new Dictionary<string, string>();
        private Dictionary<string, decimal> Values = new Dictionary<string, decimal>();

        /// <summary>
        /// Выбрана команда
        /// </summary>
        public event EventHandler<DeviceControlCommandEventArgs> DeviceControlCommand;

        public DeviceControlControl()
        {
            Groups_panel = new FlowLayoutPanel() { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            Controls.Add(Groups_panel);
            Size = new Size(320, 400);
        }

        public void SetCommands(PriborCommandCollecton commands, Dictionary<string, string> lastCommands, Dictionary<string, decimal> values)
        {
            LastCommands = lastCommands ?? new Dictionary<string, string>();
            Values = values ?? new Dictionary<string, decimal>();
            Buttons.Clear();
            Groups_panel.Controls.Clear();
            foreach (var group in commands.GroupBy(c => c.Group ?? ""))
            {
                var box = new GroupBox() { Text = group.Key, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Width = 290 };
                var flow = new FlowLayoutPanel() { Dock = DockStyle.Fill, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, MaximumSize = new Size(280, 0) };
                foreach (var cmd in group)
                {
                    var button = new Button() { Text = cmd.CommandName, AutoSize = true, Tag = cmd };
                    if (cmd.IsNumeric)
                    {
                        var valueUpDown = new NumericUpDown() { Minimum = cmd.MinValue, Maximum = Math.Max(cmd.MinValue, cmd.MaxValue), DecimalPlaces = 2, Width = 90 };
                        decimal val = Values.ContainsKey(cmd.CommandName) ? Values[cmd.CommandName] : cmd.LastValue ?? cmd.DefaultValue;
                        valueUpDown.Value = Math.Max(valueUpDown.Minimum, Math.Min(valueUpDown.Maximum, val));
                        flow.Controls.Add(valueUpDown);
                        button.Click += (s, e) =>
                        {
                            cmd.LastValue = valueUpDown.Value;
                            Values[cmd.CommandName] = valueUpDown.Value;
                            OnCommand(cmd);
                        };
                    }
                    else
                        button.Click += (s, e) => OnCommand(cmd);
                    Buttons[cmd] = button;
                    flow.Controls.Add(button);
                }
                box.Controls.Add(flow);
                Groups_panel.Controls.Add(box);
            }
            MarkLast();
        }

        private void OnCommand(PriborCommand cmd)
        {
            DeviceControlCommand?.Invoke(this, new DeviceControlCommandEventArgs() { Command = cmd, Name = cmd.CommandName });
        }

        /// <summary>
        /// Выделяет последние команды групп (LastCommands: группа - имя команды)
        /// </summary>
        public void MarkLast()
        {
            foreach (var pair in Buttons)
            {
                bool last = LastCommands.TryGetValue(pair.Key.Group ?? "", out var name) && name == pair.Key.CommandName;
                pair.Value.Font = new Font(Font, last ? FontStyle.Bold : FontStyle.Regular);
            }
        }

        /// <summary>
        /// Команда прибору отправлена (в т.ч. из другого окна): обновить выделение
        /// </summary>
        public void OnGlobalRegCmd(object sender, RegCmdEventArgs e)
        {
            if (IsDisposed) return;
            if (InvokeRequired)
                BeginInvoke(new Action(MarkLast));
            else
                MarkLast();
        }
    }
}
