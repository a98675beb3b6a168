using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registrators
{
    /// <summary>
    /// Тест регистратора: последний принятый кадр (тестовые данные) и последний обработанный кадр.
    /// </summary>
    public class FileTestForm : Form
    {
        private readonly TextBox Test_textBox;
        private readonly TextBox Data_textBox;

        public FileTestForm(Registrator registrator)
        {
            Registrator = registrator;
            Test_textBox = NewBox();
            Data_textBox = NewBox();
            var split = new SplitContainer() { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(Test_textBox);
            split.Panel2.Controls.Add(Data_textBox);
            Controls.Add(split);
            Text = "Device test".Loc("Тест прибора") + (registrator != null ? " - " + registrator.GetType().Name : "");
            ClientSize = new System.Drawing.Size(720, 420);
            FormClosed += (s, e) =>
            {
                if (Registrator == null) return;
                Registrator.TestDataReceived -= OnDataReceived;
                Registrator.DataReceived -= OnPrecessedDataReceived;
            };
        }

        public Registrator Registrator { get; }

        private static TextBox NewBox() => new TextBox()
        {
            Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false,
            Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9f)
        };

        /// <summary>
        /// Текст кадра: счётчик, глубина, напряжение/ток, реле, каналы A и B
        /// </summary>
        public static string FrameText(IRegdata d)
        {
            if (d == null) return "";
            var sb = new StringBuilder();
            sb.AppendLine("Counter: " + d.Counter);
            sb.AppendLine("Depth, cm: " + d.DepthCM);
            sb.AppendLine("U: " + d.U + "  I: " + d.I);
            sb.AppendLine("Rele: " + d.Rele + "  Nabeg: " + d.Nabeg + "  MM: " + d.MM);
            if (d.DataA != null) sb.AppendLine("A[" + d.DataA.Length + "]: " + string.Join(" ", d.DataA.Select(v => v.ToString())));
            if (d.DataB != null) sb.AppendLine("B[" + d.DataB.Length + "]: " + string.Join(" ", d.DataB.Select(v => v.ToString())));
            return sb.ToString();
        }

        private void ShowFrame(TextBox box, DataReceiveEventArgs e)
        {
            if (IsDisposed || e == null) return;
            string txt = FrameText(e.Data) + (e.FramesLost > 0 ? "Frames lost: " + e.FramesLost + Environment.NewLine : "");
            if (InvokeRequired)
                BeginInvoke(new Action(() => box.Text = txt));
            else
                box.Text = txt;
        }

        public void OnDataReceived(object sender, DataReceiveEventArgs e) => ShowFrame(Test_textBox, e);

        public void OnPrecessedDataReceived(object sender, DataReceiveEventArgs e) => ShowFrame(Data_textBox, e);
    }
}
