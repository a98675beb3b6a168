/*
 * Implements IDataProcessor without doing any work on data. Every method body is empty.
 * NewDataCount always reports 0 and HasNewSkData always reports true. Both record getters return
 * null. The session, configuration, planshet and processor fields keep their initial values, and
 * no member of this class raises the two static events.
 */
using System;
using LIS_Record;
using System.Net.Mail;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Registrators
{
    public class DataProcessor : IDataProcessor
    {
        /// <summary>
        /// These events are static, so one subscription covers every DataProcessor instance; no
        /// member of this class raises either of them.
        /// </summary>
        public static event EventHandler<NewDataAtDepthEventArgs> ChannelsCalculated;
        public static event EventHandler<NewDataAtDepthEventArgs> CurvesCalculated;
        public Brideno.Registration.RecSession Session;
        public bool SaveDataTuQueue { get; set; }
        private OneStepRecord currentSkData = new OneStepRecord();
        private Brideno.Registration.TauProcessor tauProc = null;
        private PriborConfig cfg;
        private Brideno.Registration.Planshet plt;

        /// <summary>
        /// Returns 0 whatever has been passed to AddData.
        /// </summary>
        public int NewDataCount
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Starts as an empty queue, and no method here adds to it.
        /// </summary>
        private Queue<OneStepRecord> skBuffer = new Queue<OneStepRecord>();
        private Brideno.Registration.DelayProcessor delayProc;

        public void WtiteLIS()
        {
        }

        public void WriteLAS()
        {
        }

        public void WriteGTD()
        {
        }


        public void Close()
        {
        }

        public void Clear()
        {
        }

        /// <summary>
        /// Always true, so a caller that polls this before calling GetNewSkData gets true and then
        /// null.
        /// </summary>
        public bool HasNewSkData
        {
            get
            {
                return true;
            }
        }

        public void SetContext(string plt, string cfg)
        {
        }

        public void SetContext(Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
        }

        public void Create(int step)
        {
        }

        public void Create(int step, string fileName)
        {
        }

        public void SetStep(int step)
        {
        }

        public void AddData(RegData r)
        {
        }

        public void AddData(RegData r, RegistredData data)
        {
        }

        /// <summary>
        /// Returns null every time; callers must handle a null record.
        /// </summary>
        public OneStepRecord GetNewSkData()
        {
            return null;
        }

        /// <summary>
        /// Returns null for any depth, negative or out of range included.
        /// </summary>
        public OneStepRecord GetSkData(int depth)
        {
            return null;
        }
    }
}
