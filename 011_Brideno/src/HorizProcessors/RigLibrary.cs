/*
 * Defines a base type for processors of device data frames and four concrete processors built on
 * it. The base supplies default hooks: every condition and every frame count as ready, the gain
 * code is the second byte of a frame, and there are no configuration controls or parameters. Each
 * subclass must implement ProcessData and may override Init, SetSN, FrameReady, GetGainCode and
 * GetConfigControl.
 */
namespace Brideno.HorizProcessors
{
    using Brideno;
    using Brideno.Properties;
    using Brideno.Plugins;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Windows.Forms;
    using _5IK45Lib;

    /// <summary>
    /// ProcessData is the only abstract member, so a subclass that overrides nothing else runs on
    /// every default below.
    /// </summary>
    public abstract class HorizDataProcessor
    {
        protected HorizDataProcessor()
        {
        }

        /// <summary>
        /// Returns null for any name, so callers must check the result before using it.
        /// </summary>
        public static HorizDataProcessor Create(string name)
        {
            return null;
        }

        /// <summary>
        /// Ignores both arguments and returns true, so every condition passes unless a subclass
        /// narrows this.
        /// </summary>
        public virtual bool ConditionTrue(RegData rd, string condition)
        {
            return true;
        }

        /// <summary>
        /// Returns true for any data, so each RegData counts as a complete frame unless overridden.
        /// </summary>
        public virtual bool FrameReady(RegData rd)
        {
            return true;
        }

        public virtual void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }
        
        public abstract void ProcessData(RegData rd, HorizDeviceSettings s);

        public virtual string[] GetConditions(HrzFileInfo hrz)
        {
            return null;
        }

        /// <summary>
        /// Reads index 1, so data needs at least two bytes or an IndexOutOfRangeException is
        /// thrown; for data {16, 3, 0} the code is 3.
        /// </summary>
        public virtual int GetGainCode(byte[] data, HorizDeviceSettings s)
        {
            return (int) data[1];
        }

        public virtual Control GetConfigControl()
        {
            return null;
        }

        /// <summary>
        /// Not virtual, so subclasses cannot change it, and it returns null for any parameter
        /// string.
        /// </summary>
        public Dictionary<string, string> GetParams(string paramStr)
        {
            return null;
        }

        public virtual void Init(HorizDeviceSettings s)
        {
        }

        public virtual void SetSN(int sn1, int sn2)
        {
        }

        private string GetName(int index)
        {
            return null;
        }
    }

    public class IK5 : HorizDataProcessor
    {
        private IK45Processor processor;
        private bool initialized;
        private bool serialSet;
        private bool warningShown;

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        public override void ProcessData(RegData rd, HorizDeviceSettings s)
        {
        }

        public override void SetSN(int sn1, int sn2)
        {
        }
    }

    public class MAK : HorizDataProcessor
    {
        private int frameSize;
        private int channelCount;
        private List<ushort[]> frames;

        public override Control GetConfigControl()
        {
            return null;
        }

        /// <summary>
        /// Returns 0 whatever the data, so unlike the base it places no length requirement on the
        /// array.
        /// </summary>
        public override int GetGainCode(byte[] data, HorizDeviceSettings s)
        {
            return 0;
        }

        public override void Init(HorizDeviceSettings s)
        {
        }

        public override void ProcessData(RegData rd, HorizDeviceSettings s)
        {
        }

        private void LoadSettings(string value)
        {
        }
    }

    public class MAK9SKU : HorizDataProcessor
    {
        private int frameLength;
        private int channelCount;
        protected AMK2000SKU AMK_Plugin;

        /// <summary>
        /// Returns false for every frame, the reverse of the base default.
        /// </summary>
        public override bool FrameReady(RegData rd)
        {
            return false;
        }

        public override Control GetConfigControl()
        {
            return null;
        }

        public override int GetGainCode(byte[] data, HorizDeviceSettings s)
        {
            return (int) data[1];
        }

        public override void Init(HorizDeviceSettings s)
        {
        }

        public override void ProcessData(RegData rd, HorizDeviceSettings s)
        {
        }
    }

    /// <summary>
    /// Supplies only ProcessData and keeps every other base default.
    /// </summary>
    public class Standard : HorizDataProcessor
    {
        public override void ProcessData(RegData rd, HorizDeviceSettings s)
        {
        }
    }
}
