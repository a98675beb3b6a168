/*
 * Holds the descriptive fields of one recorded interval as mutable properties. Each property reads
 * and writes its own private field directly, with no validation, conversion or links to the other
 * fields, so properties can be set in any order. Until a caller assigns them, strings stay null,
 * numbers stay zero and RecordTime stays DateTime.MinValue.
 */
using System;

namespace Brideno.GeoCloudClient
{
    public class CloudIntervalInfoModel
    {
        private string intervalName;
        /// <summary>
        /// Backs FileLenght as a long, so lengths above int.MaxValue fit without overflow.
        /// </summary>
        private long fileLength;
        private string hash;
        /// <summary>
        /// Keeps whatever DateTime is assigned, including its Kind, with no conversion to local or
        /// universal time.
        /// </summary>
        private DateTime recordTime;
        private string fileName;
        /// <summary>
        /// One string holds all the names, and any separator inside it is left to callers.
        /// </summary>
        private string asmItemsNames;
        private string planshetName;
        private string priborName;
        private string priborNumbers;
        /// <summary>
        /// The depth range is kept as raw text and is never parsed here, so no format is enforced.
        /// </summary>
        private string depthDiapasonStr;
        /// <summary>
        /// An int here, unlike the decimal Speed in CloudStationCurrentData, so fractional values
        /// cannot be stored.
        /// </summary>
        private int speed;
        private string well;
        private string comm;
        public string IntervalName
        {
            get { return intervalName; }
            set { intervalName = value; }
        }

        public long FileLenght
        {
            get { return fileLength; }
            set { fileLength = value; }
        }

        public string Hash
        {
            get { return hash; }
            set { hash = value; }
        }

        public DateTime RecordTime
        {
            get { return recordTime; }
            set { recordTime = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public string AsmItemsNames
        {
            get { return asmItemsNames; }
            set { asmItemsNames = value; }
        }

        public string PlanshetName
        {
            get { return planshetName; }
            set { planshetName = value; }
        }

        public string PriborName
        {
            get { return priborName; }
            set { priborName = value; }
        }

        public string PriborNumbers
        {
            get { return priborNumbers; }
            set { priborNumbers = value; }
        }

        public string DepthDiapasonStr
        {
            get { return depthDiapasonStr; }
            set { depthDiapasonStr = value; }
        }

        public int Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        public string Well
        {
            get { return well; }
            set { well = value; }
        }

        public string Comm
        {
            get { return comm; }
            set { comm = value; }
        }
    }
}
