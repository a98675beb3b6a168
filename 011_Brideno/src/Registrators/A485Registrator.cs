/*
 * Implements a Registrator for an A485 device. It reports that depth is set at start and that
 * device control is supported. Its command list, name and both byte-conversion helpers return
 * null. Its connect, close, exchange, test, command and event-handler methods have empty bodies,
 * so calling them changes no state.
 */
using System;
using System.Collections.Generic;

using InSysConsole;

namespace Brideno.Registrators
{
    public class A485Registrator : Registrator
    {
        public A485PortReader Reader;
        private Queue<RegData> datas = new Queue<RegData>();

        private Dialogs.Registrators.A485TestForm a485TF;

        int lastLat = 0;
        bool firstIsWrited = false;

        public void ChangeRequestBytes(byte[] cmd)
        {
        }

        /// <summary>
        /// Overridden to return true for every instance, whatever its state.
        /// </summary>
        public override bool DepthSetAtStart
        {
            get
            {
                return true;
            }
        }
        public override bool DeviceControlSuported
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Returns null rather than an empty array, so callers must check for null before iterating
        /// the result.
        /// </summary>
        public override PriborCommand[] GetCommands()
        {
            return null;
        }
        public override void PriborTest(object param)
        {
        }

        private void HandleDataReceived(object a, A485DataEventArgs b)
        {
        }

        private void HandleErrorReceived(object a, EventArgs b)
        {
        }

        public override void PerformComand(RegCommand command, object param)
        {
        }
        /// <summary>
        /// The name is null, so any code that displays or compares it must handle null.
        /// </summary>
        public override string RegistratorName
        {
            get
            {
                return null;
            }
        }
        public override void Connect(PriborConfig config, object param)
        {
        }

        public override void Close(object param)
        {
            
        }
        public override void Exchange(object param)
        {
        }
        
        /// <summary>
        /// Returns null for any input, including null or empty strings.
        /// </summary>
        public static byte[] GetBytes(string str)
        {
            return null;
        }

        /// <summary>
        /// Like GetBytes, this returns null whatever string it is given.
        /// </summary>
        public static byte[] GetBytes16(string str)
        {
            return null;
        }
    }
}
