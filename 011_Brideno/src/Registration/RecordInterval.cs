/*
 * Loads, holds and saves one recorded inclinometer interval: an IntervalInfo with its header and
 * Record array, plus the RecSession it belongs to. Loading goes through FillFromFile, which both
 * file constructors and LoadDataStSession call. It opens a plain or zip-compressed file, reads the
 * header through a BinaryFormatter limited by HeaderBinder, then builds one Record per sample from
 * the channel arrays that m_FillLists returns. Save writes the binary interval file and then LAS
 * and LIS copies of the same IntervalInfo, while SaveToWPI, SaveToLis, SaveToLas and
 * SaveToDataExcel each write one format. The last two fall back to a LAS file in the temp folder
 * when their first write throws, and a splash progress indicator is moved in percent steps while
 * the progress flag is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;


namespace Brideno.Registration
{
    public partial class RecordInterval
    {
        /// <summary>
        /// Backs ProgressBarEnabled, which DoWriteWPI checks before each splash update;
        /// FillFromFile sets it to its progressEnabled argument and clears it again after a full
        /// load.
        /// </summary>
        bool _PgBarEnable;
        public bool ProgressBarEnabled
        {
            get { return _PgBarEnable; }
            set { _PgBarEnable = value; }
        }

        /// <summary>
        /// Header and records of the interval; null after the parameterless constructor, so it must
        /// be assigned before Close or any Save method, which all dereference it.
        /// </summary>
        IntervalInfo _IntervalInfo;
        public IntervalInfo IntervalInfo
        {
            get { return _IntervalInfo; }
            set { _IntervalInfo = value; }
        }

        /// <summary>
        /// Owning session; LoadDataStSession both sets it and appends this interval to its
        /// Intervals list.
        /// </summary>
        RecSession _Session;
        public RecSession Session
        {
            get { return _Session; }
            set { _Session = value; }
        }

        /// <summary>
        /// Leaves every field at its default, so IntervalInfo has to be set through the property
        /// before the instance is used.
        /// </summary>
        public RecordInterval()
        {
        }

        public void SaveTo1mmStepLas(string lasFile) 
        {
            LasWritingParams prms = new LasWritingParams();

            // Reopens the file named by IntervalInfo.FileName with full data (onlyInfo false) and
            // progress shown, so the samples come from disk rather than from this instance's
            // already loaded records.
            String path = this._IntervalInfo.FileName;

            // Создать файл LAS исходя из данных инклинометра
            RecordInterval dataInterval = new RecordInterval(path, false, true);

            // For a negative IntervalNum the span End minus Start is used, otherwise End alone;
            // e.g. IntervalNum 3 with IntervalDepthEnd 12.5 gives 1250 steps and a buffer of 2500,
            // while IntervalNum -1 with depths 10 and 12.5 gives 250 steps.
            int range = Convert.ToInt32(Math.Abs(100 * (dataInterval.IntervalInfo.IntervalNum < 0 ? dataInterval.IntervalInfo.IntervalDepthEnd - dataInterval.IntervalInfo.IntervalDepth :
                                    dataInterval.IntervalInfo.IntervalDepthEnd))); // в метрах

            // создаем контейнеры данных для каждого инклинометра с сооответствующим колличеством точек увеличенным в два раза для беззопасности
            // контейнер данных должен быть кратен перемещению инклинометра
            int bufferLength =  range * 2;

            // типы данных должны быть одни и те же DS16SNB которым определяется количество точек
            DataWithScale[] AccAlfaD1 = new DataWithScale[bufferLength]; // запас о который будет сверяться
            DataWithScale[] AccAlfaD2 = new DataWithScale[bufferLength];
            DataWithScale[] AccAlfaD3 = new DataWithScale[bufferLength];
            // In the IKB branch depths come back in DAccDepth instead, so this array keeps its
            // zeros there; only the AK4 branch fills it.
            ushort[] AccDepth = new ushort[bufferLength];

            DataWithScale[] IfrAlfaD1 = new DataWithScale[bufferLength];
            DataWithScale[] IfrAlfaD2 = new DataWithScale[bufferLength];
            DataWithScale[] IfrAlfaD3 = new DataWithScale[bufferLength];

            DataWithScale[] MagAlfaD1 = new DataWithScale[bufferLength];
            DataWithScale[] MagAlfaD2 = new DataWithScale[bufferLength];
            DataWithScale[] MagAlfaD3 = new DataWithScale[bufferLength];

            try
            {
                // преобразуем DS16SWB в DS16SNB

                switch (dataInterval.IntervalInfo.ScaleType)
                {
                    // IKB data arrives with acceleration channels as UInt64 words that need
                    // converting, while IFR and magnetic channels already come back as
                    // DataWithScale.
                    case eDataTypeOfScale.IKB:

                        #region IKB

                        UInt64[] AccAlfaD1_L = null, AccAlfaD2_L = null, AccAlfaD3_L = null, DAccDepth = null;
                        DataWithScale[] Ifr1_L = null, Ifr2_L = null, Ifr3_L = null;
                        DataWithScale[] Mag1_L = null, Mag2_L = null, Mag3_L = null;
                        // GetRecord allocates and fills the arrays through its ref parameters, so
                        // each local starts as null.
                        dataInterval.GetRecord(ref DAccDepth, ref Ifr1_L, ref Ifr2_L, ref Ifr3_L, ref Mag1_L, ref Mag2_L, ref Mag3_L,
                                                        ref AccAlfaD1_L, ref AccAlfaD2_L, ref AccAlfaD3_L);

                        Convert_DS16NSB_To_DS16NNB ConvertDS16NSBToDS16NNB = new Convert_DS16NSB_To_DS16NNB();
                        // Each Convert call returns a new array that replaces the bufferLength
                        // array allocated above, so lengths now follow the record and not range *
                        // 2.
                        AccAlfaD1 = ConvertDS16NSBToDS16NNB.Convert(AccAlfaD1_L);
                        AccAlfaD2 = ConvertDS16NSBToDS16NNB.Convert(AccAlfaD2_L);
                        AccAlfaD3 = ConvertDS16NSBToDS16NNB.Convert(AccAlfaD3_L);
                        // The arrays are shared by reference with what GetRecord returned; nothing
                        // is copied.
                        IfrAlfaD1 = Ifr1_L;
                        IfrAlfaD2 = Ifr2_L;
                        IfrAlfaD3 = Ifr3_L;
                        MagAlfaD1 = Mag1_L;
                        MagAlfaD2 = Mag2_L;
                        MagAlfaD3 = Mag3_L;

                        #endregion
                        break;

                    case eDataTypeOfScale.CI_AK4:
                    case eDataTypeOfScale.ASP:

                        #region AK4
                        // Переводим данные из сырого в человечий формат
                        bool  bSrcD2A = true; // true, - перевод из сырого в человеческий; false - обратный перевод
                        // The AK4 parameter block is a static member of raw_SW, so each call
                        // replaces it for all users; every channel array is sized to bufferLength
                        // before HumanToRow reads it.
                        raw_SW._LP_BASE_AK4_ = new AlgorithmParams_AK4();
                        raw_SW._LP_BASE_AK4_.cntrForInclTimerGet = bufferLength;
                        raw_SW._LP_BASE_AK4_.depthTimerGet = new uint[bufferLength];

                        raw_SW._LP_BASE_AK4_.UAlphaGMD1 = new short[bufferLength];
                        raw_SW._LP_BASE_AK4_.UAlphaGMD2 = new short[bufferLength];
                        raw_SW._LP_BASE_AK4_.UAlphaGMD3 = new short[bufferLength];

                        raw_SW._LP_BASE_AK4_.Ifr_AlphaGMD1  = new short[bufferLength];
                        raw_SW._LP_BASE_AK4_.Ifr_AlphaGMD2  = new short[bufferLength];
                        raw_SW._LP_BASE_AK4_.Ifr_AlphaGMD3  = new short[bufferLength];

                        raw_SW._LP_BASE_AK4_.Mag_AlphaGMD1 = new short[bufferLength];
                        raw_SW._LP_BASE_AK4_.Mag_AlphaGMD2 = new short[bufferLength];
                        raw_SW._LP_BASE_AK4_.Mag_AlphaGMD3 = new short[bufferLength];

                        HumanToRow humanToRow = new HumanToRow();
                        // DataToCell must run first to load the interval into the converter;
                        // GetDataFromHuman then fills the ten ref arrays from it.
                        humanToRow.DataToCell(dataInterval);
                        humanToRow.GetDataFromHuman(ref AccAlfaD1, ref AccAlfaD2, ref AccAlfaD3, ref AccDepth, ref IfrAlfaD1, ref IfrAlfaD2, ref IfrAlfaD3,
                                                                    ref MagAlfaD1, ref MagAlfaD2, ref MagAlfaD3);

                        #endregion
                        break;

                    // Any other scale type ends the method without output.
                    default:
                        return;

                }
            }
            catch(Exception ex)
            {
                // Any failure during reading or conversion ends the method silently, with no
                // message and no file.
                return;
            }

            // выполняем разметку с заданным округленным шагом по глубине. Список будет создаваться пустыми Record со сквозной глубиной.
            int[] stepDepth = new int[range];
            // One marker per step, 0 through range - 1; with range 1250 this is 1250 entries, held
            // only in this local array.
            for (int i = 0; i < range; i++)
            {
                stepDepth[i] = i;
            }
        }

        /// <summary>
        /// Writes three files from one base name in a fixed order: the binary k5l file, a LAS file
        /// named by appending "l" to the k5l path, then the LIS text file.
        /// </summary>
        public virtual void Save(string fileName)
        {
            LasWritingParams prms = new LasWritingParams();

            string path = mp_PlaceFilePath(fileName, "k5l");
            // FileMode.Create truncates an existing file of the same name.
            BinaryWriter writer = new BinaryWriter(File.Open(path, FileMode.Create));
            DoWrite(writer, this);
            writer.Close();

            // запись данных в глазной файл - временное решение в связи с несовершенством и 
            // отсутствием поля настройки .las - для совместимости с ПканФ и ПэнФ
            SaveToLas(path + "l", false, prms);

            path = mp_PlaceFilePath(fileName, "lis");
            SaveToLis(path, false);
        }

        /// <summary>
        /// Text export: a header line, a column line, then one line per record, each followed by an
        /// extra line break from the embedded "\r\n".
        /// </summary>
        public virtual void SaveToLis(string fileName, bool repeatValues)
        {
            FileStream file = new FileStream(fileName, FileMode.Create);
            StreamWriter writer = new StreamWriter(file);

            // Spaces in the date strings become underscores so each date stays one whitespace-free
            // token; device, well and gas data are separated by tabs.
            writer.WriteLine("{0} {1}\t{2}\t{3}  {4} \r\n",
                        _IntervalInfo.ShortDeviceNumber,
                        _IntervalInfo.WellNumber,
                        _IntervalInfo.GasData,
                        _IntervalInfo.StartDate.ToString().Replace(" ","_"),
                        _IntervalInfo.EndDate.ToString().Replace(" ", "_"));

            writer.WriteLine("{0}\tH\tZ\tB\tM\t\r\n", _IntervalInfo.DeviceNumber);

            // Iterates RecordCount, not the length of the Records array, so the two must agree or
            // the indexer is asked past the loaded records.
            for (int i = 0; i < _IntervalInfo.RecordCount; i++)
            {
                // Interval depths use "00.00", so 5.3 prints as 05.30; record depth is multiplied
                // by 100 and rounded by Convert.ToInt32, so 12.34 prints as 1234.
                writer.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\r\n",
                    _IntervalInfo.DeviceNumber,
                    _IntervalInfo.IntervalNum,
                    _IntervalInfo.IntervalDepth.ToString("00.00"),
                    _IntervalInfo.IntervalDepthEnd.ToString("00.00"),
                    Convert.ToInt32(_IntervalInfo[i].Depth * 100),
                    _IntervalInfo[i].A1,
                    _IntervalInfo[i].A2,
                    _IntervalInfo[i].A3);


            }

            writer.Close();
            file.Close();

        }

        /// <summary>
        /// The WPI file starts with the fixed HeaderWPIStart bytes and continues with the body
        /// written by DoWriteWPI.
        /// </summary>
        public virtual void SaveToWPI(string fileName)
        {
            LasWritingParams prms = new LasWritingParams();

            string path = mp_PlaceFilePath(fileName, "wpi");
            BinaryWriter writer = new BinaryWriter(File.Open(path, FileMode.Create));
            writer.Write(EWDC_Main.HeaderWPIStart);
            DoWriteWPI(writer, this);
            writer.Close();
        }

        /// <summary>
        /// Writes the WPI body in a fixed sequence, mostly as an int byte size followed by the
        /// value, then returns to patch the filter length once its real value is known.
        /// </summary>
        void DoWriteWPI(BinaryWriter writer, RecordInterval recInterval)
        {
            if (recInterval.ProgressBarEnabled)
                m_ShowProgressInSplash(0);

            IntervalInfo info = recInterval.IntervalInfo;

            writer.Write((int)4);
            writer.Write((int)info.DevTypeId);
            writer.Write(info.DeviceNumber);
            writer.Write((Int32)6);


            if (recInterval.ProgressBarEnabled)
                m_ShowProgressInSplash(30);

            // Each packed scale block is written as raw bytes with no length prefix, so the reader
            // must know their sizes.
            List<byte[]> arr = info.PackedeScaleParams;
            for (int i = 0; i < arr.Count; i++)
                writer.Write(arr[i]);
            long specpos = writer.BaseStream.Position;

            if (recInterval.ProgressBarEnabled)
                m_ShowProgressInSplash(40);

            writer.Write((int)2);
            writer.Write((int)info.ConfigID);
            // Remembers where the filter-length int sits; a zero is written now and replaced
            // below.
            long skipfield = writer.BaseStream.Position;
            writer.Write((int)0); // Длина поля фильтров
            writer.Write((int)info.FilterStatus);
            // Writes the filter data for the file at FilePath straight into the stream.
            suiBld(info.FilePath, writer);

            if (recInterval.ProgressBarEnabled)
                m_ShowProgressInSplash(60);

            long beforeDates = writer.BaseStream.Position;

            if (recInterval.ProgressBarEnabled)
                m_ShowProgressInSplash(70);

            // Dates are stored as 8-byte DateTime tick counts, each after an int size of 8.
            writer.Write((int)8);
            writer.Write((Int64)info.StartDate.Ticks);
            writer.Write((int)8);
            writer.Write((Int64)info.EndDate.Ticks);
            writer.Write((int)4);
            // The float literal is cast to int, so the value 1 is written.
            writer.Write((int)1f);
            writer.Write((int)info.IntervalType);
            writer.Write((int)4);
            writer.Write((int)info.IntervalNum);
            writer.Write((int)8);
            writer.Write((UInt64)info.IntervalDepth);
            writer.Write((int)8);
            writer.Write((UInt64)info.IntervalDepthEnd);
            writer.Write((int)4);
            writer.Write((int)0);
            // Text fields are fixed-size byte buffers (60, 60, 30, 60, 20 bytes), each written as
            // a clone after its size so the shared static arrays are never handed out.
            writer.Write((int)60);
            writer.Write((byte[])WELL_NUMBER_BYTES.Clone());
            writer.Write((int)60);
            writer.Write((byte[])WELL_CASTINDEX_BYTES.Clone());
            writer.Write((int)30);
            writer.Write((byte[])DATA_VER_BYTES.Clone());
            writer.Write((int)60);
            writer.Write((byte[])GAS_DATA_BYTES.Clone());
            writer.Write((int)20);
            writer.Write((byte[])GIRO_BYTES.Clone());

            writer.Write((int)8);
            writer.Write((Int64)info.Tvdss);

            writer.Write((int)4);
            writer.Write((int)info.Tg_azimut);

            writer.Write((int)4);
            writer.Write((int)info.Leav_azimut);

            writer.Write((int)30);
            writer.Write((byte[])PROGRAM_VER_BYTES.Clone());
            long afterDates = writer.BaseStream.Position;
            writer.Write((int)4);
            writer.Write((int)info.RecordCount);

            long afterCount = writer.BaseStream.Position;
            // The filter length is taken from GetFiltersLength on the file path, written over the
            // placeholder at skipfield, and the stream is moved back to afterCount so the records
            // follow the record count.
            int allLen = (int)IntervalInfo.GetFiltersLength(info.FilePath);
            writer.BaseStream.Position = skipfield;
            writer.Write(allLen);
            writer.BaseStream.Position = afterCount;

            if (recInterval.ProgressBarEnabled)
                m_ShowProgressInSplash(80);

            // Record data comes last, after the header is complete.
            writeRecords(recInterval, writer);

            if (recInterval.ProgressBarEnabled)
                m_ShowProgressInSplash(100);
            if (recInterval.ProgressBarEnabled)
                m_ShowProgressOff();
        }


        /// <summary>
        /// Builds the workbook name from fileName: the extension is dropped, an inner extension is
        /// joined with "_", and a trailing digit is bracketed, so "well.5.k5l" becomes "well_5"
        /// then "well_[5]" and finally "well_[5].xlsx".
        /// </summary>
        public void SaveToDataExcel(string fileName, bool ShowParams, LasWritingParams prms)
        {
            var path = Path.ChangeExtension(fileName, null);
            if (Path.HasExtension(path))
            {
                path = Path.ChangeExtension(path, null) + "_" + Path.GetExtension(path).Remove(0, 1);
            }

            var lastDigit = path[path.Length - 1];
            if (Char.IsDigit(lastDigit))
            {
                path = path.Substring(0, path.Length - 1) + "[" + lastDigit + "]";
            }

            path = path + ".xlsx";       

            string tryPath = path;
            try
            {
                // If the workbook save throws, a LAS file is written to the temp folder instead,
                // and tryPath follows it so the file that was really written is the one opened.
                RecordIntervalExtentions.SaveToDataExcel(this, path, false, prms);
            }
            catch (Exception e)
            {

                string alterPath = mp_PlaceFilePath(fileName, "las");
                alterPath = Path.GetTempPath() + Path.GetFileName(alterPath);
                tryPath = alterPath;

                using (StreamWriter writer = new StreamWriter(alterPath))
                {
                    Header.WriteLas(writer, this, prms);
                }
            }

            // When ShowParams is true a process is started on the written file's path.
            if (ShowParams != false)
            {
                Process p = new Process();
                p.StartInfo.FileName = tryPath;
                p.Start();
            }
        }

        /// <summary>
        /// Writes the LAS file beside fileName; on any exception it retries with the same file name
        /// in the temp folder, and an exception there propagates to the caller.
        /// </summary>
        public virtual void SaveToLas(string fileName, bool ShowParams, LasWritingParams prms)
        {
            string path = mp_PlaceFilePath(fileName, "las");

            string tryPath = path;
            try
            {
                using (StreamWriter writer = new StreamWriter(path))
                {

                    Header.WriteLas(writer, this, prms);
                }
            }
            catch (Exception e)
            {

                string alterPath = mp_PlaceFilePath(fileName, "las");
                alterPath = Path.GetTempPath() + Path.GetFileName(alterPath);
                tryPath = alterPath;

                using (StreamWriter writer = new StreamWriter(alterPath))
                {
                    Header.WriteLas(writer, this, prms);
                }
            }

            if (ShowParams != false) 
            {
                Process p = new Process();
                p.StartInfo.FileName = tryPath;
                p.Start();
            }
        }

        /// <summary>
        /// Delegates to IntervalInfo.Close; fails if IntervalInfo was never set.
        /// </summary>
        public void Close(){
                    _IntervalInfo.Close();
        
        }
        // конструктор для новой реализации с выделением отдельных данных об интервале
        public RecordInterval(IntervalInfo info, RecSession s)
        { 
            // Takes the info and session as given; no file is read and the session's interval list
            // is left unchanged.
            _IntervalInfo = info;
            _Session = s;
        }

        /// <summary>
        /// Reads only the header of the k5l file and then appends this instance to the session's
        /// Intervals, so each call adds one more entry even for a file already there.
        /// </summary>
        public void LoadDataStSession(string fileName, RecSession s)
        {
            LasWritingParams prms = new LasWritingParams(mp_PlaceFilePath(fileName, "las"));

            string path = mp_PlaceFilePath(fileName, "k5l");
            FillFromFile(path, CompressionSupport.On, true, true);

            // дополнительная инициализация для соблюдения обратной совместимости
            _Session = s;
            _Session.Intervals.Add(this);
        }

        /// <summary>
        /// Shared loader: chooses a zip or plain stream, reads the header for plain files, then
        /// builds Records from the channel arrays unless only the header is wanted.
        /// </summary>
        void FillFromFile(string fileName, CompressionSupport useCompression, bool onlyInfo, bool progressEnabled)
        {
            _PgBarEnable = progressEnabled;
            if (progressEnabled)
                m_ShowProgressInSplash(0);

            // A fresh IntervalInfo replaces any previous one, and FilePath and OnlyInfo are set
            // before IsCompressed is read.
            _IntervalInfo = new IntervalInfo();
            _IntervalInfo.FilePath = fileName;
            _IntervalInfo.OnlyInfo = onlyInfo;

            Stream realStream;
            // If the file's compression state is not among the CompressionSupport flags passed in,
            // the method returns with no stream opened and no records built.
            if (_IntervalInfo.IsCompressed)
            {
                if ((useCompression & CompressionSupport.On) == CompressionSupport.On)
                    realStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(fileName));
                else
                    return;
            }
            else
                if ((useCompression & CompressionSupport.Off) == CompressionSupport.Off)
                    realStream = File.OpenRead(fileName);
                else
                    return;

            BinaryReader reader = new BinaryReader(realStream);

            if (progressEnabled)
                m_ShowProgressInSplash(5);

            // The BinaryFormatter header steps run only for plain files; compressed files go
            // straight to m_FillLists, so onlyInfo never stops early for them.
            if (_IntervalInfo.IsCompressed == false)
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter;
                formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Binder = new HeaderBinder();

                // The first serialized object is read and discarded; any type HeaderBinder rejects
                // makes Deserialize throw out of this method.
                formatter.Deserialize(realStream);
                IntervalType type = new IntervalType();
                try
                {
                    // If the second object cannot be read as an IntervalType, type keeps its
                    // default value without the Tested flag, so the warning below is shown.
                    type = (IntervalType)formatter.Deserialize(realStream);
                }
                catch
                {
                }

                if ((type & IntervalType.Tested) != IntervalType.Tested)
                    System.Windows.Forms.MessageBox.Show("Интервал не проверен.", "Проверка работоспособости и целостности инклинометра",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                // IntervalInfo continues reading its header from the same stream position the
                // formatter left.
                _IntervalInfo.Fill(fileName, realStream);

                if (onlyInfo)
                {
                    // Closing the reader also closes the stream beneath it.
                    reader.Close();
                    return;
                }
            }

            if (progressEnabled)
                m_ShowProgressInSplash(50);

            //объ€вл€ем списоки хран€щие данные интервала
            DataWithScale[] AccAlfaD1_L = null, AccAlfaD2_L = null, AccAlfaD3_L = null;
            DataWithScale[] Ifr1_L = null, Ifr2_L = null, Ifr3_L = null;
            DataWithScale[] Mag1_L = null, Mag2_L = null, Mag3_L = null;
            ulong[] AccDepth = null;

            // заполн€ем списки данными интервала
            m_FillLists(out AccDepth, out Ifr1_L, out Ifr2_L, out Ifr3_L, out Mag1_L, out Mag2_L, out Mag3_L,
                        out AccAlfaD1_L, out AccAlfaD2_L, out AccAlfaD3_L);

            if (progressEnabled)
                m_ShowProgressInSplash(90);

            // выдел€ем пам€ть под массив записей показаний инклинометра
            _IntervalInfo.RecordCount = 0;
            // RecordCount stays 0 unless all three acceleration arrays exist, and then it is the
            // length of the first one.
            if (AccAlfaD1_L != null)
                if (AccAlfaD2_L != null)
                    if (AccAlfaD3_L != null)
                        _IntervalInfo.RecordCount = AccAlfaD1_L.Length;

            // создаем массив записей показаний инклинометра и заполн€ем его
            _IntervalInfo.Records = new Record[_IntervalInfo.RecordCount];
            // The other nine arrays are indexed with the same i, so each must be at least as long
            // as AccAlfaD1_L.
            for (int i = 0; i < _IntervalInfo.RecordCount; i++)
            {
                Record r;
                // Each Record gets the interval's scale table and IntervalInfo, so records share
                // scaling with their interval.
                r = new Record(_IntervalInfo.ScaleTable, _IntervalInfo);
                // Initializing the real data
                r.MakeReal(
                    // acceleration on alpha1
                    AccAlfaD1_L[i],
                    // acceleration on alpha2
                    AccAlfaD2_L[i],
                    // acceleration on alpha3
                    AccAlfaD3_L[i],
                    // IFR 1
                    Ifr1_L[i],
                    // IFR 2
                    Ifr2_L[i],
                    // IFR 3
                    Ifr3_L[i],
                    // Magnetic 1
                    Mag1_L[i],
                    // Magnetic 2
                    Mag2_L[i],
                    // Magnetic 3
                    Mag3_L[i],
                    // Depth
                    (double)AccDepth[i]
                );
                _IntervalInfo.Records[i] = r;
            }
            reader.Close();

            if (progressEnabled)
                m_ShowProgressInSplash(100);

            if (progressEnabled)
                m_ShowProgressOff();

            // Cleared after loading so later WPI writes show progress only if ProgressBarEnabled
            // is set again.
            _PgBarEnable = false;
        }
        
        // конструктор старого типа
        public RecordInterval(string fileName, bool onlyInfo)
        {
            // Loads with compression support on and no progress display.
            FillFromFile(fileName, CompressionSupport.On, onlyInfo, false);
        }

        public RecordInterval(string fileName, bool onlyInfo, bool progressEnabled)
        {
            FillFromFile(fileName, CompressionSupport.On, onlyInfo, progressEnabled);
        }

        /// <summary>
        /// Writes the interval with progress shown and recoverMisses set, both true by default.
        /// </summary>
        public static void WriteInterval(RecSession s, IntervalInfo info, string fileName)
        {
            WriteInterval(s, info, fileName, true, true);
        }

        public static void WriteInterval(RecSession s, IntervalInfo info, string fileName, bool showProgress, bool recoverMisses)
        { 
            string path = mp_PlaceFilePath(fileName);
            // The using block closes the writer and file even if DoWrite throws.
            using (BinaryWriter writer = new BinaryWriter(File.Open(path, FileMode.Create)))
            {
                DoWrite(writer, s, info, showProgress, recoverMisses);
            }
        }

        /// <summary>
        /// Lets the formatter make only the plain values that open an interval file (primitives,
        /// and enums such as IntervalType; strings need no type); any other type makes Deserialize throw.
        /// </summary>
        sealed class HeaderBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// Type.GetType with throwOnError false yields null for an unknown name, which falls
            /// through to the exception; System.Int32 is accepted, while System.DateTime or an
            /// array type such as System.Int32[] is neither primitive nor enum and is rejected.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type != null && (type.IsPrimitive || type.IsEnum))
                    return type;
                throw new System.Runtime.Serialization.SerializationException("Type not allowed in interval file: " + typeName);
            }
        }
    }
}
