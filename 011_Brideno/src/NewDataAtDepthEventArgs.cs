/*
 * Event data carrying one OneStepRecord, which is set once by the constructor and read through a
 * getter-only property; a null record is stored as given.
 */
using System;
using Brideno.Device.Anometer;
using Brideno.Anometers.Registration;
using Brideno.Registration;

namespace Brideno
{
    public class NewDataAtDepthEventArgs : EventArgs
    {
        private OneStepRecord record;

        public NewDataAtDepthEventArgs(OneStepRecord record)
        {
            this.record = record;
        }

        public OneStepRecord Record
        {
            get { return record; }
        }
    }
}
