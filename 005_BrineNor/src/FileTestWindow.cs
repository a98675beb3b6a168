using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Brideno;
using Brideno.Dialogs.Registrators;

namespace BrineNor
{
    /// <summary>
    /// Тест регистратора: последний принятый кадр (тестовые данные) и последний обработанный кадр,
    /// как в FileTestForm.
    /// </summary>
    public class FileTestWindow : Window
    {
        private readonly TextBox Test_textBox = NewBox();
        private readonly TextBox Data_textBox = NewBox();

        public FileTestWindow(Registrator registrator)
        {
            Registrator = registrator;
            var grid = new UniformGrid() { Columns = 2 };
            grid.Children.Add(Test_textBox);
            grid.Children.Add(Data_textBox);
            Content = grid;
            Title = "Device test".Loc("Тест прибора") + (registrator != null ? " - " + registrator.GetType().Name : "");
            Width = 720;
            Height = 420;
            Closed += (s, e) =>
            {
                if (Registrator == null) return;
                Registrator.TestDataReceived -= OnTestDataReceived;
                Registrator.DataReceived -= OnProcessedDataReceived;
            };
        }

        public Registrator Registrator { get; }

        private static TextBox NewBox() => new TextBox()
        {
            IsReadOnly = true, FontFamily = new FontFamily("Courier New"), TextWrapping = TextWrapping.NoWrap,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        };

        private void ShowFrame(TextBox box, DataReceiveEventArgs e)
        {
            if (e == null) return;
            string txt = FileTestForm.FrameText(e.Data) + (e.FramesLost > 0 ? "Frames lost: " + e.FramesLost + Environment.NewLine : "");
            Dispatcher.BeginInvoke(new Action(() => box.Text = txt));
        }

        public void OnTestDataReceived(object sender, DataReceiveEventArgs e) => ShowFrame(Test_textBox, e);

        public void OnProcessedDataReceived(object sender, DataReceiveEventArgs e) => ShowFrame(Data_textBox, e);
    }
}
