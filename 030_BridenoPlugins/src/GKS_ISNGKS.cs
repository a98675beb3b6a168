/*
 * Shows incoming register data in the plugin's control. Between StartRecord and StopRecord it
 * captures one frame each time the counter falls, then writes the captured frames to a header file
 * and a data file. While recording, RegDataReceived appends to both lists together, so the nth
 * header frame and the nth data record come from the same input. StartRecord must run before
 * StopRecord, because it clears the lists and sets the start depth and the limit.
 */
using Brideno;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class GKS_ISNGKS : BasePlugin
    {
        GKS_ISNGKS_Config config = new GKS_ISNGKS_Config();
        GKS_ISNGKS_Control window;
        /// <summary>
        /// Last DepthCM received; StartRecord and StopRecord use it as the start and end depth of a
        /// recording.
        /// </summary>
        int depth;
        bool needSaveHeader = true;
        /// <summary>
        /// Counter of the previous frame; int.MaxValue makes sure the first frame after StartRecord
        /// is always captured.
        /// </summary>
        int limit = int.MaxValue;
        GKS43Writer writer = new GKS43Writer();
        bool recording = false;
        List<byte[]> data = new List<byte[]>();
        List<byte[]> headers = new List<byte[]>();

        //Отдает системе элемент управления для работы плагина
        public override object GetControl(object param)
        {
            window = new GKS_ISNGKS_Control(config);

            if (Registrator.Current != null)
            {
                // The handler is added only when a registrator exists and is never removed in this
                // class.
                Registrator.Current.CounterChanged += window.OnCounter;//Регистрируем класс элемента управления для событий изменения счетчика 
            }

            return window;
        }

        //Главная функция плагина
        //Обработка данных. Требуемое сохранение, отображение итд
        public override void RegDataReceived(RegData raw)
        {
            depth = raw.DepthCM;
            base.RegDataReceived(raw);
            if (raw.HasNewData)
            {
                if (window != null)
                {
                    if (!window.IsDisposed)
                    {
                        window.SetData(raw);
                    }
                }
            }
            if (recording)
            {
                // A frame is captured when its counter is below the previous one; counters 5, 6,
                // 7, 2 capture the frames at 5 and 2.
                if (raw.Counter < limit)
                {
                    needSaveHeader = true;
                }
                limit = raw.Counter;
                if (needSaveHeader)
                {
                    headers.Add(writer.MakeFrame(raw));
                    needSaveHeader = false;
                    // Each data record holds the depth, the speed cast to int, 1 or 0 for mark
                    // presence, then DataB elements 290 through 1459, which is 1170 values.
                    var bw = new System.IO.BinaryWriter(new MemoryStream());
                    bw.Write(depth);
                    bw.Write((int)raw.Speed);
                    bw.Write(raw.Mark.MMPresent ? 1 : 0);
                    for (int i = 290; i < 1460; i++)
                    {
                        bw.Write(raw.DataB[i]);
                    }
                    data.Add(((MemoryStream)bw.BaseStream).ToArray());
                }
            }
        }

        string UserSettingsFile
        {
            get { return RegPaths.UserDeviceSettingsPath + @"\GKS_ISNGKS.xml"; }
        }

        //Обработка включения плашета в режим доводки (запуска регистратора)
        public override void StartRegistring()
        {
            needSaveHeader = true;
            if (File.Exists(UserSettingsFile))
            {
                // The as cast gives null if the loaded object is not a GKS_ISNGKS_Config.
                config = PluginConfig.FromFile(UserSettingsFile, typeof(GKS_ISNGKS_Config)) as GKS_ISNGKS_Config;//Если есть файл сохраненных настроек, создаем объект с этими настройками
            }
            else
            {
                config = new GKS_ISNGKS_Config();//Иначе создаем объект с настройками по умолчанию
            }
            //Для любых видов доступа к реестру используйте указанны в классе RegPaths пути
            config.FileName = UserSettingsFile;//Путь к файлу с настройками пользователя
        }

        //Запуск записи
        public override void StartRecord()
        {
            data.Clear();
            headers.Clear();
            limit = int.MaxValue;
            writer.StartDepth = depth;
            recording = true;
        }

        //Окончание записи и сохранения
        public override void StopRecord()
        {
            recording = false;
            writer.EndDepth = depth;
            string directory = RegPaths.RecordedDataPath + @"\";
            if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);
            // Both files get the same date string and plate name and differ only by the .akf and
            // .geo extensions.
            string pathForHeader = directory + @"\" + StringExtentions.GetDateString(true) + @" " + Planshet.Name + ".akf";
            string pathForData = directory + @"\" + StringExtentions.GetDateString(true) + @" " + Planshet.Name + ".geo";
            using (var fs = new FileStream(pathForHeader, FileMode.Create))
            {
                // The header file begins with the header the writer builds from the current well
                // info, followed by every captured frame in arrival order.
                byte[] ms = writer.MakeHeader(WellInfo.CurrentWellInfo);
                fs.Write(ms, 0, ms.Length);
                foreach (var item in headers)
                {
                    fs.Write(item, 0, item.Length);
                }
            }
            using (var fs = new FileStream(pathForData, FileMode.Create))
            {
                foreach (var item in data)
                {
                    fs.Write(item, 0, item.Length);
                }
            }
            // The lists are emptied after saving so the buffered frames are released.
            headers.Clear();
            data.Clear();
        }
    }
}
