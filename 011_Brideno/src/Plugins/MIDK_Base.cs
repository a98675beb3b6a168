/*
 * Supplies the abstract base for MIDK plugins on top of BasePlugin. Each subclass must implement
 * GetFrame. Here, the channel properties return zero, GetHeader and both GetFileName overloads
 * return null, and StartRecord, StopRecord, WritingInterval and RegDataReceived do nothing.
 */
using System.IO;
using Brideno.Registration;

namespace Brideno.Plugins {
    public abstract class MIDK_Base: BasePlugin {
        protected string CurrentFile;
        protected FileStream CurrentStream;
        private bool started;
        public virtual int ChannelSize {
            get { return 0; }
        }
        public virtual int ChannelCount {
            get { return 0; }
        }
        public virtual int ChannelsStart {
            get { return 0; }
        }
        public virtual byte[] GetHeader() {
            return null;
        }
        /// <summary>
        /// This is the only abstract member in the class, so every concrete subclass must supply
        /// its own way of building a frame from a RegData value.
        /// </summary>
        public abstract byte[] GetFrame(RegData rd);

        protected virtual string GetFileName(string p, int num) {
            return null;
        }
        protected virtual string GetFileName() {
            return null;
        }
        public override void StartRecord() {
        }
        public override void StopRecord() {
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session) {
        }
        public override void RegDataReceived(RegData raw) {
        }
    }
}
