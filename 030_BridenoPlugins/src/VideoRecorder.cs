using System;
using System.Windows.Forms;
using System.Drawing;
using Brideno;
using System.IO;
using Brideno.Registration;
using AnomalFounder;
using AnomalFounder.Avi;

namespace Brideno.Plugins
{
    /// <summary>
    /// Конфигурация видео-рекордера
    /// </summary>
    public class CompressorConfig : XmlSerrializedObject
    {
        /// <summary>
        /// Параметры компрессии видео
        /// </summary>
        public AVICOMPRESSOPTIONS_CLASS Options { get; set; }

        /// <summary>
        /// Returns a fresh empty instance of this type for the serialization base class.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return new CompressorConfig();
        }
    }

    /// <summary>
    /// Плагин обеспечивает запись видео в файл avi
    /// </summary>
    public class VideoRecorder : BasePlugin
    {
        /// <summary>
        /// Путь к файлу конфигурации. Зависит от конкретного пользователя
        /// </summary>
        public static string ConfigFile { get { return (RegPaths.UserDeviceSettingsPath + "\\" + "videorecorderPLG.xml"); } }

        /// <summary>
        /// Конфигурация компрессии видео
        /// </summary>
        public static CompressorConfig Cfg = new CompressorConfig();

        /// <summary>
        /// Визуальный компомент, производящий подготовку записи файла
        /// </summary>
        private static VideoRecorderControl uiControl = null;

        /// <summary>
        /// Объект отвечает за захват видео с камеры
        /// </summary>
        public static VideoCapture.VideoCapture VideoCapture = new VideoCapture.VideoCapture();

        /// <summary>
        /// Объект отвечает за создание avi файла, в который будет производиться запись
        /// </summary>
        public static AviWriter Writer = new AnomalFounder.AviWriter();

        /// <summary>
        /// Значение глубины, получаемый при возникновении события RegDataReceived
        /// </summary>
        double depth = 0;

        /// <summary>
        /// Таймер
        /// </summary>
        System.Windows.Forms.Timer tm;

        /// <summary>
        /// Открывает всплывающее окно. В окне устанавливается настройки компресии видео
        /// </summary>
        public static void ShowWncodeOptions()
        {
            try
            {
                Writer.Options = null;
                Writer.Open(Path.GetTempFileName() + ".avi", 1);
                Writer.AddFrame(new Bitmap(320, 240));     // Добавить пустой фрейм
                // Opening the writer and adding one blank 320x240 frame is how the compression
                // settings get chosen here; the options are read back only after this frame, and
                // stay null when nothing was chosen, so the saved config is left as it was.
                if (Writer.Options != null)
                {
                    Cfg.Options = Writer.Options;                       // Получить параметры сжатия
                    Cfg.Save(ConfigFile);
                }
                Writer.Close();
            }
            catch (Exception e)
            {
                // Any failure while probing the compressor clears both the writer's options and
                // the stored ones and saves that, so a later StartRecord copies null options and
                // tm_Tick then writes no frames.
                Cfg.Options = Writer.Options = null;                       // Сбросить параметры сжатия
                Cfg.Save(ConfigFile);
            }
        }

        /// <summary>
        /// Создать изображение с данными датчиков
        /// </summary>
        /// <param name="bmp"></param>
        void MakeImage(Bitmap bmp)
        {
            // The depth shown is the last value from RegDataReceived, one decimal place, for
            // example 1234.56 gives "1234.6"; before any data arrives it is 0.
            string text = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() +
                                       "   Глубина: " + depth.ToString("F1") + " м";

            using (Graphics g = Graphics.FromImage(bmp))
            {
                Font fnt = new Font("Tahoma", 12);
                g.DrawString(text, fnt, Brushes.Red, 5, 5);
            }
        }

        /// <summary>
        /// Обработчик регистрационных данных. При возникновении события в переменную depth
        /// записывается полученное значение глубины
        /// </summary>
        /// <param name="raw"></param>
        public override void RegDataReceived(RegData raw)
        {
            // Runs on each registration data event; the value is only read when the next frame is
            // stamped, so a frame shows the depth as of its tick.
            depth = raw.Depth_M;
        }

        /// <summary>
        /// Активация плагина.
        /// </summary>
        /// <param name="argument"></param>
        /// <param name="plt"></param>
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            // The config is reset before loading, so a missing or unreadable file leaves default
            // settings with null Options instead of those from an earlier activation.
            Cfg = new CompressorConfig();
            Cfg.FileName = ConfigFile;

            if (File.Exists(ConfigFile))
            {
                try
                {
                    // A parse failure is swallowed and the fresh default config from above is
                    // kept.
                    Cfg = CompressorConfig.FromFile<CompressorConfig>(ConfigFile);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Конструктор плагина, подготавливает таймер
        /// </summary>
        public VideoRecorder()
        {
            tm = new System.Windows.Forms.Timer();
            // The one-second interval holds only until StartRecord sets it to 1000 / frame rate,
            // for example 25 fps gives 40 ms; integer division truncates, so 30 fps gives 33 ms.
            tm.Interval = 1000;
            tm.Tick += new EventHandler(tm_Tick);
        }

        /// <summary>
        /// Обработчик события прихода тика таймера. получает изображение, делает надпись.
        /// В случае удачного получения картинки и наличия параметров сжатия, написывает картинку в файл
        /// с данными датчиков
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tm_Tick(object sender, EventArgs e)
        {
            // Frames are written only while compression options are set; with null options the
            // timer keeps ticking but the file gets no frames.
            if (Writer.Options != null)
            {
                TakeVideoFrame();
            }
        }

        /// <summary>
        /// Делает запись очередного чтения камеры в поток avi
        /// </summary>
        private void TakeVideoFrame()
        {
            Bitmap bmp = VideoCapture.GetFrameBMP();
            // A missing frame or one only 1 pixel wide is skipped without stamping, so that tick
            // adds nothing to the AVI and the file may hold fewer frames than ticks.
            if (bmp != null)
                if (bmp.Width > 1)
                {
                    MakeImage(bmp);
                    Writer.AddFrame(bmp);
                }
        }

        /// <summary>
        /// Создает панель для управления процессом записи avi файла
        /// </summary>
        /// <returns></returns>
        public override object GetSidePanelControl()
        {
            // A new panel is created on each call and replaces the one StartRecord and StopRecord
            // use, so those methods need this to have been called first.
            uiControl = new VideoRecorderControl();

            return uiControl;
        }

        /// <summary>
        /// Обработчик события отключения от источника регистрации. делается отключение камеры
        /// </summary>
        public override void RegistratorDisconnected()
        {
            VideoCapture.Disconnect();
        }

        /// <summary>
        /// Начало записи файла. Создается avi файл, в него записывается первый снимок
        /// и запускается таймер.
        /// </summary>
        public override void StartRecord()
        {
            //изменение интерфейса
            uiControl.Recording = true;
            //получение каров
            int fr = (int)uiControl.FrameRate_numericUpDown.Value;
            //установка параметров сжатия видео
            Writer.Options = Cfg.Options;
            //установка таймера в соответствии с указанной частотой кадров
            tm.Interval = 1000 / fr;
            //окно-владелец для диалогов записи
            Writer.HWnd = uiControl.Handle;

            //создание выходного файла
            Writer.Open(Path.Combine(RegPaths.RecordedDataPath, "VIDEOREC_" + StringExtentions.GetDateString(true) + "_" + this.Planshet.Name + ".avi"), (uint)fr);
            // The first frame is taken right away instead of waiting one full timer interval after
            // Open.
            TakeVideoFrame();

            //запуск таймера
            tm.Start();
        }

        /// <summary>
        /// Остановка записи. Запирается avi файл, параметры сжатия сохраняются в конфигурацию.
        /// </summary>
        public override void StopRecord()
        {
            //изменения интерфейса
            uiControl.Recording = false;
            //остановка таймера
            tm.Stop();

            //закрытие avi файла
            Writer.Close();
            //получение параметров сжатия
            Cfg.Options = Writer.Options;
            //сохранение конфигурации камеры
            Cfg.Save(ConfigFile);
        }
    }
}
