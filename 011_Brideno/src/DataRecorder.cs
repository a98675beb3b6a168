/*
 * Declares a recorder type with start, stop and add-data calls, a text-message event and two
 * interval settings, plus private fields for a background worker, a list of register data, a file
 * name and an interval; as shown, no member reads or writes those fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Brideno
{
    public class DataRecorder
    {
        public event EventHandler<TextMessageEventArgs> TextMessage;
        /// <summary>
        /// This public field is separate from the private mRecordInterval and from the
        /// RecordDataInterval property, and neither of those reads or sets it.
        /// </summary>
        public int RecordInterval;
        private BackgroundWorker mWorker;
        private List<RegData> mRegs;
        private string mFileName;
        private int mRecordInterval;

        public bool Recording
        {
            get { return true; }

        }

        public void AddData(RegData data)
        {
        }
        public void StopRecord()
        {
        }
        public void StartRecord()
        {
        }
        public void StartRecord(string fileName)
        {
        }
        public DataRecorder()
        {
        }
        private void OnTextMessage(TextMessageEventArgs e) { }
        private void Worker_DoWork(object sender, DoWorkEventArgs e) { }

        public int RecordDataInterval
        {
            get { return 0; }
            set { }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) { }
    }
}
