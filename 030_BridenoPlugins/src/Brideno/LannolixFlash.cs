using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.ComponentModel;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using Brideno.Registration;
using Brideno.Registrators;
using Brideno.Plugins;


namespace Brideno
{
    public class UserTypeRecorder
    {
        private BinaryWriter bw;
        private FileStream fs;
        private bool Opened;

        public void Open(string fileName)
        {
            // FileMode.Create truncates an existing file.
            fs= new FileStream(fileName, FileMode.Create);
            bw = new BinaryWriter(fs);
            Opened = true;
        }

        public void Close()
        {
            Opened = false;
            if (fs != null)
            {
                fs.Flush();
                fs.Close();
            }
        }

        private bool _Reporting = false;
        public bool Reporting
        {
            get { return _Reporting; }
            set { _Reporting = value; }
        }

        public void Add(Dictionary<string, object> data)
        {
            if (!Opened) return;
            foreach (KeyValuePair<string, object> chanel in data)
            {
                long oldPosition = fs.Position;
                WriteObject(chanel.Value);
                if (Reporting)
                {
                    long newPosition = fs.Position;
                    string res = string.Format("({4}) {0}: {1} - {2} ({3})\r\n", chanel.Key, oldPosition, newPosition, newPosition - oldPosition, chanel.Value.GetType());
                }
            }
        }

        private void WriteObject(object o)
        {
            // Position is cast to int, so offsets beyond 2 GB overflow; types not listed here are
            // silently not written.
            int b = (int)fs.Position;

            if (o is byte)
            {
                bw.Write((byte)o);
            }
            else if (o is int)
            {
                bw.Write((int)o);
            }
            else if (o is uint)
            {
                bw.Write((uint)o);
            }
            else if (o is short)
            {
                bw.Write((short)o);
            }
            else if (o is ushort)
            {
                bw.Write((ushort)o);
            }
            else if (o is float)
            {
                bw.Write((float)o);
            }
            else if (o is double)
            {
                bw.Write((double)o);
            }
            else if (o is byte[])
            {
                foreach (byte d in (byte[])o)
                    bw.Write(d);
            }
            else if (o is short[])
            {
                foreach (short d in (short[])o)
                    bw.Write(d);
            }
            else if (o is ushort[])
            {
                foreach (ushort d in (ushort[])o)
                    bw.Write(d);
            }
            else if (o is int[])
            {
                foreach (int d in (int[])o)
                    bw.Write(d);
            }
            else if (o is uint[])
            {
                foreach (uint d in (uint[])o)
                    bw.Write(d);
            }
            else if (o is float[])
            {
                foreach (float d in (float[])o)
                    bw.Write(d);
            }
            else if (o is double[])
            {
                foreach (double d in (double[])o)
                    bw.Write(d);
            }

            long newPosition = fs.Position;
        }
    }

#if REPEATS
    public class CRCException : Exception
    {
        public CRCException(string msg)
            : base(msg)
        {
        }
    }
    /// <summary>
    /// Результат работы функции чтения данных из МТ. Содержит информацию о прогрессе и информации о процессе чтения
    /// </summary>
    public class MTReadProgress
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="percent">Процент выполнения</param>
        /// <param name="text">Информации о процессе чтения</param>
        public MTReadProgress(int percent, string text)
        {
            this._Percent = percent;
            this._Text = text;
        }

        private string _Text="";
        /// <summary>
        /// Информации о процессе чтения
        /// </summary>
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        private int _Percent;
        /// <summary>
        /// Процент выполнения
        /// </summary>
        public int Percent
        {
            get { return _Percent; }
            set { _Percent = value; }
        }
    }
