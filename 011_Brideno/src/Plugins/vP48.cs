/*
 * A BasePlugin subclass that keeps fields for a recording session: a started flag, a counter, a
 * list of byte arrays, a depth range and step, start and end times, a speed, a channel count and a
 * file name. Its overridden recording and data hooks have empty bodies, and GetHeader, GetFrame
 * and SaveFrames each return null.
 */
using System;
using System.Collections.Generic;
using Brideno;
using Brideno.Registration;
using Brideno.Core;
using Brideno.ControlLibrary;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class VP48 : BasePlugin
    {
        
        private bool IsRecStarted = false;
        private int CurCount = 0;
        private List<byte[]> saver;
        protected long StartDepth;
        protected long EndDepth;
        protected long Step;
        protected DateTime StartTime;
        protected DateTime EndtTime;
        protected float Speed;
        long CurrChannels;
        string fileName;


        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
        }

        public override void StopRecordPressed()
        {
        }

        /// <summary>
        /// Virtual, so a derived plugin can supply its own header bytes; callers get null from this
        /// one and must handle it.
        /// </summary>
        public virtual byte[] GetHeader()
        {
            return null;
        }

        public override void RegDataReceived(RegData raw)
        {
        }

        public byte[] GetFrame(RegData rd)
        {
            return null;
        }

        private string SaveFrames(string fileName, List<byte[]> frames)
        {
            return null;
        }

        public override void StartRecord()
        {
        }
    }
}
