using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// Терминал регистратора Горизонталь: строка команды уходит регистратору, через секунду
    /// показывается его ответ.
    /// </summary>
    public class HorizTerminalForm : Form
    {
        readonly HorizRegistrator Horiz;
        readonly TextBox Cmd_textBox = new TextBox() { Dock = DockStyle.Fill };
        readonly Button Send_button = new Button() { Text = "Send".Loc("Отправить"), Dock = DockStyle.Right, Width = 90 };
        readonly TextBox Ans_textBox = new TextBox() { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };

        public HorizTerminalForm(HorizRegistrator h)
        {
            Horiz = h;
            var top = new Panel() { Dock = DockStyle.Top, Height = 26 };
            top.Controls.Add(Cmd_textBox);
            top.Controls.Add(Send_button);
            Controls.Add(Ans_textBox);
            Controls.Add(top);
            AcceptButton = Send_button;
            Send_button.Click += Send_button_Click;
            Text = "Terminal".Loc("Терминал");
            ClientSize = new System.Drawing.Size(500, 300);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Ничего не делает, если регистратора нет или он не подключен.
        /// </summary>
        private async void Send_button_Click(object sender, EventArgs e)
        {
            if (Horiz != null && Horiz.RegConnected)
            {
                try
                {
                    Send_button.Enabled = false;
                    Ans_textBox.Text = "CMD: " + Cmd_textBox.Text + "\r\n";
                    Horiz.SendStringToReg(Cmd_textBox.Text);
                    await Task.Delay(1000);
                    Ans_textBox.Text += Horiz.ReadStringFromReg();
                }
                finally
                {
                    Send_button.Enabled = true;
                }
            }
        }
    }
}
