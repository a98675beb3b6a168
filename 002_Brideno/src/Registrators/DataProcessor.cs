/*
 * Groups incoming registration samples into depth bins one Step wide and hands finished bins to
 * the session, to event handlers and to a queue. AddData runs each sample through the tau and
 * delay processors and then checks its DepthCM against the current bin. A sample outside the bin
 * first closes the current record: its channels, then its curves, are calculated, and it is
 * stored. A new bin is then started at the sample's rounded depth. SetContext and Create must be
 * called before any data is added.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;

namespace Brideno.Registrators
{
    public class DataProcessor
    {
        /// <summary>
        /// Stays null until Create runs. Close, Clear, SetStep, AddData and GetSkData all
        /// dereference it, so Create must come first.
        /// </summary>
        public RecSession Session;

        private OneStepRecord currentRecord;

        private TauProcessor tauProcessor;

        private PriborConfig priborConfig;

        private Planshet planshet;

        /// <summary>
        /// Holds closed records in the order they were closed until GetNewSkData takes them.
        /// Nothing limits its size if no consumer drains it.
        /// </summary>
        private Queue<OneStepRecord> newDataQueue;

        private bool saveDataToQueue;

        private DelayProcessor delayProcessor;

        /// <summary>
        /// These handler fields are static, so subscribers receive records from every DataProcessor
        /// instance.
        /// </summary>
        private static EventHandler<NewDataAtDepthEventArgs> channelsCalculated;

        private static EventHandler<NewDataAtDepthEventArgs> curvesCalculated;

        public bool SaveDataTuQueue
        {
            get
            {
                return saveDataToQueue;
            }
            set
            {
                saveDataToQueue = value;
            }
        }

        public int NewDataCount => newDataQueue.Count;

        public void Close()
        {
            Session.Close();
        }

        public void Clear()
        {
            Session.Clear();
            // Starts a new empty bin at depth 0. The next sample falls outside it and opens a
            // correctly placed bin.
            currentRecord = new OneStepRecord(0L);
        }

        public bool HasNewSkData => newDataQueue.Count > 0;

        /// <summary>
        /// AddData passes the plotting and device configuration to RegistredData and to the channel
        /// and curve calculations, so a context must be set first.
        /// </summary>
        public void SetContext(string plt, string cfg)
        {
            planshet = Planshet.FromFile(plt);
            priborConfig = PriborConfig.FromFile(cfg);
        }

        public void SetContext(Planshet plt, PriborConfig cfg)
        {
            planshet = plt;
            priborConfig = cfg;
        }

        public void Create(int step)
        {
            Create(step, RegPaths.App + TextsDataSpeed.LBaHDUsXMvc7X());
        }

        public void Create(int step, string fileName)
        {
            // Only the first call has an effect. Later calls with another step or file name are
            // ignored.
            if (Session == null)
            {
                Session = new RecSession(step);
                Session.Start(fileName, resume: false);
            }
        }

        public void SetStep(int step)
        {
            // The record in progress keeps its old DestIndex, but its bin is tested against the
            // new Step.
            Session.Clear();
            Session.Step = step;
        }

        public void AddData(RegData r)
        {
            RegistredData regData = new RegistredData(r, priborConfig, planshet);
            AddData(r, regData);
        }

        public void AddData(RegData r, RegistredData data)
        {
            tauProcessor.Process(data, priborConfig);
            delayProcessor.Process(data, priborConfig);
            OneStepRecord record = currentRecord;
            // The bin is half-open. With DestIndex 500 and Step 10, a depth of 509 stays in the
            // bin and a depth of 510 closes it.
            bool inStep = data.DepthCM >= record.DestIndex && data.DepthCM < record.DestIndex + Session.Step;
            if (!inStep)
            {
                long destIndex = Session.RoundToStep(data.DepthCM);
                // Empty records, such as the initial depth-0 one, are discarded without raising
                // events or being stored.
                if (record.RawData.Count > 0)
                {
                    // Channels are computed before ChannelsCalculated is raised. Curves are
                    // computed after it, so those handlers see the record without curves.
                    record.CalculateChanels(priborConfig, planshet);
                    if (channelsCalculated != null)
                    {
                        channelsCalculated(this, new NewDataAtDepthEventArgs(record));
                    }
                    record.CalculateCurves(planshet);
                    if (curvesCalculated != null)
                    {
                        curvesCalculated(this, new NewDataAtDepthEventArgs(record));
                    }
                    Session.AddRecord(record);
                    if (SaveDataTuQueue)
                    {
                        newDataQueue.Enqueue(record);
                    }
                }
                // The sample that closed the old bin is added to this new one below.
                currentRecord = (record = new OneStepRecord(destIndex));
            }
            // Each bin is capped at 10000 samples, and any further samples in the same bin are
            // silently dropped.
            if (record.RawData.Count < 10000)
            {
                record.AddData(data);
            }
        }

        public static event EventHandler<NewDataAtDepthEventArgs> ChannelsCalculated
        {
            add
            {
                channelsCalculated = (EventHandler<NewDataAtDepthEventArgs>)Delegate.Combine(channelsCalculated, value);
            }
            remove
            {
                channelsCalculated = (EventHandler<NewDataAtDepthEventArgs>)Delegate.Remove(channelsCalculated, value);
            }
        }

        public static event EventHandler<NewDataAtDepthEventArgs> CurvesCalculated
        {
            add
            {
                curvesCalculated = (EventHandler<NewDataAtDepthEventArgs>)Delegate.Combine(curvesCalculated, value);
            }
            remove
            {
                curvesCalculated = (EventHandler<NewDataAtDepthEventArgs>)Delegate.Remove(curvesCalculated, value);
            }
        }

        /// <summary>
        /// Returns null when the queue is empty, so callers test for null or check HasNewSkData
        /// first.
        /// </summary>
        public OneStepRecord GetNewSkData()
        {
            if (newDataQueue.Count > 0)
            {
                return newDataQueue.Dequeue();
            }
            return null;
        }

        public OneStepRecord GetSkData(int depth)
        {
            return Session.GetData(depth);
        }

        public DataProcessor()
        {
            currentRecord = new OneStepRecord(0L);
            tauProcessor = new TauProcessor();
            newDataQueue = new Queue<OneStepRecord>();
            saveDataToQueue = true;
            delayProcessor = new DelayProcessor();
        }
    }
}
