/*
 * Buffers one Zinger-KS frame per counter cycle while recording and writes them all to a file when
 * recording stops. Every packet updates the current depth. StartRecord and StopRecord stamp the
 * start and end depth on the shared writer. WritingInterval copies step, speed and time-or-depth
 * mode into the writer for the header. StopRecord writes that header followed by whatever
 * StartRecord and the packets in between left in the buffer.
 */
using Brideno;
using Brideno.Registration;
using System.Collections.Generic;
using System.IO;

namespace Brideno.Plugins
{
    /// <summary>
    /// Экспорт данных в формат Зингер КС
    /// </summary>
    public class CSP_ZINGKS : BasePlugin
    {
        CSP_ZINGKS_Writer writer = new CSP_ZINGKS_Writer();

        // Вкл/выкл
        bool rec = false;

        // Буфер данных данных
        List<byte[]> _Buffer = new List<byte[]>();

        // Последнее значение счётчика
        int _lastCounter = int.MaxValue;

        // Текущая глубина
        int _depth = 0;

        // Признак нового кадра
        bool _newFrame = true;

        /// <summary>
        /// Запись интервалов
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="info"></param>
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            writer.ByTime = info.RegistredByTime;
            writer.Step = info.Step;
            writer.Speed = (int)info.AvgSpeed;
            base.WritingInterval(fileName, info, session);
        }

        /// <summary>
        /// Получение данных с прибора
        /// </summary>
        /// <param name="raw"></param>
        public override void RegDataReceived(RegData raw)
        {
            // The depth is tracked even while idle so that StartRecord can take it as the start
            // depth.
            _depth = raw.DepthCM;
            base.RegDataReceived(raw);

            if (!rec)
                return;

            // Счётчик уменьшился - начался новый кадр
            if (raw.Counter < _lastCounter)
                _newFrame = true;

            // Only the first packet after the counter falls is buffered: counters 5, 6, 7, 0, 1
            // give frames from 5 and 0. Equal consecutive counters do not open a frame.
            _lastCounter = raw.Counter;

            if (!_newFrame)
                return;

            _Buffer.Add(writer.MakeFrame(raw));
            _newFrame = false;
        }

        /// <summary>
        /// Начало записи
        /// </summary>
        public override void StartRecord()
        {
            writer.StartDepth = _depth;
            _Buffer.Clear();

            rec = true;
        }

        /// <summary>
        /// Окончание записи
        /// </summary>
        public override void StopRecord()
        {
            rec = false;
            writer.EndDepth = _depth;
            string root = RegPaths.RecordedDataPath + "Export KS\\";

            if (!Directory.Exists(root))
                Directory.CreateDirectory(root);

            // FileMode.Create overwrites any file of the same name, so two stops that produce the
            // same date string and Planshet.Name replace the earlier export.
            using (FileStream fs = new FileStream($"{root}{StringExtentions.GetDateString(true)}_{Planshet.Name}.cs", FileMode.Create))
            {
                byte[] hdr = writer.MakeHeader(WellInfo.CurrentWellInfo);
                fs.Write(hdr, 0, hdr.Length);

                foreach (byte[] frame in _Buffer)
                    fs.Write(frame, 0, frame.Length);
            }

            // Drops the written frames so they are not carried into the next session.
            _Buffer.Clear();
        }
    }
}
