/*
 * Lazily loads one OneStepRecord from a binary stream at a fixed offset and returns the same
 * object while it stays in memory. The constructor takes an already built record, so GetData
 * returns it without reading as long as it has not been collected. The record is held only weakly.
 * Once it is collected, GetData seeks the reader to Adress, deserializes the record again and
 * stores the result. A static list of recently read records keeps strong references to them, which
 * limits how many reloaded records can be collected.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Brideno.Registration
{
    /// <summary>
    /// 1つの実績データをインデックスで指定するクラス
    /// </summary>
    public class RecordIndexer
    {
        /// <summary>
        /// データの始点
        /// </summary>
        public long Adress { get; set; }

        /// <summary>
        /// 読みだしたファイルのbinaryStreamの参照を持つ
        /// </summary>
        private BinaryReader binaryReader;

        /// <summary>
        /// リードした時のデータをキャッシュしておく
        /// データの登録長さ == ファイル全体の大きさ とならない様に弱参照とする
        /// </summary>
        private WeakReference reference;

        private static Dictionary<long, OneStepRecord> cachedRecord = new Dictionary<long, OneStepRecord>();

        public override string ToString()
        {
            return Adress.ToString();
        }

        /// <summary>
        /// 探したい実績データの、テーブルにおける先頭アドレス
        /// </summary>
        /// <param name="adr"></param>
        /// <param name="br"></param>
        /// <param name="data"></param>
        public RecordIndexer(long adr, BinaryReader br, OneStepRecord data)
        {
            this.binaryReader = br;
            this.Adress = adr;
            // This reference does not keep the record alive, so GetData must be able to read it
            // back from the stream at Adress.
            this.reference = new WeakReference(data);
        }

        /// <summary>
        /// 実績データを取得する
        /// </summary>
        /// <returns></returns>
        public OneStepRecord GetData()
        {
            OneStepRecord component = null;
            try
            {
                if (this.reference.IsAlive)
                {
                    // 弱参照を取得可能な場合
                    component = (this.reference.Target as OneStepRecord);
                    if (component != null)
                    {
                        return component;
                    }
                }
                // Seek and Deserialize both depend on the reader's position, so they run under one
                // lock to stop another thread using this reader from moving the stream between
                // them.
                lock (this.binaryReader)
                {
                    this.binaryReader.BaseStream.Seek(this.Adress, SeekOrigin.Begin);
                    component = OneStepRecord.Deserialize(this.binaryReader);
                }
                // Adding the freshly read record to the static list gives it a strong reference,
                // so it survives collection until newer records push it out.
                RecordIndexer.CacheRecord(component);
                this.reference.Target = component;
                return component;
            }
            catch (IOException ex)
            {
                // On a read failure, the address, stream length and current position are appended
                // to a log file before the exception is rethrown to the caller.
                string path = Path.Combine(RegPaths.BackUpPath, "IOerrorLog.txt");
                string contents = StringExtentions.GetDateString(false) + Environment.NewLine + "IO Error" + Environment.NewLine + ex.Message + Environment.NewLine + "is at " + this.Adress + Environment.NewLine + "stream length=" + this.binaryReader.BaseStream.Length + Environment.NewLine + "seek to  " + this.binaryReader.BaseStream.Position + Environment.NewLine;
                File.AppendAllText(path, contents);
                throw ex;
            }
        }

        private static List<OneStepRecord> recordcache = new List<OneStepRecord>();

        private static void CacheRecord(OneStepRecord record)
        {
            lock (RecordIndexer.recordcache)
            {
            if (!RecordIndexer.recordcache.Contains(record))
            {
                RecordIndexer.recordcache.Add(record);
            }
            // The oldest entries sit at index 0, so adding the 2001st distinct record drops the
            // first one and at most 2000 are held.
            while (RecordIndexer.recordcache.Count > 2000)
            {
                RecordIndexer.recordcache.RemoveAt(0);
            }
            }
        }

        static RecordIndexer()
        {
            RecordIndexer.cachedRecord = new Dictionary<long, OneStepRecord>();
            RecordIndexer.recordcache = new List<OneStepRecord>();
        }
    }
}
