using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;

namespace Brideno.Registration.Print
{
    /// <summary>
    /// Печать планшета записанного сеанса по интервалам глубин (и в картинку): планшет рисуется
    /// PlanshetDrawExtentions в PNG и выводится постранично с отступами из Settings.
    /// </summary>
    public class RegPrinter
    {
        /// <summary>
        /// Состояние печати для окна печати (Text привязан к кнопке сообщения).
        /// </summary>
        public class PrintMessage : INotifyPropertyChanged
        {
            private string text = "";
            public string Text
            {
                get { return text; }
                set { text = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Text")); }
            }
            public event PropertyChangedEventHandler PropertyChanged;
        }

        private readonly RecSession session;
        private readonly IntervalInfo info;
        private int scale;
        private Bitmap pageSource;
        private int pageTop;

        /// <summary>Интервалы для печати; первый задаётся в окне печати.</summary>
        public List<DepthDiapason> diapasons = new List<DepthDiapason>();
        /// <summary>Печать идёт, пока флаг поднят; Stop снимает его.</summary>
        public bool doPrint;

        public RegPrinter(RecSession session, IntervalInfo info)
        {
            this.session = session;
            this.info = info;
            scale = Reg3Config.Instance.Scale;
            if (info.Diapason != null)
                diapasons.Add(new DepthDiapason(info.Diapason.Up, info.Diapason.Down));
        }

        public PrintSettings Settings { get; set; } = new PrintSettings();

        public PrintMessage Message { get; } = new PrintMessage();

        /// <summary>Печатает интервал в заданном масштабе.</summary>
        public void Print(DepthDiapason diap, int scale)
        {
            diapasons.Clear();
            diapasons.Add(diap);
            this.scale = scale;
            PrintStart(info.Planshet.Name);
        }

        /// <summary>
        /// Отправляет первый интервал на принтер; false, если печать не началась (текст ошибки в Message).
        /// </summary>
        public bool PrintStart(string title)
        {
            if (diapasons.Count == 0)
                return false;
            doPrint = true;
            try
            {
                using (PrintDocument doc = new PrintDocument())
                {
                    doc.DocumentName = title;
                    float dpi = doc.DefaultPageSettings.PrinterResolution.X > 0 ? doc.DefaultPageSettings.PrinterResolution.X : 300;
                    pageSource = Render(diapasons[0], scale, (int)Math.Round(dpi / 2.54));
                    pageTop = 0;
                    doc.PrintPage += PrintPage;
                    doc.Print();
                }
                Message.Text = "";
                return doPrint;
            }
            catch (Exception ex)
            {
                Message.Text = ex.Message;
                return false;
            }
            finally
            {
                pageSource?.Dispose();
                pageSource = null;
                doPrint = false;
            }
        }

        public void Stop()
        {
            doPrint = false;
        }

        /// <summary>Рисует интервал в файл картинки (PNG) с разрешением resolution точек на см.</summary>
        public void PrintToPicture(DepthDiapason diap, string fileName, int scale, int resolution)
        {
            UnitConvert uc = new UnitConvert(scale, resolution);
            int height = uc.DepthToPoints(diap.Down - diap.Up);
            PlanshetDrawingContext context = new PlanshetDrawingContext(info.Planshet, uc, session, (int)diap.Up, height);
            if (File.Exists(fileName))
                File.Delete(fileName);
            info.Planshet.SavePlanshetDrawingToPNG(fileName, context, diap);
        }

        private Bitmap Render(DepthDiapason diap, int scale, int resolution)
        {
            string file = Path.Combine(Path.GetTempPath(), "RegPrinter_" + Guid.NewGuid().ToString("N") + ".png");
            PrintToPicture(diap, file, scale, resolution);
            try
            {
                using (Bitmap b = new Bitmap(file))
                {
                    Bitmap bmp = new Bitmap(b);
                    bmp.SetResolution(resolution * 2.54f, resolution * 2.54f);
                    return bmp;
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            if (!doPrint)
            {
                e.Cancel = true;
                return;
            }
            // Page units are hundredths of an inch; the picture keeps its own resolution.
            Func<decimal, float> cm = v => (float)(v / 2.54m * 100);
            RectangleF area = new RectangleF(
                e.PageBounds.Left + cm(Settings.LeftMarginCm),
                e.PageBounds.Top + cm(Settings.TopMarginCm),
                e.PageBounds.Width - cm(Settings.LeftMarginCm) - cm(Settings.RightMarginCm),
                e.PageBounds.Height - cm(Settings.TopMarginCm) - cm(Settings.BottomMarginCm));
            float pxPerUnit = pageSource.VerticalResolution / 100f;
            int rows = Math.Min(pageSource.Height - pageTop, (int)(area.Height * pxPerUnit));
            int cols = Math.Min(pageSource.Width, (int)(area.Width * pxPerUnit));
            e.Graphics.DrawImage(pageSource,
                new RectangleF(area.Left, area.Top, cols / pxPerUnit, rows / pxPerUnit),
                new RectangleF(0, pageTop, cols, rows), GraphicsUnit.Pixel);
            pageTop += rows;
            e.HasMorePages = doPrint && pageTop < pageSource.Height;
        }
    }
}
