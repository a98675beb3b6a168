/*
 * Converts between LIS files and sets of GDT files. ConvertLisToGDT writes one GDT file per chosen
 * mnemonic. For each it picks a unique file name, a format, and acoustic begin and delta from the
 * LIS constant table or from StartWaveMks and Delta, plus roof, foot and direction from the
 * records. For GDT to LIS, Add_GTD_Files gathers readers that share one depth step and widens
 * LIS_Roof and LIS_Foot to cover them all. ConvertGDTToLIS then builds one datum per reader and
 * writes a frame for every depth step through a temporary file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Brideno
{
    /// <summary>
    /// ComVisible exposes the class through COM; ConvertLisToGdt and ConvertGdtToLis take strings
    /// and an object so script callers can reach both directions.
    /// </summary>
    [ComVisible(true)]
    public class LIS_GDT_Converter : ILIS_GDT_Converter
    {

        #region Public конвертация LIS в GDT
        /// <summary>
        /// Конвертация LIS в GDT файл 
        /// </summary>
        /// <param name="LIS_Reader">LisReader</param>
        /// <param name="DestPath">Путь к результирующим GDT-файлам</param>
        /// <param name="Mnemonics">Список мнемоник для конвертации</param>
        /// <returns>Имена созданных файлов</returns>
        public string[] ConvertLisToGDT(LISReader LIS_Reader, string DestPath, List<string> Mnemonics)
        {
            // An empty mnemonic list returns an empty array before any progress display or
            // directory creation.
            if (Mnemonics.Count == 0)
                return new string[0];


            bool progress_flag = Progress.Show("Преобразование LIS", false, false);

            List<string> File_names = new List<string>();
            try
            {
                // DestPath is joined to the file name by plain concatenation, so it must end with
                // a separator; ConvertLisToGdt adds one.
                if (!Directory.Exists(DestPath)) { Directory.CreateDirectory(DestPath); }

                int index = 0;
                foreach (string m in Mnemonics)
                {
                    index++;
                    Progress.SetValue(100 * index / Mnemonics.Count);

                    LIS.Block64Datum01 Datum = LIS_Reader.GetDatum(m);
                    // Создаём GDT-файл со всей информацией о канале
                    //--------------------------------------------------------------

                    //Имя будущего GTD-файла
                    string GDT_FileName = m;
                    //Отображаемое имя будет равно мнемонике
                    //Теперь заменим все недопустимые символы "_"
                    foreach (char c in Path.GetInvalidFileNameChars())
                    {
                        // Every character that is invalid in a file name becomes '_'; e.g. "A/B"
                        // becomes "A_B".
                        GDT_FileName = GDT_FileName.Replace(c, '_');
                    }
                    //Формируем имя  
                    string test_name = DestPath + "$geo" + GDT_FileName;

                    // When "$geoGR.gdt" exists, "$geoGR_2.gdt", then "$geoGR_3.gdt" and so on are
                    // tried until a free name is found.
                    int UniqueIndex = 2;

                    string localName = test_name;

                    //Проверим его существование
                    while (File.Exists(localName + ".gdt"))
                    {
                        //Добавим порядковый номер
                        localName = test_name + "_" + UniqueIndex.ToString();
                        UniqueIndex++;
                    }

                    //Ура, мы нашли имя файла которого нет на диске
                    test_name = localName + ".gdt";
                    File_names.Add(test_name);

                    //Собственственно GDT-данные будем получать через промежуточный лист
                    List<LISRecord> LisData = LIS_Reader.GetData(m);
                    GDTWriter GDF = new GDTWriter(test_name, GDT_FileName);
                    GDF.Params.NullValueStr = LIS_Reader.Block64Data.NullValue.ToString();
                    GDF.Params.Begin = 0;
                    GDF.Params.Delta = 0;
                    GDF.Params.End = 0;

                    // More than one value per frame is treated as a wave curve, which needs begin,
                    // delta and end.
                    if (LIS_Reader.GetDataCount(m) > 1)
                    {
                        uint WFZ;
                        try
                        {
                            // The last character of the mnemonic is taken as the wave number, e.g.
                            // "WF2" gives 2; a non-digit throws FormatException, which gives 0.
                            WFZ = Convert.ToUInt32(m[m.Length - 1].ToString());
                        }
                        catch (FormatException)
                        {
                            WFZ = 0;
                        }

                        int Wfs = 0;
                        int Wfz = 0;

                        string stemp = LIS_Reader.GetBlock34Param("CONS", "WFS" + WFZ.ToString(), 4);
                        string ztemp = LIS_Reader.GetBlock34Param("CONS", "WFZ" + WFZ.ToString(), 4);
                        // Priority: a positive global WFS wins, with WSD as begin; then the
                        // per-wave WFSn and WFZn when both parse and WFSn is positive; otherwise
                        // the StartWaveMks and Delta properties. A null string converts to 0 here.
                        if (Convert.ToInt32(LIS_Reader.GetBlock34Param("CONS", "WFS", 4)) > 0)
                        {
                            GDF.Params.Delta = Convert.ToInt32(LIS_Reader.GetBlock34Param("CONS", "WFS", 4));
                            GDF.Params.Begin = Convert.ToInt32(LIS_Reader.GetBlock34Param("CONS", "WSD", 4));
                        }
                        else if (stemp != null && ztemp != null &&
                            Int32.TryParse(stemp, out Wfs) && Int32.TryParse(ztemp, out Wfz) &&
                            Wfs > 0)
                        {
                            GDF.Params.Delta = Wfs;
                            GDF.Params.Begin = Wfz;
                        }
                        else
                        {
                            GDF.Params.Begin = StartWaveMks;
                            GDF.Params.Delta = Delta;
                        }

                        // End is the time of the last sample; e.g. Begin 10, Delta 2 and 500
                        // values give 10 + 499 * 2 = 1008.
                        GDF.Params.End = (int)(GDF.Params.Begin + (LIS_Reader.GetDataCount(m) - 1) * GDF.Params.Delta);

                        GDF.Params.Format = 3;
                        // Wave curves get format 3 unless the datum's curve class is 5, which is
                        // kept as the format.
                        if (Datum.APICrvClass == 5)
                            GDF.Params.Format = Datum.APICrvClass;
                    }
                    else
                    {
                        // Single-value curves with view code 66 get format 2 and others format 1,
                        // the reverse of the mapping ConvertGDTToLIS applies.
                        if (Datum.ViewCode == 66)
                        {
                            GDF.Params.Format = 2;
                        }
                        else
                        {
                            GDF.Params.Format = 1;
                        }
                    }

                    // LIS keeps depth and step in hundredths, so they are divided by 100; e.g. a
                    // CadreStep of 20 gives 0.2.
                    GDF.Params.Step = LIS_Reader.Block64Data.CadreStep / 100.0;
                    if (LIS_Reader.Block64Data.UpDown == 1)
                        GDF.DirectionUp = true;
                    else
                        GDF.DirectionUp = false;

                    double localRoof = LisData[0].Depth / 100;
                    double localFoot = LisData[LisData.Count - 1].Depth / 100;

                    // The last record spans FramesCount frames, so the far end lies (FramesCount -
                    // 1) * step beyond its depth; e.g. depth 1000, 5 frames and step 0.2 give
                    // 1000.8 going down or 999.2 going up.
                    double DepthStep = (LisData[LisData.Count - 1].FramesCount - 1) * GDF.Params.Step;
                    double Foot_Bak;
                    if (GDF.DirectionUp)
                        Foot_Bak = localFoot - DepthStep;
                    else
                        Foot_Bak = localFoot + DepthStep;

                    // For UpDown 1 the first record sets Foot and the extended end sets Roof;
                    // after writing, InvertDepth runs for that case only.
                    if (LIS_Reader.Block64Data.UpDown == 1)
                    {
                        //Спуск
                        GDF.Params.Foot = localRoof;
                        GDF.Params.Roof = Foot_Bak;
                    }
                    else
                    {
                        //Подъем!
                        GDF.Params.Roof = localRoof;
                        GDF.Params.Foot = Foot_Bak;
                    }
                    //Запишем данные
                    GDF.WriteArrayList(LisData, LIS_Reader.GetDatum(m).ViewCode);
                    //Если это подъем, инвертируем глубину
                    if (LIS_Reader.Block64Data.UpDown == 1)
                    {
                        GDF.InvertDepth();
                    }
                    //--------------------------------------------------------------

                }
            }
            finally
            {
                if (progress_flag)
                    Progress.Close();
            }
            // Names are returned in mnemonic order, one per converted curve.
            return File_names.ToArray();
        }


        /// <summary>
        /// Значение Roof для LIS
        /// </summary>
        public double LIS_Roof = 0;
        /// <summary>
        /// Значение Foot для LIS
        /// </summary>
        public double LIS_Foot = 0;

        /// <summary>
        /// Конвертация gdt в LIS
        /// </summary>
        /// <param name="LisFileName">Имя создаваемого файла в формате LIS</param>
        /// <param name="files">Список имён gdt-файлов</param>
        public void ConvertGDTToLIS(string LisFileName, List<string> files)
        {
            // The bounds are cleared so they come only from this file list.
            LIS_Roof = 0;
            LIS_Foot = 0;
            GDTReaders.Clear();
            Add_GTD_Files(files);
            ConvertGDTToLIS(LisFileName);
        }

        /// <summary>
        /// Конвертация добавленных gdt-файлов в LIS
        /// </summary>
        /// <param name="LisFileName">Имя создаваемого файла в формате LIS</param>
        public void ConvertGDTToLIS(string LisFileName)
        {
            bool progress_flag = Progress.Show("Запись LIS", false, false);
            // The temporary file is deleted in finally, even on an exception or on the early
            // return for an empty reader list.
            string TempFileName = Path.GetTempFileName();
            try
            {
                if (GDTReaders.Count == 0)
                    return;

                LISWriter Writer = new LISWriter(LisFileName);
                Writer.CodePage = CodePage;
                Writer.Block64Data.NullValue = LisNullValue;

                // One datum per reader, in reader order; frames are written in the same order
                // later.
                LIS.Block64Datum01[] Datums = new LIS.Block64Datum01[GDTReaders.Count];
                int FrameSize = 0;

                //Таблица констант акустики
                LIS.Block34Table ConsTable = new LIS.Block34Table("CONS");
                ConsTable.Make5Columns("MNEM", "STAT", "PUNI", "TUNI", "VALU");
                uint WaveIndex = 1;

                for (int j = 0; j < Datums.Length; j++)
                {
                    GDTReader R = GDTReaders[j];
                    Datums[j] = new LIS.Block64Datum01();

                    //Мнемоника не длиннее 4 символов
                    string Mnemonic = R.Params.Caption;
                    // Only the last four characters are kept, e.g. "WAVE12" becomes "VE12".
                    if (Mnemonic.Length > 4)
                        Mnemonic = Mnemonic.Substring(Mnemonic.Length - 4);

                    Datums[j].Mnemonic = Mnemonic;
                    Datums[j].Data_Size = (ushort)R.DataSize;
                    Datums[j].WorkID = " ";
                    Datums[j].WorkNumber = " ";
                    Datums[j].Units = R.Params.Measure;
                    Datums[j].APICrvClass = (byte)R.Params.Format;

                    if (R.Params.Format == 3)
                    {
                        uint WFZ;
                        try
                        {
                            // The wave number comes from the caption's last digit, or else from
                            // WaveIndex, which counts format-3 readers from 1 and advances either
                            // way.
                            WFZ = Convert.ToUInt32(R.Params.Caption[R.Params.Caption.Length - 1].ToString());
                        }
                        catch (FormatException)
                        {
                            WFZ = WaveIndex;
                        }
                        // Begin and Delta are stored as WFZn and WFSn rows, the per-wave constants
                        // ConvertLisToGDT reads back.
                        ConsTable.Add5ColumnRow("WFZ" + WFZ.ToString(), "ALLO", "US", "US", (int)R.Params.Begin);
                        ConsTable.Add5ColumnRow("WFS" + WFZ.ToString(), "ALLO", "US", "US", (int)R.Params.Delta);
                        WaveIndex++;
                    }

                    // Formats 3 and 5, 1 and 2 get their view codes; any other format keeps the
                    // datum's default view code.
                    if (R.Params.Format == 3 || R.Params.Format == 5)
                    {
                        Datums[j].ViewCode = 79;
                    }
                    else if (R.Params.Format == 1)
                    {
                        Datums[j].ViewCode = 68;
                    }
                    else if (R.Params.Format == 2)
                    {
                        Datums[j].ViewCode = 66;
                    }

                    Datums[j].DataCount = 1;
                    // A frame is the sum of all datum sizes, since each depth step writes one
                    // value block per reader.
                    FrameSize += Datums[j].Data_Size;
                    // Each reader's array is opened here and closed after the last frame, before
                    // WriteLIS reads the temporary file.
                    GDTReaders[j].OpenArray();
                }

                Writer.Block34Tables.Add(ConsTable);
                Writer.Block64Data.DataFrameSize = (ushort)FrameSize;
                Writer.Block64Data.DepthViewCode = 73;
                // Add_GTD_Files admits only readers with equal steps, so the first reader's step
                // applies to all; it is scaled by 100 to LIS units.
                Writer.Block64Data.CadreStep = (float)GDTReaders[0].Params.Step * 100f;
                Writer.Block64Data.Datum01 = Datums;
                Writer.Block64Data.UpDown = 255;
                Writer.StartDepth = (int)(LIS_Roof * 100);

                double DepthStep = GDTReaders[0].Params.Step;
                double Depth = LIS_Roof;
                // Example: roof 100, foot 110 and step 0.2 give 50 + 1 = 51 depth steps.
                int DepthCount = (int)((LIS_Foot - LIS_Roof) / DepthStep + 1);

                //Данные пишем через временный файл
                using (FileStream TempStream = new FileStream(TempFileName, FileMode.Create))
                {
                    BinaryWriter bw = new BinaryWriter(TempStream);
                    for (int t = 0; t < DepthCount; t++)
                    {
                        Progress.SetValue(100 * t / DepthCount);
                        for (int u = 0; u < Datums.Length; u++)
                        {
                            // Each depth step writes every reader's block in datum order, forming
                            // one LIS frame.
                            byte[] Frame = GDTReaders[u].GetDataForLIS(Depth, Writer.Block64Data.NullValue);
                            bw.Write(Frame);
                        }
                        Depth += DepthStep;
                        // Rounding to three decimals keeps repeated additions of the step from
                        // drifting, so lookups hit the intended depths.
                        Depth = Math.Round(Depth, 3);
                    }
                    // Rewound so WriteLIS reads the frames from the start.
                    TempStream.Position = 0;

                    foreach (GDTReader r in GDTReaders)
                        r.CloseArray();

                    Writer.WriteLIS(TempStream, TempStream.Length);
                }
            }
            finally
            {
                if (File.Exists(TempFileName))
                    File.Delete(TempFileName);
                if (progress_flag)
                    Progress.Close();
            }
        }
        #endregion

        #region Переменные и свойства
        private int _StartWaveMks;
        private int _Delta = 1;
        private int _CodePage = 866;
        private float _LisNullValue = 32768;
        /// <summary>
        /// Filled by Add_GTD_Files and consumed in order by ConvertGDTToLIS.
        /// </summary>
        public List<GDTReader> GDTReaders = new List<GDTReader>();

        /// <summary>
        /// Начало временных интервалов WFG1 и тд.
        /// </summary>
        public int StartWaveMks
        {
            get { return _StartWaveMks; }
            set { _StartWaveMks = value; }
        }
        /// <summary>
        /// Дельта
        /// </summary>
        public int Delta
        {
            get { return _Delta; }
            set { _Delta = value; }
        }
        /// <summary>
        /// Кодовая страница для передачи данных в LIS-файл
        /// </summary>
        public int CodePage
        {
            get { return _CodePage; }
            set { _CodePage = value; }
        }

        /// <summary>
        /// Код отсутствия значения данных в файле LIS
        /// </summary>
        [GlobalizedCategory("LIS"), GDisplayName("Код отсутствия значения")]
        public float LisNullValue
        {
            get { return _LisNullValue; }
            set { _LisNullValue = value; }
        }
        #endregion

        #region Аналог ConvertGDTToLIS() для скрипта

        /// <summary>
        /// Конвертировать LIS в GDT-файлы
        /// </summary>
        /// <param name="fileName">Имя LIS-файла</param>
        /// <param name="path">Папка куда будет произведено сохранение GDT-файлов</param>
        /// <returns>Массив имён созданных GDT-файлов</returns>
        public string[] ConvertLisToGdt(string fileName, string path)
        {
            // The trailing backslash lets ConvertLisToGDT concatenate the path and file name
            // directly.
            if (!path.EndsWith(@"\"))
                path += @"\";
            LISReader l = new LISReader(fileName);
            l.Scan();



            List<string> MList = new List<string>();
            foreach (LIS.Block64Datum01 d in l.Block64Data.Datum01)
                MList.Add(d.Mnemonic);
            // A null selection returns null, while an empty selection reaches ConvertLisToGDT and
            // returns an empty array.
            object[] ResultA = GlobalUI.UI.ItemsSelection(MList, true,
                "", null);
            if (ResultA != null)
            {
                List<string> MnemList = new List<string>();
                foreach (object r in ResultA)
                    MnemList.Add((string)r);
                return ConvertLisToGDT(l, path, MnemList);
            }

            return null;
        }

        /// <summary>
        /// Конвертация gdt в LIS
        /// </summary>
        /// <param name="lisFileName">Имя создаваемого файла в формате LIS</param>
        /// <param name="files">Список имён gdt-файлов</param>
        public void ConvertGdtToLis(string lisFileName, object /*Array of string*/ files)
        {
            // Only a string array is accepted; any other value shows an error and converts
            // nothing.
            if (files is string[])
            {
                ConvertGDTToLIS(lisFileName, new List<string>((string[])files));
            }
            else
            {
                GlobalUI.UI.ShowErrorMessageBox("Неверный параметр", "GdtToLis");
            }
        }

        #endregion
        #region Сервисные функции
        /// <summary>
        /// Сервисная функция для корректного добавления файлов GTD в список файлов для конвектирования в Lis
        /// </summary>
        public void Add_GTD_Files(List<string> list)
        {

            foreach (string FileName in list)
            {
                // Existence is checked on the ".gpd" data file that GDTReader reads, so the list
                // holds base names without that extension.
                if (!File.Exists(FileName + ".gpd"))
                {
                    // Answering yes skips this file; answering no stops processing the rest of the
                    // list, keeping readers already added.
                    if (GlobalUI.UI.ShowQuestionMessageBox("Не найден файл с данными ( " + FileName + ")\r\n" +
                        "Продолжить", "GDT2LIS", true))
                    {
                        continue;
                    }
                    else
                    {
                        return;
                    }
                }

                bool Skip_Flag = false;

                // A file name already present among the readers is not added again.
                foreach (GDTReader r in GDTReaders)
                    if (FileName == r.FileName)
                        Skip_Flag = true;

                if (!Skip_Flag)
                {
                    //Найдём всё необходимое в файле GDT
                    GDTReader R = new GDTReader(FileName);

                    if (GDTReaders != null && GDTReaders.Count > 0)
                    {
                        GDTReader f = GDTReaders[0];
                        // A different depth step rejects the file; the answer decides whether to
                        // continue with the next file or stop.
                        if (R.Params.Step != f.Params.Step)
                        {
                            if (GlobalUI.UI.ShowQuestionMessageBox(
                                "Шаг глубины должен быть одинаковым.\r\n" +
                                "Не удалось добавить файл ( " + R.FileName + ")\r\n" +
                                "Продолжить", "GDT2LIS", false))
                            {
                                continue;
                            }
                            else
                            {
                                return;
                            }
                        }

                        // The bounds widen to the smallest roof and the largest foot seen.
                        if (R.Params.Roof < LIS_Roof)
                            LIS_Roof = R.Params.Roof;
                        if (R.Params.Foot > LIS_Foot)
                            LIS_Foot = R.Params.Foot;

                        GDTReaders.Add(R);
                    }
                    else
                    {
                        // The first reader sets the bounds directly, so the zeros from
                        // ConvertGDTToLIS's reset do not limit the range.
                        LIS_Roof = R.Params.Roof;
                        LIS_Foot = R.Params.Foot;
                        GDTReaders.Add(R);
                    }
                }
            }
        }



        #endregion
    }




}
