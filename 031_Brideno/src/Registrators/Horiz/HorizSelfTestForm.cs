using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// Самодиагностика регистратора Горизонталь: тесты выполняются по очереди (обмен на это
    /// время приостановлен), у каждого строка с ходом и результатом; отчёт пишется в папку
    /// резервных копий. Отмена прерывает текущий тест.
    /// </summary>
    public class HorizSelfTestForm : Form
    {
        readonly HorizRegistrator Horiz;
        readonly HorizSelfTestEntry[] Tests;
        readonly ListView Tests_listView = new ListView() { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        readonly Button Run_button = new Button() { Text = "Run tests".Loc("Запустить тесты"), AutoSize = true };
        readonly Button Cancel_button = new Button() { Text = "Cancel".Loc("Отмена"), AutoSize = true, Enabled = false };
        bool Cancelation;
        HorizSelfTestEntry CurrentTest;

        /// <summary>
        /// Строка списка одного теста: ход в процентах, затем результат (красный при ошибке).
        /// </summary>
        class TestItem : ISelfTextItemControl
        {
            readonly ListViewItem Item;
            public TestItem(ListViewItem item) { Item = item; }
            public void SetProgress(int p) => Item.SubItems[1].Text = p + " %";
            public void SetRes(string res, bool ok)
            {
                Item.SubItems[1].Text = res;
                Item.ForeColor = ok ? System.Drawing.Color.Green : System.Drawing.Color.Red;
            }
        }

        public HorizSelfTestForm(HorizRegistrator horiz, HorizSelfTestEntry[] tests)
        {
            Horiz = horiz;
            Tests = tests;
            Tests_listView.Columns.Add("Test".Loc("Тест"), 300);
            Tests_listView.Columns.Add("Result".Loc("Результат"), 300);
            Run_button.Click += async (s, e) => await RunTests();
            Cancel_button.Click += (s, e) => { Cancelation = true; Cancel_button.Enabled = false; CurrentTest?.Cancel(); };
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36 };
            buttons.Controls.AddRange(new Control[] { Run_button, Cancel_button });
            Controls.Add(Tests_listView);
            Controls.Add(buttons);
            Text = "Self-test".Loc("Самодиагностика");
            ClientSize = new System.Drawing.Size(640, 400);
            StartPosition = FormStartPosition.CenterParent;
        }

        async Task RunTests()
        {
            Run_button.Enabled = false;
            Cancel_button.Enabled = true;
            Cancelation = false;
            var old = Horiz.SuspendExchange;
            Horiz.SuspendExchange = true;
            try
            {
                var report = new StringBuilder();
                report.AppendLine(StringExtentions.GetDateString());
                report.AppendLine("Start Autonomous Recorder Self-Test".Loc("Старт самодиагностики автономного регистратора"));
                report.AppendLine();
                Tests_listView.Items.Clear();
                foreach (var t in Tests)
                {
                    report.AppendLine(StringExtentions.GetDateString());
                    report.AppendLine(t.Desc);
                    CurrentTest = t;
                    var item = Tests_listView.Items.Add(new ListViewItem(new[] { t.Desc, "" }));
                    report.AppendLine(await t.RunTest(Horiz, new TestItem(item)));
                    report.AppendLine();
                    if (Cancelation)
                    {
                        report.AppendLine(StringExtentions.GetDateString());
                        report.AppendLine("Test canceled".Loc("Проверка отменена"));
                        break;
                    }
                }
                File.WriteAllText(Path.Combine(RegPaths.BackUpPath, $"[{StringExtentions.GetDateString(true)}] HorizSelfTest.log"), report.ToString(), Encoding.GetEncoding(1251));
            }
            finally
            {
                CurrentTest = null;
                Run_button.Enabled = true;
                Cancel_button.Enabled = false;
                Horiz.SuspendExchange = old;
            }
        }
    }
}