#endif
    /// <summary>
    /// Считывает данные из файла памяти устройства Lannolix2
    /// </summary>
    public class Lannolix2FlashReader
    {
        int BRATE = 774194;
        int _FrameSize = 4096;
        int FrameSize { get { return _FrameSize; } }

        A485PortReader _Reader = new A485PortReader();
        /// <summary>
        /// Интерфейс обмена данными с МТ
        /// </summary>
        public A485PortReader Reader
        {
            get { return _Reader; }
            set { _Reader = value; }
        }

        int _CurrentZone = 0;
        /// <summary>
        /// Текущий фрейм
        /// </summary>
        public int CurrentZone
        {
            get { return _CurrentZone; }
            set { _CurrentZone = value; }
        }

        const string RegistryRoot = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\USB\Vid_10c4&Pid_ea60\0001\Device Parameters";
        const string RegistryKey = "PortName";

        string UserSelectedPort;
        /// <summary>
        /// Считывает данных из МТ и сохраняет в файл фрейма
        /// </summary>
        /// <param name="interval">Интервал записи для считываения текущих зон саонобжения</param>
        /// <param name="bgw">Диалоговое окно для вывода информации о прогрессе</param>
        /// <param name="zones">Текущие зоны соощения и дистанции</param>
        /// <param name="fileName">Имя файла фреймов для сохранения</param>
        public void RestoreData(RecordInterval interval, BackgroundWorker bgw, Dictionary<int, long> zones, string fileName)
        {
            string portName = Microsoft.Win32.Registry.GetValue(RegistryRoot, RegistryKey, null) as string;
            if (portName == null)
            {
                if (UserSelectedPort != null) portName = UserSelectedPort;
            }

            if (portName == null)
            {
                MessageBox.Show("Не удалось считать номер порта.\r\nВозможно, не установлены драйверы устройства.", "Lannolix2");

                Dialogs.ComPortSelectForm f = new Dialogs.ComPortSelectForm();
                if (f.ShowDialog() == DialogResult.OK)
                {
                    UserSelectedPort = f.Port;
                    portName = f.Port;
                }
                else
                    throw new Exception("Не указан номер порта");
            }
            this.Reader.OpenPort(portName, BRATE);
            this.Reader.ReversBits = false;
            this.Reader.TimeOut = 50;
            this.Reader.DoWriteLatch = false;
            this.Reader.CheckCRC8 = true;

            this.Canceling = false;

            int tryCount = 0;
            int p_completed = 0;
            try
            {
                long dist = 0;
                byte[] d = null;
                CurrentZone = -1;

                DateTime nextStamp = DateTime.Now;

                using (FileStream fs = new FileStream(fileName, FileMode.Create))
                {
                    foreach (int z_out in zones.Keys)
                    {
                        // Consecutive zones use the "next" command; a gap requires an explicit
                        // seek followed by a read before fetching the next frame.
                        if (z_out == CurrentZone + 1)
                        {
                            d = ReadNextZone();
                        }
                        else
                        {
                            SetZone(z_out);
                            d = ReadZone();
                            d = ReadNextZone();
                        }

                        BinaryReader r = new BinaryReader(new MemoryStream(d));
                        // One extra word is reserved at index 0 for the 0xD000 marker, so a
                        // 4096-byte frame gives 2048 + 1 = 2049 words.
                        int u_count = d.Length / 2 + 1;
                        ushort[] zd = new ushort[u_count];
                        zd[0] = 0xD000;
                        for (int u = 1; u < u_count; u++)
                        {
                            zd[u] = r.ReadUInt16();
                        }
                        // The zone number is taken from the frame itself: words 1 and 2 form a
                        // little-endian 32-bit value, so it can differ from the requested key.
                        CurrentZone = zd[1] | (zd[2] << 16);
                        // A zone without its own distance keeps the distance of the previous
                        // frame; before any match it is 0.
                        if (zones.ContainsKey(CurrentZone))
                        {
                            dist = zones[CurrentZone];
                        }
                        RegData frame = new RegData();
                        frame.DataA = new ushort[0x10];
                        frame.DepthCM = (int)dist;
                        frame.HasNewData = true;
                        frame.DataB = zd;


                        TimeSpan span = DateTime.Now - nextStamp;
                        // On the first pass tryCount is 0, so mean is infinite or NaN; the
                        // remaining-time text is meaningless for that frame.
                        double mean = span.TotalSeconds / tryCount;
                        double everyLeft = (zones.Count - tryCount) * mean;
                        span = new TimeSpan((long)(everyLeft * 10000000));
                        string everyLeftString = span.Hours.ToString() + " ч " + span.Minutes.ToString() + " мин " + span.Seconds.ToString() + " cек";


                        string progressText = "Номер зоны: " + CurrentZone.ToString() + "\r\nОсталось: " + everyLeftString;
                        // tryCount is incremented here after the percentage is computed, so the
                        // first frame reports 0%.
                        p_completed = 100 * tryCount++ / zones.Count;
                        MTReadProgress mp = new MTReadProgress(p_completed, progressText); 
                        bgw.ReportProgress(0, mp);

                        // Cancellation is checked before the frame is written, so the frame that
                        // was just read is dropped.
                        if (this.Canceling)
                            throw new Exception("Действие отменено");

                        frame.Serrialize(fs);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only after more than 10 frames does the user get to keep the partial file;
                // answering Yes returns normally with the data written so far.
                if (tryCount > 10)
                {
                    string message = ex.Message;
                    if (ex is TimeoutException)
                        message = "Ошибка обмена данными с МТ. Убедитесь, что  к МТ подключено устройство чтения и питание.\r\n" + ex.Message;
                    if (ex.InnerException != null)
                        message += "\r\n" + ex.InnerException.Message; 
                    DialogResult dr = MessageBox.Show("Во время считывания данных произошла ошибка:\r\n"
                     + message
                     + "\r\nИнтервал считан на " + p_completed.ToString() + "%.\r\nСохранить считанные данные?", "Lannolix2", MessageBoxButtons.YesNo);
                    if (dr == DialogResult.Yes)
                        return;
                }
                // Rethrowing with "throw ex" resets the stack trace to this point.
                throw ex;
            }
            finally
            {
                // The port is closed on every path, including the partial-save return.
                this.Reader.Close();
            }
        }

        private void SetZone(int z_out)
        {
            System.Threading.Thread.Sleep(15);
            // Command 2 followed by the zone number as four little-endian bytes, e.g. zone
            // 0x010203 gives 02 03 02 01 00.
            byte[] cmd = new byte[] { 2, (byte)(z_out & 0xFF), (byte)((z_out >> 8) & 0xFF), (byte)((z_out >> 16) & 0xFF), (byte)((z_out >> 24) & 0xFF) };
            this.Reader.WriteBytes(cmd);
            _CurrentZone = z_out;
        }

        public byte[] ReadZone(int size)
        {
            // The device sends one byte more than the frame (a trailing byte, presumably the CRC8
            // checked by the reader); it is dropped.
            byte[] buf = this.Reader.ReadBytes(size + 1);
            byte[] res = new byte[size];
            for (int i = 0; i < size; i++)
            {
                res[i] = buf[i];
            }
            return res;
        }
        /// <summary>
        /// Считывает фрейм
        /// </summary>
        public byte[] ReadZone()
        {
            return ReadZone(FrameSize);
        }
        /// <summary>
        /// Считывает следующий фрейм
        /// </summary>
        public byte[] ReadNextZone()
        {
            System.Threading.Thread.Sleep(15);

            TimeoutException last_ex = new TimeoutException("Не удалось считать данные");
            bool doNext = true;
            // Up to 5 attempts; each may itself read the frame twice when the checksum fails.
            for (int z = 0; z < 5; z++)
            {
                try
                {
                    if (doNext)
                    {
                        this.Reader.WriteBytes(new byte[] { 1 });
                        // The local zone counter advances with each "next" command so that a
                        // re-seek addresses the same zone.
                        CurrentZone++;
                    }

                    byte[] buf = null;
                    bool ok = false;
                    for (int i = 0; i < 2; i++)
                    {
                        // The second try re-seeks the same zone instead of sending "next", to
                        // avoid skipping a zone.
                        if (i > 0)
                            SetZone(CurrentZone);
                        buf = ReadZone();
                        ok = CheckCrc16(buf);
                        if (ok)
                            break;
                    }
                    if (!ok)
                    {
                        last_ex = new TimeoutException("Не удалось считать данные (не совпадает контрольная сумма)\r\n"
                            + "Возможно в МТ отсутствуют данные"
                            );
                        continue;
                    }
                    return buf;
                }
                catch (TimeoutException ex)
                {
                    // After a timeout the zone is skipped: the counter advances and later attempts
                    // seek directly rather than sending "next".
                    _CurrentZone++;
                    doNext = false;
                    SetZone(_CurrentZone);
                    last_ex = ex;
                }
            }
            // The last error is reported: a checksum message or the timeout itself.
            throw last_ex;
        }

        private static bool CheckCrc16(byte[] d)
        {
            ushort i, j, k;
            ushort CrcReg = 0xFFFF;
            // The checksum covers 0x800 words = 4096 bytes, so the buffer must hold at least a
            // full frame.
            for (i = 0; i < 0x800; i++)
            {
                // The word is assembled little-endian; the high byte is fed first, then the low
                // byte, each through 8 steps of polynomial 0x1021.
                k = (ushort)((d[i * 2]) + (d[i * 2 + 1] << 8));
                CrcReg ^= (ushort)(k & 0xFF00);
                for (j = 0; j < 8; j++)
                {
                    CrcReg = (ushort)((CrcReg & 0x8000) != 0 ? (CrcReg << 1) ^ 0x1021 : CrcReg << 1);
                }
                CrcReg ^= (ushort)(k << 8);
                for (j = 0; j < 8; j++)
                {
                    CrcReg = (ushort)((CrcReg & 0x8000) != 0 ? (CrcReg << 1) ^ 0x1021 : CrcReg << 1);
                }
            }

            // A frame with its CRC appended gives a zero remainder when valid.
            return CrcReg == 0;
        }


        private bool _Canceling;
        private byte[] ZonesFromLas()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            LASReader l1 = new LASReader();
            l1.Load(@"C:\03.las", false);
            foreach (float[] pt in l1.DataArray)
            {
                int dist = (int)(pt[0] * 100);
                int zone = (int)pt[4];
                DateTime dtime = DateTime.Now;
                if (zone > 0)
                {
                    bw.Write(zone);
                    bw.Write(dist);
                    bw.Write(dtime.ToOADate());
                }
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Реализует функциональность, аналогичную функциям перезчтения интервала: считывает данные из устройства и записывает в интервал
        /// </summary>
        /// <param name="bgw">Диалоговое окно для вывода информации о прогрессе</param>
        /// <param name="fileName">Имя интервала</param>
        public void RestoreInterval(BackgroundWorker bgw, string fileName)
        {
            bgw.ReportProgress(0, new MTReadProgress(0, "Чтение файла..."));
            RecordInterval interval = new RecordInterval(fileName, false, false);
            try
            {
                IntervalInfo ii = interval.IntervalInfo;
                Dictionary<int, long> zones = new Dictionary<int, long>();
                BinaryTag zoneTag = null;
                foreach (BinaryTag tg in ii.Tag)
                {
                    if (tg.Name == "MT_ZONES")
                    {
                        zoneTag = tg;
                    }
                }
                // An MT_ZONES tag is required; each record is 16 bytes: int zone, int distance in
                // cm, double OLE date.
                if (zoneTag!=null && zoneTag.Data.Length > 0)
                {
                    MemoryStream ms = new MemoryStream(zoneTag.Data);
                    BinaryReader br = new BinaryReader(ms);
                    while (ms.Position < ms.Length)
                    {
                        int zone = br.ReadInt32();
                        int dist = br.ReadInt32();
                        DateTime dtime = DateTime.FromOADate(br.ReadDouble());
                        // Only the first distance of a repeated zone is kept.
                        if (!zones.ContainsKey(zone))
                        {
                            zones.Add(zone, dist);
                        }
                    }
                }
                else
                {
                    throw new Exception("Информация о зонах записи не найдена");
                }

                // The frame file is named after the interval and placed in the raw-data folder,
                // overwriting any previous file with that name.
                string rdFile = RegPaths.RawDataPath + Path.GetFileNameWithoutExtension(fileName) + ".rd";
                RestoreData(interval, bgw, zones, rdFile);
                RestoreInterval(bgw, interval, rdFile);
            }
            finally
            {
                interval.Close();
            }
        }

        private void RestoreAcousticInPlanshet(Planshet p) {
            for (int i = 1; i <= 2; i++) { 
                string channelName = "Wave" + i.ToString();
                foreach (Acoustic a in p.Acoustics)
                {
                    if (a.Name.Contains(channelName))
                    {
                        a.WaveLengthChannel = 950;
                        // The channels split one buffer: wave 1 starts at 138, wave 2 at 138 + 950
                        // = 1088, each 950 samples long.
                        a.WaveStartChannel = 138 + 950 * (i-1);
                        a.StartViewMks = a.WaveStartMks;
                        a.EndViewMks = a.WaveStartMks + a.WaveLengthMks;
                        // Roads are numbered from 1, so only 1..Count is valid.
                        if (a.Road > 0 && a.Road < p.Roads.Count + 1)
                        {
                            p.GetRoad(a.Road).RoadWidth = 8;
                        }
                    }
                }
            }
            foreach (LineCurve l in p.LineCurves)
            {
                if (l.Name == "МТ - Ошибки") {
                    l.Road = 0;
                }
            }
            p.Roads.OrderRoads();
        }

        /// <summary>
        /// Обрабатывает записанные данные и заполняет каналы
        /// </summary>
        /// <param name="bgw">Диалоговое окно для вывода информации о прогрессе</param>
        /// <param name="interval">Интервал для записи обработанных данных</param>
        /// <param name="rdFile">Файл фреймов - считанных данных из МТ</param>
        public void RestoreInterval(BackgroundWorker bgw, RecordInterval interval, string rdFile)
        {
            IntervalInfo iinfo = interval.IntervalInfo;
            Planshet p = iinfo.Planshet;
            RestoreAcousticInPlanshet(p);

            PriborConfig pc = PriborConfig.FromFile(RegPaths.CfgPath + p.PriborName + ".pcfg");
            
            int i = 0;
            string rdTempFile = Path.GetTempFileName();
            DataProcessor rp = new DataProcessor();
            try
            {
                rp.SaveDataTuQueue = false;
                rp.SetContext(p, pc);
                rp.Create(iinfo.Step, rdTempFile);
                string[] kaChanels = (from c in pc.Chanels where c.ChanelSource.ToLower().StartsWith("ka") select c.ChanelName).ToArray();

                using (FileStream fs = new FileStream(rdFile, FileMode.Open, FileAccess.Read))
                {
                    if (fs.Length > 0)
                    {
                        // The first frame is read only to measure its size; the frame count
                        // assumes all frames are the same length.
                        RegData.Deserialize(fs);
                    }
                    else
                        return;
                    // For example, a 40960-byte file with 4096-byte frames gives 10 frames.
                    long framesCount = fs.Length / fs.Position;
                    fs.Position = 0;
                    i = 0;
                    OneStepRecord record2 = null;
                    while (fs.Position < fs.Length)
                    {
                        MTReadProgress p1 = new MTReadProgress(i * 100 / (int)framesCount, "Вычисление значений");
                        bgw.ReportProgress(0, p1);

                        RegData data = RegData.Deserialize(fs);
                        // Time and channels are taken from the existing session record at the same
                        // depth, when there is one.
                        record2 = interval.Session.GetData(data.DepthCM);
                        
                        RegistredData rd = new RegistredData(data, pc, p);
                        if (record2 != null)
                        {
                            data.Time = record2.Time;
                            // Channels with a "ka" source always take the session value; other
                            // channels are filled only if they are still absent.
                            foreach (string ch in kaChanels)
                            {
                                if (record2.Chanels.ContainsKey(ch))
                                {
                                    rd.Chanels.Set(ch,record2.Chanels[ch]);
                                }
                            }
                            foreach (string x in record2.Chanels.Keys)
                            {
                                if (!rd.Chanels.ContainsKey(x))
                                {
                                    rd.Chanels.Set(x, record2.Chanels[x]);
                                }
                            }
                        }
                        rp.AddData(data, rd);

                        i++;

                        if (this.Canceling) throw new Exception("Действие отменено");
                    }
                }

                int newDataCount = rp.NewDataCount;
                i = 0;
                string rawFileName = iinfo.FileName;
                // The result is written beside the original with the "[Restore] " prefix, leaving
                // the source file unchanged.
                string savePath = Path.Combine(Path.GetDirectoryName(rawFileName), "[Restore] " + Path.GetFileName(rawFileName));
                bgw.ReportProgress(0, new MTReadProgress(0, "Запись в файл..."));

                RecordInterval.WriteInterval(rp.Session, iinfo, savePath, false, false);

                
            }
            catch (TimeoutException ex)
            {
                throw ex;
            }
            finally
            {
                rp.Close();
                // The temporary file from the processor is removed only after rp.Close has
                // released it.
                if (File.Exists(rdTempFile))
                    File.Delete(rdTempFile);
            }
        }

        /// <summary>
        /// Отменить действие по считыванию данных
        /// </summary>
        public bool Canceling { get { return _Canceling; } set { _Canceling = value; } }
    }
}
