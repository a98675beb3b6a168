/*
 * Keeps one recording session's per-step records in a backing file and indexes them in memory. It
 * also exports index ranges of those records to spectrum text, LIS, GDT, LAS and WPI files, and
 * imports curves from GDT and LAS files. AddRecord appends a serialized record and registers a
 * RecordIndexer keyed by the record's DestIndex that remembers the file offset; LoadBackUp
 * rebuilds the same index from an existing file. GetData reads a record back through its indexer,
 * but only when the extistIndexes flag for that index is set. Curve values at cacheable indexes
 * are also kept in the nested CurvesCache, so GetValue can answer without touching the file. Start
 * must run first, since it opens the file and the shared reader and writer, and AddRecord ignores
 * records while no file is open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Drawing;

namespace Brideno.Registration
{
  public class RecSession
  {
    /// <summary>
    /// Decides how GetIndex and AddIndexer turn incoming data into an index key: Time uses
    /// milliseconds since StartTime, and any other value uses the depth in centimetres.
    /// </summary>
    private SamplingType _samplingType;
    /// <summary>
    /// Sets the defaults shared by all sessions. LasEncoding later becomes the LAS code page in
    /// SaveCurvesToLAS, and the log path is built inside RegPaths.BackUpPath.
    /// </summary>
    static RecSession()
    {
      LasEncoding = TextEncoding.Dos;
      logFile = Path.Combine(RegPaths.BackUpPath, "bakup.log");
    }
    public SamplingType SamplingType
    {
      get { return _samplingType; }
      set { _samplingType = value; }
    }
    // Словарь с акустическими сигналами по идексам в файле
    private Dictionary<long, RecordIndexer> recordIndexers = new Dictionary<long, RecordIndexer>();

    /// <summary>
    /// Wraps the same dictionary as the recordIndexers field; the class uses both names for one
    /// map, so swapping the field through the setter changes what every method sees.
    /// </summary>
    private Dictionary<long, RecordIndexer> RecordIndexers
    {
      get { return recordIndexers; }
      set { recordIndexers = value; }
    }

    public static string logFile;
    /// <summary>
    /// The backing file of serialized records, opened by Start. New records are appended at its end
    /// and located later by the offsets stored in each RecordIndexer; ReCalculateAll can also
    /// rewrite records in place.
    /// </summary>
    public FileStream StoreFile;
    /// <summary>
    /// Set once in the constructor; it is the zero point for time-sampled indexes in GetIndex and
    /// AddIndexer, so records must not be timed before it.
    /// </summary>
    public DateTime StartTime;
    /// <summary>
    /// Wraps StoreFile and is used only by the in-place rewrite in ReCalculateAll; it shares the
    /// stream's Position with bReader.
    /// </summary>
    private BinaryWriter bWriter;
    /// <summary>
    /// Wraps StoreFile and is handed to every RecordIndexer, so reading any record moves the shared
    /// stream Position. This is why AddRecord seeks to the end before it writes.
    /// </summary>
    private BinaryReader bReader;
    /// <summary>
    /// Per-index flags. GetData returns null for any index whose flag is not set, even when an
    /// indexer exists; DeleteData clears the flag and AddRecord and LoadBackUp set it.
    /// </summary>
    private ExtistIndexes extistIndexes;
    /// <summary>
    /// The MM value of each record, keyed by DestIndex; a later record at the same index replaces
    /// the earlier value. AddRecord and LoadBackUp fill it, GetMM reads it, and DeleteData and
    /// Clear remove entries.
    /// </summary>
    private Dictionary<long, MMark> value_dicNeft;
    private CurvesCache curvesCache;
    private bool showLasSavingProg;
    /// <summary>
    /// For each curve name, the last LAS row index at which SaveCurvesToLAS found a real value. It
    /// is cleared at the start of every LAS save, and Avg uses it as the left end of its
    /// interpolation.
    /// </summary>
    private Dictionary<string, long> namesToId;

    /// <summary>
    /// Only feeds Direction here; the export methods take the time-or-depth choice from
    /// IntervalInfo.RegistredByTime instead.
    /// </summary>
    private bool registredByTime;
    [Browsable(false)]
    public bool RegistredByTime
    {
      get { return registredByTime; }
      set { registredByTime = value; }
    }

    /// <summary>
    /// A time session is ByTime; a depth session that ended at its top (smallest depth) was
    /// recorded going up, any other going down.
    /// </summary>
    [Browsable(false)]
    public RecDirection Direction => RegistredByTime ? RecDirection.ByTime : (MinIndex != MaxIndex && LastDepth <= MinIndex ? RecDirection.Up : RecDirection.Down);

    /// <summary>
    /// Looks only at the indexer map, with no rounding and no extistIndexes check, so the depth
    /// must already be an exact key.
    /// </summary>
    public bool HasData(long depth)
    {
      return recordIndexers.ContainsKey(depth);
    }
    // Получить данные на глубине 
    // depth - глбина
    //Возвращает значения на глубине или null
    public OneStepRecord GetData(long depth)
    {
      // The depth is rounded down to the step grid before the lookup, and a record is returned
      // only when both the flag and the indexer exist. For example, with Step 10 a depth of 127
      // reads the key 120. An IOException while reading yields null instead of propagating.
      try
      {
        long d = RoundToStep(depth);
        if (extistIndexes[d])
        {
          if (RecordIndexers.ContainsKey(d))
            return RecordIndexers[d].GetData();
          return null;
        }
      }
      catch (IOException)
      {
        return null;
      }
      return null;
    }

    /// <summary>
    /// Removes the exact index from all four stores: the indexer map, the flags, the curve cache
    /// and the MM map. The record bytes stay in StoreFile but can no longer be reached. No rounding
    /// is applied.
    /// </summary>
    public void DeleteData(long depth)
    {
      if (RecordIndexers.ContainsKey(depth))
        RecordIndexers.Remove(depth);
      extistIndexes[depth] = false;
      curvesCache.Delete(depth);
      if (value_dicNeft.ContainsKey(depth))
        value_dicNeft.Remove(depth);
    }
    //возвращает значения за данной глбиной
    // depth - глубина
    // nextDepth - ограничивающая глубина
    public OneStepRecord GetData(long depth, long nextDepth)
    {
      // Probes every integer from depth to nextDepth inclusive, not every Step, and each probe is
      // rounded by GetData. With Step 10, depth 100 and nextDepth 110, the probes 100 to 109 all
      // read key 100, and only 110 reads key 110. The first record found wins.
      for (long d = depth; d <= nextDepth; d++)
      {
        OneStepRecord result = GetData(d);
        if (result != null) return result;
      }
      return null;
    }

    /// <summary>
    /// AddRecord only ever clears this value, when the jump from it exceeds
    /// Curve.DepthBreakThreshold. While it holds a value, DeleteRange removes the records lying
    /// between it and each newly added index.
    /// </summary>
    public long? PrevSkDepth { get; set; }

    /// <summary>
    /// Walks from the smaller to the larger of the two indexes by Step, skipping both ends, and the
    /// larger end is never reached because the comparison is strict. With PrevSkDepth 100, di 140
    /// and Step 10, it deletes 110, 120 and 130. The method does nothing when PrevSkDepth is null.
    /// </summary>
    private void DeleteRange(long di)
    {
      if (!PrevSkDepth.HasValue)
        return;
      long max, min;
      min = Math.Min(di, PrevSkDepth.Value);
      max = Math.Max(di, PrevSkDepth.Value);
      for (long d = min; d < max; d += Step)
      {
        if (d == PrevSkDepth.Value || d == di)
          continue;
        DeleteData(d);
      }
    }

    /// <summary>
    /// Записи сессии по возрастанию глубины; запись читается (через RecordIndexer) при обращении к ней.
    /// </summary>
    public IReadOnlyList<OneStepRecord> Recs => new SessionRecords(this);

    /// <summary>
    /// The index keys are sorted into an array once, at construction, and only flagged keys are
    /// kept. Records added afterwards are not seen, and each access reads the file again through
    /// GetData, so an element can be null if the read fails.
    /// </summary>
    class SessionRecords : IReadOnlyList<OneStepRecord>
    {
      readonly RecSession s;
      readonly long[] depths;
      public SessionRecords(RecSession s) { this.s = s; depths = s.recordIndexers.Keys.Where(k => s.extistIndexes[k]).OrderBy(k => k).ToArray(); }
      public int Count => depths.Length;
      public OneStepRecord this[int i] => s.GetData(depths[i]);
      public IEnumerator<OneStepRecord> GetEnumerator() => depths.Select(d => s.GetData(d)).GetEnumerator();
      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Counts indexers, not flags. AddRecord uses zero to restart TrueDiapason, and SaveCurvesToLAS
    /// uses zero to skip saving entirely.
    /// </summary>
    public int Count
    {
      get { return recordIndexers.Count; }
    }

    /// <summary>
    /// Truncating the file makes every stored offset meaningless, so the indexers, flags, MM map
    /// and cache are all emptied with it. TrueDiapason is left as it is; AddRecord resets it when
    /// the next record arrives, because Count is then 0.
    /// </summary>
    public void Clear()
    {
      maxIndex = null;
      minIndex = null;
      RecordIndexers.Clear();
      StoreFile.SetLength(0);
      extistIndexes.Clear();
      value_dicNeft.Clear();
      curvesCache.Data.Clear();
    }

    /// <summary>
    /// Recalculates in place, without appending new copies of the records.
    /// </summary>
    public void ReCalculateAll(Planshet plt)
    {
      ReCalculateAll(plt, false);
    }

    /// <summary>
    /// Recalculates curves for every indexed record. With createNew false, each record is copied
    /// through a MemoryStream, the curves are recalculated on the copy, only curves the record
    /// already had get the new values, and the record is rewritten at its own offset. With
    /// createNew true, the recalculated records go to a temporary file first and are appended with
    /// AddRecord after the loop. AddRecord changes RecordIndexers, so calling it during the foreach
    /// would break the enumeration.
    /// </summary>
    public void ReCalculateAll(Planshet plt, bool createNew, Action<OneStepRecord> calcDataEvent = null)
    {
      bool prShowed = Progress.Show("Пересчет пли...", false);
      string tempFile = null;
      FileStream tmpStore = null;
      
      try
      {
        if (createNew)
        {
          tempFile = Path.GetTempFileName();
          tmpStore = new FileStream(tempFile, FileMode.Create, FileAccess.ReadWrite);
        }

        int total = RecordIndexers.Count;
        int pos = 0;
        foreach (var r in RecordIndexers.Values)
        {
          // When there are no records the loop body never runs, so total is never a divisor of
          // zero here.
          Progress.SetValue(pos * 100 / total);

          OneStepRecord rec = r.GetData();
          if (createNew)
          {
            // The copy is taken before calcDataEvent and CalculateCurves run, so curves those
            // steps drop can be restored from it below.
            OneStepRecord oldRecD = rec.GetClone();
            if (calcDataEvent != null)
              calcDataEvent(rec);
            rec.CalculateCurves(plt);
            foreach (var item in oldRecD.CurvesData)
            {
              if (!rec.CurvesData.ContainsKey(item.Key))
                rec.CurvesData.Add(item.Key, item.Value);
            }

            curvesCache.SetData(rec);
            rec.Serialize(tmpStore);
          }
          else
          {
            // A serialize and deserialize round trip gives an independent copy, so CalculateCurves
            // cannot add new curve keys to the record that is written back. The cache, however,
            // receives every recalculated curve from the copy.
            MemoryStream ms = new MemoryStream();
            rec.Serialize(ms);
            ms.Position = 0;
            OneStepRecord recNew = OneStepRecord.Deserialize(ms);
            recNew.CalculateCurves(plt);
            curvesCache.SetData(recNew);
            foreach (var item in recNew.CurvesData.Keys)
            {
              if (rec.CurvesData.ContainsKey(item))
                rec.CurvesData[item] = recNew.CurvesData[item];
            }
            // Positions the shared stream at the record's stored offset so that bWriter overwrites
            // the old bytes there.
            StoreFile.Position = r.Adress;
            rec.Serialize(bWriter);
          }

          // The cancel check comes after the current record is written. In createNew mode, the
          // records processed before cancelling are still appended below.
          if (Progress.Canceling) break;
          pos++;

        }
        if (createNew)
        {
          if (tmpStore != null)
          {
            tmpStore.Position = 0;
            while (tmpStore.Position < tmpStore.Length)
            {
              // Each re-appended record gets a new offset at the end of StoreFile, and AddIndexer
              // replaces the old indexer with the same key. The old bytes remain in the file.
              AddRecord(OneStepRecord.Deserialize(tmpStore));
            }
          }
        }

      }
      finally
      {
        if (tmpStore != null)
          tmpStore.Close();
        if (tempFile != null && File.Exists(tempFile))
          File.Delete(tempFile);
        if (prShowed) Progress.Close();
      }
    }

    /// <summary>
    /// These are nullable so that the first record always sets both bounds. The public getters
    /// report 0 while they are unset.
    /// </summary>
    private long? minIndex;
    private long? maxIndex;
    public long MaxIndex
    {
      get
      {
        if (maxIndex.HasValue) return maxIndex.Value;
        return 0;
      }
      set { maxIndex = value; }
    }
    public long MinIndex
    {
      get
      {
        if (minIndex.HasValue) return minIndex.Value;
        return 0L;
      }
      set { minIndex = value; }
    }
    /// <summary>
    /// The key of the most recently indexed record, taken after the time rewrite in AddIndexer.
    /// Direction compares it with MinIndex.
    /// </summary>
    private long lastDepth = 0;
    public long LastDepth
    {
      get { return lastDepth; }
    }

    /// <summary>
    /// The quantization step for all index rounding. RoundToStep divides by it, so a zero step
    /// makes every lookup throw DivideByZeroException.
    /// </summary>
    private int step;
    public int Step
    {
      get { return step; }
      set { step = value; }
    }
    private string id= "";
    /// <summary>
    /// The path of the backing file, set by Start; Dispose deletes the file at this path.
    /// </summary>
    private string Id
    {
        get { return id; }
        set { id = value; }
    }
    /// <summary>
    /// Clears the in-memory state, closes the stream and deletes the backing file. Every exception
    /// is swallowed, so a step that throws silently skips the steps after it.
    /// </summary>
    public void Dispose()
    {
        try
        {
            recordIndexers.Clear();
            curvesCache.Data.Clear();
            if (StoreFile != null)
                StoreFile.Close();
            if (File.Exists(Id))
                File.Delete(Id);
        }
        catch
        {

        }
    }
    // Создатель сессии записией
    // step - шаг квантования
    public RecSession(int step)
    {
        recordIndexers = new Dictionary<long, RecordIndexer>();
        Id= "";
        extistIndexes = new ExtistIndexes();

        trueDiapason = new DepthDiapason();

        value_dicNeft = new Dictionary<long, MMark>();

        curvesCache = new CurvesCache();
        StartTime = DateTime.Now;

        showLasSavingProg = true;
        repeatDepthLimitCM = 100;
        namesToId = new Dictionary<string, long>();
        this.step = step;
    }

    /// <summary>
    /// OpenOrCreate keeps any existing content, so LoadBackUp can rebuild the index from it, and
    /// AddRecord appends after the existing bytes. The reader and writer are created over the same
    /// stream and share its Position.
    /// </summary>
    public void Start(string storeFile, bool resume)
    {
        Id = storeFile;
        StoreFile = new FileStream(Id, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        bWriter = new BinaryWriter(StoreFile);
        bReader = new BinaryReader(StoreFile);
    }

    /// <summary>
    /// Closes the stream but keeps the file and the in-memory index, unlike Dispose, which also
    /// deletes the file.
    /// </summary>
    public void Close()
    {
      if (StoreFile != null)
        StoreFile.Close();
    }

    /// <summary>
    /// Rebuilds the index from an existing backing file. The first record is read only to measure
    /// its size, and the file length divided by that size estimates the record count for the
    /// progress bar; with a 200-byte first record and a 10,000-byte file the estimate is 50, so
    /// record 25 shows 50%. The stream is then rewound and every record is read in order, keyed at
    /// the offset where it starts. TrueDiapason, PrevSkDepth and DeleteRange are not touched.
    /// </summary>
    public void LoadBackUp()
    {
      if (StoreFile.Length <= 0)
        return;
      bool showProgress = false;
      try
      {
        showProgress = Progress.Show("Загрузка бакапа", false);

        OneStepRecord.Deserialize(bReader);
        long firstRecordSize = StoreFile.Position;
        long maxInc = StoreFile.Length / firstRecordSize;
        StoreFile.Position = 0;
        int currentIndex = 0;

        while (StoreFile.Position < StoreFile.Length)
        {
          // The offset is captured before the read, because Deserialize advances the shared stream
          // past the record.
          long posBeforeRead = StoreFile.Position;

          OneStepRecord temp = OneStepRecord.Deserialize(bReader);
          if (temp.MM != null)
          {
            if (value_dicNeft.ContainsKey(temp.DestIndex))
              value_dicNeft[temp.DestIndex] = temp.MM;
            else
              value_dicNeft.Add(temp.DestIndex, temp.MM);
          }
          if (IsCacheable(temp.DestIndex))
            curvesCache.SetData(temp);

          AddIndexer(posBeforeRead, temp);
          extistIndexes[temp.DestIndex] = true;

          Progress.SetValue((int)(currentIndex * 100 / maxInc));
          currentIndex++;
          if (Progress.Canceling) break;
        }
      }
      catch (Exception ex)
      {
        // Any error ends the loading and is only logged; records already indexed stay usable.
        // Cancelling also keeps them.
        FileUtils.WriteExceptionLog(ex, "Загрузка бакапа - ");
      }
      finally
      {
        if (showProgress)
        {
          Progress.Close();
        }
      }
    }

    /// <summary>
    /// The smallest and largest TrueDepth among the records passed to AddRecord, with Up as the
    /// minimum and Down as the maximum. It restarts as a single point when Count is 0.
    /// </summary>
    private DepthDiapason trueDiapason;
    public DepthDiapason TrueDiapason
    {
      get
      {
        return trueDiapason;
      }
      set
      {
        trueDiapason = value;
      }
    }

    /// <summary>
    /// Exact-key lookup with no rounding; returns null when no record with an MM value was stored
    /// at that index.
    /// </summary>
    public MMark GetMM(long d)
    {
      if (!value_dicNeft.ContainsKey(d))
        return null;
      return value_dicNeft[d];
    }

    /// <summary>
    /// Only sessions with a step of at least 10, and indexes from 0 to 500000 inclusive, use the
    /// curve cache. Records outside this range are read from the file on every request.
    /// </summary>
    private bool IsCacheable(long index)
    {
      return Step >= 10 && index >= 0 && index <= 500000;
    }
    /// <summary>
    /// Inside the cacheable range only the cache is consulted, and NaN values are never kept there,
    /// so a NaN curve value comes back as null. Outside that range the record is read from the file
    /// and its stored value is returned as is, NaN included.
    /// </summary>
    public virtual double? GetValue(String name, long depth)
    {
      if (IsCacheable(depth))
      {
        return GetCurveDataCashe(name, depth);
      }
      OneStepRecord oneStepRecord = GetData(depth);
      if (oneStepRecord != null && oneStepRecord.CurvesData.ContainsKey(name))
        return oneStepRecord.CurvesData[name];
      return null;
    }

    /// <summary>
    /// Rounds down to Step before looking up, because cache keys are record DestIndex values.
    /// </summary>
    public double? GetCurveDataCashe(String curName, Int64 d)
    {
      return curvesCache.GetData(RoundToStep(d), curName);
    }

    // добавить одну строку данных на определенную позиции
    // rec - строка данных
    public void AddRecord(OneStepRecord rec)
    {
      long d;
      if (StoreFile == null)
        return;
      if (rec.MM != null)
      {
        if (value_dicNeft.ContainsKey(rec.DestIndex))
          value_dicNeft[rec.DestIndex] = rec.MM;
        else
          value_dicNeft.Add(rec.DestIndex, rec.MM);
      }
      d = rec.TrueDepth;
      // For the first record the range collapses to that single depth; the two comparisons below
      // then widen it record by record.
      if (Count == 0)
        trueDiapason = new DepthDiapason(d, d);
      if (d > TrueDiapason.Down)
        TrueDiapason.Down = d;
      if (d < TrueDiapason.Up)
        TrueDiapason.Up = d;
      extistIndexes[rec.DestIndex] = true;

      // A jump larger than the threshold forgets the previous position, so DeleteRange does not
      // wipe the whole gap between two distant parts of the recording.
      if (PrevSkDepth.HasValue && Math.Abs(PrevSkDepth.Value - rec.DestIndex) > Curve.DepthBreakThreshold)
        PrevSkDepth = null;
      DeleteRange(rec.DestIndex);

      // The record's start offset is the file length before writing. The Seek is needed because
      // reads through bReader leave Position anywhere; for example, a 4000-byte file gets the
      // record at offset 4000.
      long lastPos = StoreFile.Length;
      StoreFile.Seek(0, SeekOrigin.End);
      rec.Serialize(StoreFile);
      AddIndexer(lastPos, rec);
      if (IsCacheable(rec.DestIndex))
        curvesCache.SetData(rec);
    }

    /// <summary>
    /// MinIndex and MaxIndex are updated from the incoming DestIndex. An existing indexer at the
    /// same key is replaced, so a repeated index always resolves to the newest copy, and LastDepth
    /// follows the final key.
    /// </summary>
    private void AddIndexer(long adress, OneStepRecord rec)
    {
      if (!maxIndex.HasValue || rec.DestIndex > MaxIndex)
        maxIndex = rec.DestIndex;
      if (!minIndex.HasValue || rec.DestIndex < MinIndex)
        minIndex = rec.DestIndex;
      // In time sampling, DestIndex is rewritten to the milliseconds since StartTime, rounded to Step. This happens
      // after min/max were updated from the incoming value, so the index key and MinIndex/MaxIndex
      // can differ for the same record.
      if (SamplingType == SamplingType.Time)
        rec.DestIndex = RoundToStep((long)(rec.Time - StartTime).TotalMilliseconds);
      // The indexer keeps the shared reader so that GetData can read the record back lazily from
      // this offset.
      RecordIndexer result = new RecordIndexer(adress, bReader, rec);
      RecordIndexers[rec.DestIndex] = result;
      lastDepth = rec.DestIndex;
    }

    /// <summary>
    /// In time mode the index is the elapsed milliseconds rounded down to Step; a record 2.345 s
    /// after StartTime with Step 100 maps to 2345 and then to 2300. In depth mode the centimetre
    /// depth is rounded.
    /// </summary>
    public long GetIndex(RegistredData d)
    {
      if (SamplingType == SamplingType.Time)
      {
        TimeSpan ts = d.Time - StartTime;
        long index = (long)ts.TotalMilliseconds;
        return RoundToStep(index);
      }
      else
      {
        return RoundToStep(d.DepthCM);
      }
    }

    /// <summary>
    /// Decimal division followed by a cast to long truncates toward zero. With Step 10, 127 becomes
    /// 120 and -127 becomes -120.
    /// </summary>
    public long RoundToStep(long depth)
    {
      return ((long)((decimal)depth / Step)) * Step;
    }
    /// <summary>
    /// Same truncation using integer division, but with a caller-supplied step; the GDT and LAS
    /// exports use it when their output step differs from Step.
    /// </summary>
    public static long RoundToStep(long depth,int st)
    {
        return (depth / st) * st;
    }
    // Кодировка во внешних данных
    public static TextEncoding LasEncoding { get; set; }
    /// <summary>
    /// When set, these strings are appended to the extra text of every curve file written by
    /// SaveCurvesToGdt.
    /// </summary>
    public List<string> PluginComents { get; set; }
    #region Работа с файлом спектров
    //Сохранить Данные по спетрам в файл с именем 
    //fileName-имя файла
    public void SaveSpectrsToTXT(string fileName, List<string> specs)
    {
      bool prShowed = Progress.Show("Сохранение спектров", false);
      try
      {
        long currentIndex;
        long index = RoundToStep(MinIndex);
        long maxIndex = RoundToStep(MaxIndex);
        // The number of steps in the range, used only to scale the progress bar.
        long loopCount = (Math.Max(index, maxIndex) - Math.Min(index, maxIndex)) / Step;
        int countC = 0;
        using (StreamWriter spW = new StreamWriter(fileName, false, System.Text.Encoding.GetEncoding(1251)))
        {
          for (currentIndex = index; currentIndex <= maxIndex; currentIndex += Step)
          {
            Progress.SetValue(countC++, loopCount);

            OneStepRecord rec = GetData(currentIndex);
            if (rec != null)
            {
              spW.WriteLine(String.Format("@{0,10:D},", currentIndex));
              spW.WriteLine(String.Format("d {0,2:D2}.{1,2:D2}.{2}    {3}",
                                          rec.Time.Day, rec.Time.Month, rec.Time.Year, rec.Time.ToLongTimeString()));
              foreach (var spName in specs)
              {
                if (rec.FloatArray.ContainsKey(spName))
                {
                  float[] spec = rec.FloatArray[spName];
                  System.Text.StringBuilder sb = new System.Text.StringBuilder();
                  for (int j = 0; j < spec.Length; j++)
                  {
                    // float.ToString follows the current culture, so decimal commas are turned
                    // into points. Every value, including the last, is followed by a comma.
                    sb.Append(spec[j].ToString().Replace(',', '.') + ",");
                  }
                  spW.WriteLine(String.Format("{0}: {1}", spName, sb));
                }
              }
              spW.WriteLine();
            }
          }
          spW.Flush();
        }
      }
      finally
      {
        if (prShowed)
          Progress.Close();
      }
    }
    #endregion
    #region Сохранение кривых для импорта в LIS
    /// <summary>
    /// Сохранение в LIS-файл
    /// </summary>
    /// <param name="diap">Диапазон сохраняемых данных</param>
    /// <param name="curves">Сохраняемые кривые</param>
    /// <param name="fileName">Имя результирующего файла</param>
    /// <param name="info">Информация о скважине, интервал и т.д.</param>
    public void SaveCurvesToLIS(DepthDiapason diap, Curve[] curves, string fileName,
      IntervalInfo info)
    {
      SaveCurvesToLIS(diap, curves, fileName, info, true);
    }
    /// <summary>
    /// Сохранение в LIS-файл
    /// </summary>
    /// <param name="diap">Диапазон сохраняемых данных</param>
    /// <param name="curves">Сохраняемые кривые</param>
    /// <param name="fileName">Имя результирующего файла</param>
    /// <param name="info">Информация о скважине, интервал и т.д.</param>
    public void SaveCurvesToLIS(DepthDiapason diap, Curve[] curves, string fileName,
      IntervalInfo info, bool stretchValues)
    {
      // Builds every LIS frame in memory, then writes the file in one call. Frames run from the
      // deep end, extended by the largest RecordPointCm of the passed curves, up to the shallow
      // end in Step units. Each curve is sampled at the frame index minus its own record point
      // unless the data was recorded by time.
      bool prShowed = Progress.Show("Сохранение в LIS...", false);
      try
      {
        long index = Math.Min(diap.Up, diap.Down);
        long upDiap = Math.Max(diap.Up, diap.Down) + curves.Max(a => a.RecordPointCm);

        LISWriter lisWriter = new LISWriter(fileName);
        string standardCurveTag = "LisStandardCurve";
        // When enabled, TIME, TDEP and SPD curves are put before the passed curves. They are
        // tagged so the frame loop fills them from record channels instead of from curve
        // calculation.
        if (Reg3Config.Instance.AddStandardCurvesForLIS)
        {
          List<Curve> allCurves = new List<Curve>
          {
            new LineCurve { Tag = standardCurveTag, Name = "TIME", Mnemonic = "TIME", Expression = "TimeSec", Unit = "S" },
            new LineCurve { Tag = standardCurveTag, Name = "TDEP", Mnemonic = "TDEP", Expression = "TrueDepth", Unit = "CM" },
            new LineCurve { Tag = standardCurveTag, Name = "SPD", Mnemonic = "SPD", Expression = "Speed", Unit = "" }
          };
          allCurves.AddRange(curves);
          curves = allCurves.ToArray();
        }

        List<LIS.Block64Datum01> curveInfos = new List<LIS.Block64Datum01>();
        // Numbers the per-acoustic AU and AD rows, so the first acoustic curve gets AU1 and AD1,
        // the second AU2 and AD2.
        uint axuValCounter = 1;
        LIS.Block34Table axuValTable = new LIS.Block34Table("AXU");
        axuValTable.Make5Columns("MNEM", "NAME", "FORMAT", "UNITS", "VALUE");

        // Stays false when no info is given, so curve record-point offsets then always apply.
        bool registredByTime = false;

        if (info != null)
        {
          lisWriter.AddLasInfo("WELL", info.GetWellInfo());
          lisWriter.AddLasInfo("CURVE", info.GetCurveInfo());
          lisWriter.AddLasInfo("PARAMETER", info.RegistratorInfo);
          if (info.Device_Number.Inners.Count > 0)
          {
            foreach (var item in info.Device_Number.Inners)
            {
              string WorkMnemonic = info.GetMnemonic(item.Name);
              if (WorkMnemonic != null)
                lisWriter.AddMnemNumInfo(WorkMnemonic, item.Number);
            }
          }
          else
          {
            string WorkMnemonic = info.GetMnemonic(info.DeviceName);
            if (WorkMnemonic != null)
              lisWriter.AddMnemNumInfo(WorkMnemonic, info.Device_Number.Default);
          }
          lisWriter.AddMnemNumInfo(LIS.LibFormConsts.BasicLevelDefinition, LIS.LibFormConsts.BasicLevelDefinition);
          registredByTime = info.RegistredByTime;
        }

        // Each curve becomes one datum spec, and the per-frame byte size depends on the curve
        // type. A line curve uses 4 bytes, an acoustic curve 2 bytes per wave point, and a
        // spectrum 4 or 2 bytes per point depending on WriteFloatToLis.
        foreach (Curve curve in curves)
        {
          LIS.Block64Datum01 curveInfo = new LIS.Block64Datum01();
          curveInfo.Mnemonic = Translit.Translate(curve.Mnemonic);
          curveInfo.WorkID = ",";
          curveInfo.WorkNumber = ",";
          curveInfo.Units = "";
          curveInfo.APICrvClass = 1;
          curveInfo.DataCount = 1;
          if (curve is LineCurve)
          {
            curveInfo.Data_Size = 4;
            curveInfo.ViewCode = 68;
            curveInfo.Units = Translit.Translate((curve as LineCurve).Unit);
          }
          else if (curve is Acoustic)
          {
            Acoustic ac = curve as Acoustic;
            uint acNumber = axuValCounter;
            axuValTable.Add5ColumnRow("AU" + acNumber.ToString(), "AKU-SEND", "F8.3", "F8.3", ac.WaveStartMks);
            axuValTable.Add5ColumnRow("AD" + acNumber.ToString(), "AKU-SEND", "F8.3", "F8.3", (int)ac.Delta);
            axuValCounter++;
            curveInfo.ViewCode = 79;
            curveInfo.Data_Size = (ushort)(ac.WaveSize * 2);
          }
          else if (curve is Spectr)
          {
            Spectr spectr = curve as Spectr;
            if (spectr.WriteFloatToLis)
            {
              curveInfo.ViewCode = 68;
              curveInfo.Data_Size = (ushort)(spectr.SpectrLength * 4);
            }
            else
            {
              curveInfo.ViewCode = 79;
              curveInfo.Data_Size = (ushort)(spectr.SpectrLength * 2);
            }
          }
          curveInfos.Add(curveInfo);
        }

        if (axuValTable.RowsCount > 0)
          lisWriter.Block34Tables.Add(axuValTable);

        if (info != null && info.LisTables != null)
        {
          lisWriter.Block34Tables.AddRange(info.LisTables);
        }

        lisWriter.Block64Data.Datum01 = curveInfos.ToArray();
        lisWriter.Block64Data.CadreStep = Step;
        lisWriter.Block64Data.CadreStepUnits = "MK  ";
        lisWriter.Block64Data.DataFrameSize = (ushort)(lisWriter.Block64Data.DataSize);
        lisWriter.Block64Data.Units = 255;
        lisWriter.Block64Data.UpDown = 1;
        if (Convert.ToInt32(lisWriter.Block128Data.MaxPhisRecLen) < lisWriter.Block64Data.DataSize)
          lisWriter.Block128Data.MaxPhisRecLen = lisWriter.Block64Data.DataSize.ToString();
        lisWriter.Block64Data.DepthViewCode = 73;
        lisWriter.Block64Data.NullValue = -32768;
        lisWriter.StartDepth = (int)upDiap;

        // One frame per step, both ends included. With index 1000, upDiap 1200 and Step 10 that is
        // 21 frames, each Block64Data.DataSize bytes long.
        int recCount = (int)(((upDiap - index) / Step) + 1);
        // The whole data block is allocated at once. An OutOfMemoryException from a very large
        // range lands in the empty catch below, and then no file is written.
        byte[] writtenData = new byte[recCount * lisWriter.Block64Data.DataSize];
        BinaryWriter bw = new BinaryWriter(new MemoryStream(writtenData));

        long m;
        for (m = upDiap; m >= index; m -= Step)
        {
          // The percentage runs from 0 at the deep end to 100 at the shallow end, since m
          // decreases.
          Progress.SetValue((int)(100L * (upDiap - m) / (upDiap - index)));
          if (Progress.Canceling) break;
          for (int i = 0; i < curves.Length; i++)
          {
            Curve curveI = curves[i];
            long dataDepth = registredByTime ? m : m - curveI.RecordPointCm;

            OneStepRecord db = GetData(dataDepth);
            object curveValue = curveI.GetDataForGdt(db, stretchValues);
            // Standard curves take their value straight from the record's channel named by their
            // Expression, and a missing record or channel gives -9999.
            if (curveI is LineCurve && curveI.Tag != null && curveI.Tag.ToString() == standardCurveTag)
            {
              LineCurve lc = curveI as LineCurve;
              if (db != null && db.Chanels.ContainsKey(lc.Expression))
                curveValue = db.Chanels[lc.Expression];
              else
                curveValue = -9999d;
            }

            if (curveValue is double)
            {
              double value = (double)curveValue;
              // -9999 is written as the LIS null value instead of as a number.
              if (value == -9999d)
                value = lisWriter.Block64Data.NullValue;
              bw.Write(LIS.IEEEfloat2LIS((float)value));
            }
            else if (curveValue is ushort[])
            {
              // Array values are written element by element, ushort values through LIS.Swap and
              // float values through LIS.IEEEfloat2LIS. Any other returned type writes nothing for
              // that curve in this frame.
              ushort[] values = (ushort[])curveValue;
              for (int j = 0; j < values.Length; j++)
                bw.Write(LIS.Swap(values[j]));
            }
            else if (curveValue is float[])
            {
              float[] values = (float[])curveValue;
              for (int j = 0; j < values.Length; j++)
                bw.Write(LIS.IEEEfloat2LIS(values[j]));
            }
          }
        }
        Progress.SetCaption("Запись файла...");
        lisWriter.DataToWrite = writtenData;
        lisWriter.WriteLIS();

      }
      catch (OutOfMemoryException)
      {

      }
      catch (Exception ex)
      {
        FileUtils.WriteExceptionLog(ex, "SaveCurvesToLIS");
      }
      finally
      {
        if (prShowed)
          Progress.Close();

      }
    }
    #endregion
    #region Сохранение данных в GDT (Гранит) v.3
    /// <summary>
    /// Writes to the folder named by the work table, with no interval info.
    /// </summary>
    public void SaveCurvesToGdt(DepthDiapason diap, Curve[] curves)
    {
      SaveCurvesToGdt(diap, curves, null);
    }

    /// <summary>
    /// Reads the RegistrDBEtal entry from WorkTable.rin in the temp folder. It returns null when
    /// that file is missing or when reading fails for any reason.
    /// </summary>
    public static string GetCurentWorkTable()
    {
      string f = null;
      try
      {
        string fileName = Path.GetTempPath() + @"WorkTable.rin";
        if (File.Exists(fileName))
        {
          INIData ft = new INIData(fileName);
          f = ft.GetValue("RegistrDBEtal");
        }
      }
      catch { }
      return f;
    }
    /// <summary>
    /// Сохранить кривые в формат GeoCluster (гдт) в текущую рабочую папку.
    /// </summary>
    /// <param name="diap">диапазон глубин</param>
    /// <param name="curves">новый массив кривых</param>
    /// <param name="info">информация об интервале</param>
    public void SaveCurvesToGdt(DepthDiapason diap, Curve[] curves, IntervalInfo info)
    {
      string path = GetCurentWorkTable();
      if (path == null)
        return;
      if (!Directory.Exists(path))
        return;
      SaveCurvesToGdt(diap, curves, info, path);
    }
    /// <summary>
    /// Uses stretched values by default.
    /// </summary>
    public List<string> SaveCurvesToGdt(DepthDiapason diap, Curve[] curves, IntervalInfo info, string path)
    {
      return SaveCurvesToGdt(diap, curves, path, true, info);
    }

    /// <summary>
    /// Сохранить кривые в формат GeoCluster (гдт).
    /// </summary>
    /// <param name="diap">диапазон глубин</param>
    /// <param name="curves">новый массив кривых</param>
    /// <param name="path">в какую папку сохранять</param>
    /// <returns>массив имен файлов в которых сохранены кривые</returns>
    public List<string> SaveCurvesToGdt(DepthDiapason diap, Curve[] curves
      , string path, bool stretchValues)
    {
      return SaveCurvesToGdt(diap, curves, path, stretchValues, null);
    }
    /// <summary>
    /// Сохранить кривые в формат GeoCluster (гдт).
    /// </summary>
    /// <param name="diap">диапазон глубин</param>
    /// <param name="curves">новый массив кривых</param>
    /// <param name="path">в какую папку сохранять</param>
    /// <returns>массив имен файлов в которых сохранены кривые</returns>
    public List<string> SaveCurvesToGdt(DepthDiapason diap, Curve[] curves
      , string path, bool stretchValues, IntervalInfo info)
    {
      // Writes one GDT file per curve, plus an optional file of per-step LasCode values. Each
      // curve's writer is kept in curve.Tag between the header, data and closing passes. The
      // finally block stops every writer found in a Tag, even after an error.
      List<string> result = new List<string>();
      bool writeMM = Reg3Config.Instance.WriteMMToGDt;
      int curStep = Step;
      // A step set on the planshet's LAS writing parameters replaces the session step. The start
      // is rounded down to that step, but the end is not; with Sk 20 and a range of 1015 to 1100,
      // rows run 1000, 1020, and so on up to 1100.
      if(info != null && info.Planshet.LasWritingParams.Sk.HasValue)
          curStep = info.Planshet.LasWritingParams.Sk.Value;
      long from = Math.Min(diap.Up, diap.Down);
      long to = Math.Max(diap.Up, diap.Down);
      from = RoundToStep(from, curStep);
      bool prShowed = Progress.Show("Сохранение в GDT...", false);

      try
      {
        string newName = "Empty";
        int suffix = 1;
        // Picks a name that no curve uses, ignoring case. On each clash the counter is appended to
        // the name so far, so the sequence is Empty, Empty1, Empty12.
        while (curves.Count(a => a.Name.ToLower() == newName.ToLower()) > 0)
        {
          newName += suffix++;
        }

        LineCurve pCurve = new LineCurve();
        pCurve.Name = newName;

        string fName = Path.Combine(path, StringExtentions.NormalizeFileName(newName) + ".gdt");
        // This writer is always created, but it is started and filled only when WriteMMToGDt is
        // on.
        GDTWriter allCurvesWriter = pCurve.GetGdtWriter(FileUtils.GetUniqueFileName(fName));
        // Indexes are in centimetres and GDT steps and depths in metres, so a step of 20 is
        // written as 0.2.
        allCurvesWriter.Params.Step = curStep / 100.0;
        allCurvesWriter.SetStartDepth(from / 100.0);

        if (writeMM)
          allCurvesWriter.Start_Record();

        foreach (Curve curve in curves)
        {
          // Each curve gets a unique file name in the folder, and the returned list holds these
          // names in curve order.
          string fileName = FileUtils.GetUniqueFileName(Path.Combine(path,
                StringExtentions.NormalizeFileName(Curve.RemoveGreekSymbols(curve.Name)) + ".gdt"));
          result.Add(fileName);
          GDTWriter writer = curve.GetGdtWriter(fileName);
          bool regByTime = false;

          if (info != null)
          {

            if (info.RegistredByTime)
              writer.Addit.Add("REGBYTIME", "1");
            foreach (var item in info.RegistratorInfo)
            {
              writer.Addit.Add(item.MNEM, item.DATA);
            }
            writer.Addit.Add("InstrumentInfo", info.DeviceName);
            writer.Addit.Add("ValueSource", curve.ConstantSourse);

            writer.Addit.Add("DeviceNumber", info.Device_Number.Default);

            writer.Addit.Add("CalibrDATE", "1");

            regByTime = info.RegistredByTime;
            writer.Time = info.StartDateTime;

            if (info.AdditionalGDTInfo != null)
              foreach (var item in info.AdditionalGDTInfo)
              {
                writer.Addit.Add(item.MNEM, item.DATA);
              }

          }
          writer.Params.Remark = WellInfo.CurrentWellInfo.Description;
          writer.Addit.Add("WellNumber", WellInfo.CurrentWellInfo.Well);
          writer.Addit.Add("PlotNumber", WellInfo.CurrentWellInfo.Kust);
          writer.Addit.Add("Field", WellInfo.CurrentWellInfo.Fld);
          writer.Addit.Add("Operator", WellInfo.CurrentWellInfo.Operator);
          curve.Tag = writer;

          writer.Params.Step = curStep / 100.0;

          // For depth recordings the start depth is shifted by the curve's RecordPoint; time
          // recordings start at the plain range start.
          double depth = from / 100.0;
          if (!regByTime)
            depth += (double)curve.RecordPoint;

          writer.SetStartDepth(depth);
          writer.Start_Record();
          curve.ClearPrevData();
          // The LasCode file takes the extra fields and remark of each curve in turn, so it ends
          // up with those of the last curve.
          allCurvesWriter.Addit = writer.Addit;
          allCurvesWriter.Params.Remark = writer.Params.Remark;
          writer.WriteParamData();
        }

        long index;
        for (index = from; index <= to; index += curStep)
        {
          Progress.SetValue((int)(((index - from) * 100f) / (to - from)));
          if (Progress.Canceling)
            break;
          // An exact-index record supplies the LasCode and the manual flag, while each curve reads
          // the first record found in the step-wide window from index to index + curStep. LasCode
          // is 0 when there is no exact record.
          OneStepRecord curRec = GetData(index);
          double lasCode = 0;
          if (curRec != null)
            lasCode = curRec.MM.LasCode;
          if (writeMM)
            allCurvesWriter.WriteData(lasCode);

          for (int i = 0; i < curves.Length; i++)
          {
            Curve item = curves[i];
            OneStepRecord db = GetData(index, index + curStep);
            // A step whose record is flagged IsManual writes 0 for every scalar curve value; array
            // values are written unchanged.
            bool mm = curRec != null && curRec.MM.IsManual;
            object curveValue = item.GetDataForGdt(db, stretchValues);
            GDTWriter wr = item.Tag as GDTWriter;
            if (wr != null)
            {
              if (curveValue is double)
              {
                double cv = (double)curveValue;
                if (mm)
                  cv = 0;
                wr.WriteData((double)cv);
              }
              else if (curveValue is ushort[])
                wr.WriteData(((ushort[])curveValue));
              else if (curveValue is float[])
                wr.WriteData(((float[])curveValue).Select(v => (ushort)v).ToArray());
            }
          }
        }

        // The header is written a second time after the data, now with PluginComents added to each
        // curve's extra text.
        foreach (var curve in curves)
        {
          GDTWriter gt = (curve.Tag as GDTWriter);
          if (gt != null)
          {
            if (PluginComents != null && PluginComents.Count > 0)
            {
              gt.AdditionalStrings.AddRange(PluginComents);
            }
            gt.WriteParamData();
          }
        }
        if (writeMM)
        {
          allCurvesWriter.WriteParamData();
          allCurvesWriter.Stop_Record();
        }
      }
      catch (Exception ex)
      {
        // Any failure is rethrown with a message prefix and the original exception as inner
        // exception; the finally block still closes the progress bar and stops the writers.
        throw new Exception("Ошибка сохранения GDT - файла:\n" + ex.Message, ex);
      }

      finally
      {
        if (prShowed)
          Progress.Close();

        foreach (var curve in curves)
        {
          GDTWriter gt = (curve.Tag as GDTWriter);
          if (gt != null)
            gt.Stop_Record();
        }
      }


      return result;
    }
    #endregion
    #region Сохранение кривых для импорта в LAS

    /// <summary>
    /// Сохранение в LAS-файл
    /// </summary>
    /// <param name="diap">Диапазон сохраняемых данных</param>
    /// <param name="curves">Сохраняемые кривые</param>
    /// <param name="fileName">Имя результирующего файла</param>
    public void SaveCurvesToLAS(DepthDiapason diap, LineCurve[] curves
      , string fileName)
    {
      // Writes with default parameters, no interval info and no parameter display.
      SaveCurvesToLAS(diap, curves, fileName, false, null, new LasWritingParams());
    }

    /// <summary>
    /// When set, a LAS save error is rethrown after being logged; otherwise it is only logged.
    /// </summary>
    public static bool ThrowSavingException { get; set; }

    public bool ShowLASSavingProgress { get { return showLasSavingProg; } set { showLasSavingProg = value; } }

    public void SaveCurvesToLAS(DepthDiapason diap, LineCurve[] curves
      , string fileName, bool showParam, IntervalInfo info, LasWritingParams prms)
    {
      SaveCurvesToLAS(diap, curves, fileName, showParam, info, prms, false);
    }
    /// <summary>
    /// Builds one LAS row per output step, from the low end of the range up to the high end plus
    /// the largest curve record point, then writes the file. Each row holds DEPT, optional TIME,
    /// MARK, SPEED and TDEP columns, and one column per curve whose value is the average of all
    /// session steps inside that row's step. Gaps can be filled by interpolation through Avg, and
    /// an empty session returns at once.
    /// </summary>
    public void SaveCurvesToLAS(DepthDiapason diap, LineCurve[] curves
    , string fileName, bool showParam, IntervalInfo info, LasWritingParams prms, bool mmStep)
    {
      if (Count == 0)
        return;
      bool prShowed = false;
      if (ShowLASSavingProgress)
        prShowed = Progress.Show("Сохранение в LAS...", false);
      try
      {
        bool registredByTime = false;
        if (info != null)
          registredByTime = info.RegistredByTime;

        // For depth recordings the range end is extended by the largest record point, so the curve
        // sampled furthest back still reaches the end of the range.
        long maxRecPoint = 0;
        foreach (LineCurve lc in curves)
        {
          if (maxRecPoint < lc.RecordPointCm)
            maxRecPoint = lc.RecordPointCm;
        }

        //Определение диапазонов
        long index = RoundToStep(Math.Min(diap.Up, diap.Down));
        long upDiap = RoundToStep(Math.Max(diap.Up, diap.Down));
        // This extension does not apply to time recordings, since their curves are sampled without
        // record-point offsets.
        long endDepth = registredByTime ? upDiap : upDiap + maxRecPoint;

        long lasStep = Step;
        if (prms != null && prms.Sk.HasValue)
          lasStep = prms.Sk.Value;

        LASReader lasReader = new LASReader();
        lasReader.ShowLASSavingProgress = ShowLASSavingProgress;
        foreach (LineCurve lc in curves)
        {
          if (!lasReader.DecimalPieces.ContainsKey(lc.Mnemonic))
            lasReader.DecimalPieces.Add(lc.Mnemonic, lc.DecimalPieces.HasValue ? lc.DecimalPieces.Value : 3);
        }

        // Converts indexes to file units: dividing by 100 gives metres, and dividing by 1000 is
        // used when mmStep is set. A lasStep of 20 becomes 0.2.
        double mulModif = mmStep ? 1000 : 100;
        lasReader.Step = lasStep / mulModif;
        if (registredByTime && Reg3Config.Instance.Sk0ForTimeLas)
          lasReader.Step = 0;
        lasReader.StartDepth = RoundToStep(index) / mulModif;
        lasReader.EndDepth = RoundToStep(endDepth) / mulModif;
        // For up-going intervals, the start and stop depths are swapped and the step is negated,
        // while the rows are still produced from the low end upward.
        if (Reg3Config.Instance.CorrectStartStopInLas && info != null && info.Direction == RecDirection.Up)
        {
          lasReader.StartDepth = RoundToStep(endDepth) / mulModif;
          lasReader.EndDepth = RoundToStep(index) / mulModif;
          lasReader.DirectionUp = true;
          lasReader.Step = -lasReader.Step;
        }

        bool replaceDepth = false;
        if (info != null)
        {
          lasReader.LasParams.OtherInfo.Add(new LasInfo("PlntName", "", info.Planshet.Name,
            StringExtentions.Loc("ИД прибора", "Identification of instrument", null)));
          // With this option, the header start and stop come from the interval's true-depth range
          // instead of the index range.
          replaceDepth = info.ReplaceDepthToTrueDepth;
          if (replaceDepth)
          {
            lasReader.StartDepth = (double)(info.TrueDiapason.UpM);
            lasReader.EndDepth = (double)(info.TrueDiapason.DownM);
          }
          info.Well.ReferInfo.UpdateVaribles();
          LasUtils.ApplyInterval(lasReader, info);

          if (prms != null)
          {
            if (prms.AddRegistratorInfo)
            {
              foreach (LasInfo lasI in info.RegistratorInfo)
              {
                lasReader.LasParams.OtherInfo.Add(lasI);
              }
            }
            if (info.OtherLasInfo != null)
              lasReader.LasParams.OtherInfo.AddRange(info.OtherLasInfo);
          }

          if (info.Planshet != null && info.Planshet.ClbDates != null)
          {
            // Each calibration entry must split on ':' into exactly two parts, or it is skipped.
            // The first kept entry becomes CLBD, the next CLBD2, then CLBD3, with the first part
            // added to the description.
            int clbNumber = 1;
            foreach (string clbDate in info.Planshet.ClbDates)
            {
              string[] parts = clbDate.Split(':');
              if (parts.Length != 2)
                continue;
              string numberSuffix = clbNumber <= 1 ? "" : clbNumber.ToString();
              lasReader.LasParams.OtherInfo.Add(new LasInfo("CLBD" + numberSuffix, "", parts[1],
                StringExtentions.Loc("Дата калибровки ", "Calibration date ", null) + parts[0]));
              clbNumber++;
            }
          }
        }
        else
        {
          lasReader.AddStandardInfo();
          LasUtils.ApplyWellInfo(lasReader, WellInfo.CurrentWellInfo);
        }

        // A range whose rounded ends coincide is reported as an error, which the catch below logs.
        if (upDiap == index)
          throw new Exception("Нет данных для сохранения");

        lasReader.ShowParams = showParam;
        lasReader.LasWriteCodePage = (int)LasEncoding;
        lasReader.LasParams.CurvesInfo.Clear();

        // Each column index is taken as the column count before an optional column is added, so
        // DEPT is column 0. An index whose Begin option is off is reassigned below when End is
        // chosen, and rows write to these indexes only when the matching option is nonzero.
        int depthCol = lasReader.LasParams.CurvesInfo.Count;
        lasReader.LasParams.CurvesInfo.Add(new LasInfo("DEPT", "M", "", ""));
        int timeCol = lasReader.LasParams.CurvesInfo.Count;
        if (prms != null && prms.AddTimeCurve == AddCurveParam.Begin)
          lasReader.LasParams.CurvesInfo.Add(new LasInfo("TIME", "", "", ""));
        int markCol = lasReader.LasParams.CurvesInfo.Count;
        // MARK and SPEED are put at the beginning only for depth recordings, but the End branches
        // below add them for time recordings as well.
        if (!registredByTime && prms != null && prms.AddMarkCurve == AddCurveParam.Begin)
          lasReader.LasParams.CurvesInfo.Add(new LasInfo("MARK", "", "", ""));
        int speedCol = lasReader.LasParams.CurvesInfo.Count;
        if (!registredByTime && prms != null && prms.AddSpeedCurve == AddCurveParam.Begin)
          lasReader.LasParams.CurvesInfo.Add(new LasInfo("SPEED", "M/MIN", "", ""));
        int trueDepthCol = 0;
        if (registredByTime)
        {
          trueDepthCol = lasReader.LasParams.CurvesInfo.Count;
          lasReader.LasParams.CurvesInfo.Add(new LasInfo("TDEP", "M", "", ""));
        }

        int firstCurveCol = lasReader.LasParams.CurvesInfo.Count;
        foreach (LineCurve lc in curves)
        {
          // Dots in mnemonics are replaced with '*'. With LASCurveDescPos set to 0, the curve's
          // own description is put before the generated one on the curve line; otherwise the
          // generated description goes to the other-info section and the curve line keeps only the
          // curve's own description.
          string mnem = lc.Mnemonic.Replace('.', '*');
          string desc = lc.GetLasDescription();
          if (Reg3Config.Instance.LASCurveDescPos == 0)
          {
            if (!string.IsNullOrEmpty(lc.Description))
              desc = lc.Description + " " + desc;
          }
          else
          {
            lasReader.LasParams.OtherInfo.Add(new LasInfo(mnem, lc.Unit, "", desc));
            desc = "";
            if (!string.IsNullOrEmpty(lc.Description))
              desc = lc.Description;
          }
          lasReader.LasParams.CurvesInfo.Add(new LasInfo(mnem, lc.Unit, "", desc));
        }

        if (prms != null && prms.AddTimeCurve == AddCurveParam.End)
        {
          timeCol = lasReader.LasParams.CurvesInfo.Count;
          lasReader.LasParams.CurvesInfo.Add(new LasInfo("TIME", "S", "", ""));
        }
        if (prms != null && prms.AddMarkCurve == AddCurveParam.End)
        {
          markCol = lasReader.LasParams.CurvesInfo.Count;
          lasReader.LasParams.CurvesInfo.Add(new LasInfo("MARK", "", "", ""));
        }
        if (prms != null && prms.AddSpeedCurve == AddCurveParam.End)
        {
          speedCol = lasReader.LasParams.CurvesInfo.Count;
          lasReader.LasParams.CurvesInfo.Add(new LasInfo("SPEED", "M/MIN", "", ""));
        }

        // Replaces every curve description with its column number and mnemonic, for example "0
        // DEPT".
        if (Reg3Config.Instance.AltLasDescription)
        {
          for (int col = 0; col < lasReader.LasParams.CurvesInfo.Count; col++)
          {
            lasReader.LasParams.CurvesInfo[col].DESCRIPTION = string.Format("{0} {1}", col,
              lasReader.LasParams.CurvesInfo[col].MNEM);
          }
        }

        // These values carry over from row to row. Time, speed, true depth and seconds keep the
        // last record's values through steps without a record, and lastValues keeps each curve's
        // last real value for interpolation.
        float timeValue = -9999f;
        double[] lastValues = new double[curves.Length];
        for (int j = 0; j < lastValues.Length; j++)
          lastValues[j] = lasReader.Null;
        float trueDepth = 0f;
        float timeSec = 0f;
        float speed = (float)lasReader.Null;
        float nullValue = (float)lasReader.Null;
        namesToId.Clear();

        long depth = RoundToStep(index, (int)lasStep);
        // Rows start at the low end rounded down to the LAS step and continue while depth is at
        // most endDepth, so rows past upDiap exist only for the record-point extension.
        while (depth <= endDepth)
        {
          long nextDepth = depth + lasStep;
          if (Progress.Canceling) throw new CancelException();
          // Past upDiap the percentage goes above 100, because the rows extend to endDepth.
          int percent = (int)(100L * (depth - index) / (upDiap - index));
          if (ShowLASSavingProgress)
            Progress.SetValue(percent);

          float[] curveValues = new float[lasReader.LasParams.CurvesInfo.Count];
          for (int j = 0; j < curveValues.Length; j++)
            curveValues[j] = nullValue;

          //Добавление столбца глубин (записано на глубине)
          curveValues[depthCol] = (float)(depth / mulModif);

          OneStepRecord rec = GetData(depth);
          // Rows beyond upDiap get null time, mark and speed instead of carried-over values.
          bool afterEnd = depth > upDiap;

          if (prms != null && prms.AddTimeCurve != 0)
          {
            if (rec != null)
              timeValue = LASReader.GetTimeValue(rec.Time, LasTimeFormat.Standart);
            curveValues[timeCol] = afterEnd ? nullValue : timeValue;
          }
          // Unlike time and speed, the mark starts at 0 in every row, so a row without a record
          // gets 0 rather than the previous mark.
          float mark = 0f;
          if (prms != null && prms.AddMarkCurve != 0)
          {
            if (rec != null)
              mark = rec.MM.LasCode;
            curveValues[markCol] = afterEnd ? nullValue : mark;
          }
          //Добавление столбца скоростей
          if (prms != null && prms.AddSpeedCurve != 0)
          {
            if (rec != null)
              speed = (float)rec.Speed;
            curveValues[speedCol] = afterEnd ? nullValue : speed;
          }
          // Time recordings fill TDEP from the record in metres. DEPT can be replaced by seconds
          // rounded to three decimals, or by the true depth when true-depth replacement is on.
          if (registredByTime)
          {
            if (rec != null)
            {
              trueDepth = rec.TrueDepth / 100f;
              timeSec = (float)rec.TimeSec;
            }
            curveValues[trueDepthCol] = trueDepth;
            if (Reg3Config.Instance.TimeInDepthColInTimeLAS)
              curveValues[depthCol] = (float)Math.Round((decimal)timeSec, 3);
            if (replaceDepth)
              curveValues[depthCol] = trueDepth;
          }

          // Each row covers the session steps from depth up to, but not including, nextDepth; with
          // Step 10 and lasStep 50 that is five positions, whose non-NaN values are averaged per
          // curve. DoNotAvgValues keeps only the first value found. A manually marked position can
          // reset the running sum to 0 without changing the count, which pulls the average toward
          // 0.
          double[] sums = new double[curves.Length];
          int[] counts = new int[curves.Length];
          for (long subDepth = depth; subDepth < nextDepth; subDepth += Step)
          {
            for (int i = 0; i < curves.Length; i++)
            {
              long dataDepth = registredByTime ? subDepth : subDepth - curves[i].RecordPointCm;
              OneStepRecord db = GetData(dataDepth);
              double val = 0;
              if (db != null && db.CurvesData.TryGetValue(curves[i].Name, out val) && !double.IsNaN(val))
              {
                if (prms != null && prms.DoNotAvgValues && counts[i] > 0)
                  continue;
                sums[i] += val;
                counts[i]++;
              }
              if (Reg3Config.Instance.ZeroDataOnManualMark && db != null && db.MM.MMPresent && db.MM.IsManual)
                sums[i] = 0;
            }
          }

          // A curve with no value in this row stays null unless repeated values are on. Then Avg
          // interpolates toward the next value found ahead, but only while the curve's sampling
          // depth has not passed upDiap.
          bool repeatEndValues = prms == null ? true : prms.RepeataValues;
          for (int i = 0; i < curves.Length; i++)
          {
            bool curveAfterEnd = depth - curves[i].RecordPointCm > upDiap;
            double value = counts[i] > 0 ? sums[i] / counts[i] : lasReader.Null;
            if (value != lasReader.Null)
            {
              lastValues[i] = value;
              // The row index of the last real value is saved, and Avg later uses it as the left
              // end of the interpolation.
              namesToId[curves[i].Name] = depth;
            }
            else if (repeatEndValues && !curveAfterEnd)
            {
              double interpolated = Avg(curves[i], depth, RepeatDepthLimitCM, lastValues[i]);
              if (!double.IsNaN(interpolated))
                value = interpolated;
            }
            curveValues[firstCurveCol + i] = (float)value;
          }

          lasReader.DataArray.Add(curveValues);
          depth += lasStep;
        }

        // With time written into DEPT, the header's NUD value is set to the DEPT value of the last
        // row.
        if (Reg3Config.Instance.TimeInDepthColInTimeLAS & registredByTime)
          lasReader.LasParams.WellInfo.ChangeVal("NUD",
            lasReader.DataArray[lasReader.DataArray.Count - 1][depthCol].ToString("0.000"));

        if (ShowLASSavingProgress)
          Progress.SetCaption("Запись файла...");
        Progress.SetCaption("Запись LAS...");
        lasReader.WriteLAS(fileName, Progress.GetProgressReporter());
        if (info != null && Reg3Config.Instance.MakeINIForLAS)
          LasUtils.MakeLasINI(info.Planshet, curves, fileName);
      }
      catch (Exception ex)
      {
        if (ShowLASSavingProgress && prShowed)
              Progress.Close();
        FileUtils.WriteExceptionLog(ex, "Ошибка сохранения LAS - ");
        if (ThrowSavingException) throw;
      }
      finally
      {
        if (ShowLASSavingProgress && prShowed)
        {
              Progress.Close();
        }
      }
    }
    #endregion
    #region Публичные свойства
    /// <summary>
    /// How far ahead, in index units, Avg searches for the next real value; the constructor sets it
    /// to 100.
    /// </summary>
    private int repeatDepthLimitCM;
    public int RepeatDepthLimitCM
    {
      get { return repeatDepthLimitCM; }
      set { repeatDepthLimitCM = value; }
    }
    #endregion
    /// <summary>
    /// Linearly interpolates between the last real value (DefaultValue at the remembered index) and
    /// the first real value found ahead within the limit. It steps by Step, not by the LAS step.
    /// For example, with a last value of 2.0 at 1000, t2 = 1020, and 4.0 found at 1040, the result
    /// is 2 + 2 × 20 / 40 = 3.0. It returns NaN when the curve has no real value yet or nothing is
    /// found within the limit.
    /// </summary>
    private double Avg(LineCurve cur, long t2, int chekBackLimit, double DefaultValue)
    {
      if(!namesToId.ContainsKey(cur.Name))
        return double.NaN;
      for (long t3 = t2; t3 < t2 + chekBackLimit; t3 += Step)
      {
        OneStepRecord osrR = GetData(t3 - cur.RecordPointCm);
        if (osrR != null && osrR.CurvesData.ContainsKey(cur.Name) && !double.IsNaN(osrR.CurvesData[cur.Name]))
        {
          double COT2 = osrR.CurvesData[cur.Name];
          long lastT = namesToId[cur.Name];
          return DefaultValue + (COT2 - DefaultValue) * (t2 - lastT) / (t3 - lastT);
        }
      }

      return double.NaN;
    }
    // Для импорта кривых из файлов GDT
    public void PasteGdt(Planshet plt, string fileName)
    {
      GDTReader reader = new GDTReader(fileName);
      reader.OpenArray();
      Dictionary<long, double> addedCurve = new Dictionary<long, double>();
      double depth = reader.Params.Roof;
      while (depth <= reader.Params.Foot)
      {
        long key = RoundToStep((long)Math.Round(depth * 100));
        double newARG = reader.GetData(depth);
        if (!addedCurve.ContainsKey(key))
          addedCurve.Add(key, newARG);
        depth += reader.Params.Step;
      }
      reader.CloseArray();
      // Only the parent folder name and the file name are kept for the description text.
      string shortFileName = Path.GetFileName(Path.GetDirectoryName(fileName)) + '\\' + Path.GetFileName(fileName);
      string desc = "Импортированно из " + shortFileName + ".";
      LineCurve prototype = null;
      
      //Ищем первую подходящию кривую, что бы взять из нее дефолтные параметры новой кривой
      foreach (var item in plt.LineCurves)
      {
        if (item.Mnemonic.ToLower() == reader.Params.Caption.ToLower() || item.Name.ToLower() == reader.Params.Caption.ToLower())
        {
          prototype = item;
          break;
        }
      }
      ImportCurve(plt, reader.Params.Caption + "_", desc, addedCurve, prototype, false);
    }
    #region Загрузка из LAS

    /// <summary>
    /// Treats the first column of every LAS row as the depth in metres. Each requested name must
    /// equal a column mnemonic exactly and becomes its own imported curve. Null values are skipped,
    /// and a key is only added once, so a later row at the same rounded depth can still fill a key
    /// whose first value was null.
    /// </summary>
    public void ImportFromLas(Planshet plt, string fileName, string[] curves)
    {
      LASReader lcRead = new LASReader();
      lcRead.Load(fileName, false);

      for (int col = 0; col < lcRead.LasParams.CurvesInfo.Count; col++)
      {
        for (int k = 0; k < curves.Length; k++)
        {
          string curveName = curves[k];
          if (curveName != lcRead.LasParams.CurvesInfo[col].MNEM)
            continue;

          Dictionary<long, double> DataFromLas = new Dictionary<long, double>();
          foreach (float[] item in lcRead.DataArray)
          {
            long depth = RoundToStep((long)Math.Round(item[0] * 100));
            if (DataFromLas.ContainsKey(depth))
              continue;
            float valL = item[col];
            if (valL != lcRead.Null)
              DataFromLas.Add(depth, valL);
          }

          string shortFileName = Path.GetFileName(Path.GetDirectoryName(fileName)) + '\\' + Path.GetFileName(fileName);
          string desc = "Импортировано из " + shortFileName + ".";
          LineCurve prototype = null;
          foreach (var item in plt.LineCurves)
          {
            if (item.Name.ToLower() == curveName.ToLower() || item.Mnemonic.ToLower() == curveName.ToLower())
            {
              prototype = item;
              break;
            }
          }
          ImportCurve(plt, curveName + "_", desc, DataFromLas, prototype, false);
        }
      }
    }

      #endregion
      #region Ядро импорта кривых
      /// <summary>
      /// Wraps the values in an ImportedCurve, takes scale and track settings from the prototype or
      /// derives them from the data, widens the session index range to cover the imported keys, and
      /// registers the curve in the shared Planshet.Imported_Curves list.
      /// </summary>
      public void ImportCurve(Planshet plt, string curveName, string description, Dictionary<long, double> data,
      LineCurve prototype, bool changeRecPoint)
    {
      ImportedCurve iCurv = new ImportedCurve(curveName, data);

      // The red component grows by 10 for each curve already imported: the first gets 11, the
      // second 21.
      iCurv.LineColor = Color.FromArgb((byte)(Planshet.Imported_Curves.Count * 10 + 11), 131, 132);

      iCurv.ImportDescription = description;

      if (prototype != null)
      {
        iCurv.CountStart = prototype.CountStart;
        iCurv.ValueCost = prototype.ValueCost;
        iCurv.CurveScale = prototype.CurveScale;
        iCurv.Road = prototype.Road;
        if (changeRecPoint)
        {
          iCurv.RecordPoint = prototype.RecordPoint;
        }
        // A track number outside 1 to the planshet's track count is replaced by track 1.
        if (iCurv.Road == 0 || iCurv.Road > plt.Roads.Count)
          iCurv.Road = 1;
      }
      else
      {
        // Without a prototype, the scale starts at the rounded minimum and each division spans a
        // third of the value range. With values from 10.4 to 40, CountStart is 10 and ValueCost is
        // round(29.6 / 3) = 10.
        double minV = double.MaxValue, maxV = double.MinValue;
        foreach (double val in data.Values)
        {
          if (val > maxV)
            maxV = val;
          if (val < minV)
            minV = val;
        }
        if (data.Values.Count > 0)
        {
          iCurv.CountStart = (decimal)Math.Round(minV, 0);
          iCurv.ValueCost = Math.Round((decimal)(maxV - minV) / 3m, 0);

        }
      }

      // The getters return 0 while the bounds are unset, so importing into an empty session always
      // keeps 0 inside the range.
      foreach (long item in data.Keys)
      {
        if (item > MaxIndex) MaxIndex = item;
        if (item < MinIndex) MinIndex = item;
      }

      Planshet.Imported_Curves.Add(iCurv);
    }

      #endregion
      #region Сохранение кривых для импорта в WPI
      /// <summary>
      /// Writes two acoustic curves, ordered by name, from MaxIndex down to MinIndex by Step. Each
      /// step repeats the latest record that holds data for both curves, so steps before the first
      /// such record write nothing. The speed is written as -1 when an MM is present, otherwise as
      /// the absolute speed. A VERS entry starting with "3.00" switches the writer to V3.
      /// </summary>
      public void SaveAcousticToWPI(string wpiFile, IntervalInfo info)
        {
            bool v3 = false;
            foreach (LasInfo la in info.RegistratorInfo)
            {
                if (la.MNEM == "VERS")
                {
                    if (la.DATA.StartsWith("3.00"))
                    {
                      v3 = true;
                    }
                }
            }
            Planshet plt = info.Planshet;
            if (plt.Acoustics.Count < 2)
                throw new Exception("Можно сохранить в WPI только данные из импортированной ПЛИ");
            string[] aks = new string[] { plt.Acoustics[0].Name, plt.Acoustics[1].Name }.OrderBy(a => a).ToArray();

            WPIWriter wpi = new WPIWriter();

            wpi.V3 = v3;
            if (Reg3Config.Instance.ShiftWaveInWPI)
            {
                // The wave shift in points is the first acoustic's start time divided by its
                // sample interval; 100 divided by 2 gives 50.
                wpi.WaveShiftPts = (int)(plt.Acoustics[0].WaveStartMks / plt.Acoustics[0].Delta);
            }
            wpi.ZondSize = 512;
            wpi.Open(wpiFile);
            try
            {
                OneStepRecord prev = null;
                int step = Step;
                long index = MaxIndex;
                while (index >= MinIndex)
                {
                    // The depth is written in metres, as the index divided by 100.
                    float depth = (float)((decimal)index / 100);
                    OneStepRecord rec = GetData(index);
                    if (rec != null && rec.AcData.ContainsKey(aks[0]) && rec.AcData.ContainsKey(aks[1]))
                        prev = rec;
                    if (prev != null)
                    {
                        short speed;
                        if (prev.MM.MMPresent)
                            speed = -1;
                        else
                            speed = (short)Math.Abs(prev.Speed);
                        wpi.Write(depth, prev.AcData[aks[0]], prev.AcData[aks[1]], speed);
                    }
                    index -= step;
                }
            }
            finally
            {
                wpi.Close();
            }
        }
        #endregion

    /// <summary>
    /// Holds curve values per curve name and index, so GetValue can answer without reading the
    /// file. Clear and Dispose empty Data directly, and NaN values are removed rather than stored.
    /// </summary>
    public class CurvesCache
    {
      public Dictionary<string, Dictionary<long, double>> Data;

      public CurvesCache()
      {
        Data = new Dictionary<string, Dictionary<long, double>>();
      }

      /// <summary>
      /// Removes one index from every curve, as used by DeleteData.
      /// </summary>
      public void Delete(long d)
      {
        foreach (string name in Data.Keys)
        {
          if (Data[name].ContainsKey(d))
            Data[name].Remove(d);
        }
      }

      public void Delete(string name, long d)
      {
        if (!Data.ContainsKey(name))
          return;
        if (Data[name].ContainsKey(d))
          Data[name].Remove(d);
      }

      public double? GetData(long d, string c)
      {
        int index = (int)d;
        if (Data.ContainsKey(c))
        {
          Dictionary<long, double> values = Data[c];
          if (values.ContainsKey(index))
            return values[index];
        }
        return null;
      }

      /// <summary>
      /// The record's DestIndex is the key. A NaN value deletes any earlier value at that index, so
      /// a stale number does not outlive a recalculation that turned it into NaN.
      /// </summary>
      public void SetData(OneStepRecord rec)
      {
        foreach (string name in rec.CurvesData.Keys)
        {
          double value = rec.CurvesData[name];
          if (double.IsNaN(value))
            Delete(name, rec.DestIndex);
          else
            SetValue(name, value, rec.DestIndex);
        }
      }

      /// <summary>
      /// Creates the per-curve dictionary on first use and overwrites an existing value at the same
      /// index.
      /// </summary>
      private void SetValue(string name, double value, long index)
      {
        Dictionary<long, double> values;
        if (!Data.ContainsKey(name))
        {
          values = new Dictionary<long, double>();
          Data.Add(name, values);
        }
        else
          values = Data[name];
        values[index] = value;
      }
    }
    }
}
