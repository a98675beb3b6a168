/*
 * While recording is on, each calculated sample that has the depth channel named by Argument is
 * buffered as a zone, depth and time record. At each interval write, the buffer is packed into one
 * binary block, attached to the interval as a tag under ZonesTagName, and then emptied.
 * StartRecord and StopRecord switch the buffering on and off through a shared flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

/*Роль plugin: 
* to calculate FlashZones on every RD and write data in MT file, like other channels.
* plugin don't create MT file, just modify data in "tag" MTTagName
* */
namespace Brideno.Plugins
{
    public class FlashZonesRecorder : BasePlugin
    {
        public const string ZonesTagName = "MT_ZONES";

        /// <summary>
        /// The zone channel FlashDataRestorer reads back ("k_z"), the tag it looks for, and the
        /// error texts AMK2000SKU shows for the same failure.
        /// </summary>
        static class Constants
        {
            public const string FlashZonesChName = "k_z";
            public const string FlashZonesTagName = ZonesTagName;
            public const string ErrTimeChannelMessage = "Не удалось сохранить данные по зонам\r\n";
            public const string ErrMes = "FlashZonesRecorder";
        }
        /// <summary>
        /// StartRecord sets this and StopRecord clears it; ChannelsCalculated buffers samples only
        /// while it is true.
        /// </summary>
        bool isExportEnable;

        /// <summary>
        /// Holds the samples gathered since the last interval write; WritingInterval empties it
        /// after packing.
        /// </summary>
        List<DepthMT> depthFZList = new List<DepthMT>();

        public override void StartRecord()
        {
            isExportEnable = true;
            base.StartRecord();
        }
        public override void StopRecord()
        {
            isExportEnable = false;
            base.StopRecord();
        }

        private void GetData(RegistredData audioAts)
        {
            // Channel keys are matched in lowercase, and a sample without the depth channel is
            // skipped.
            string mc = Argument.ToLower();
            if (!audioAts.Chanels.ContainsKey(mc))
                return;

            var pathDepth = (int)audioAts.Chanels[mc];
            // The depth is truncated, so 123.9 becomes 123, while the zone is scaled and rounded,
            // so 0.456 becomes 46.
            var RecZone = (int)Math.Round(audioAts.Chanels[Constants.FlashZonesChName] * 100);
            depthFZList.Add(new DepthMT(RecZone, pathDepth, audioAts.Time));
        }
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            try
            {
                // If no samples were buffered, no tag is added for this interval.
                if (depthFZList.Count <= 0)
                    return;

                {
                    MemoryStream mMemStream = new MemoryStream();
                    BinaryWriter BinW = new BinaryWriter(mMemStream);
                    // Each record is written as zone, then depth, then time as an OLE Automation
                    // date double.
                    foreach (DepthMT cur in depthFZList)
                    {
                        BinW.Write(cur.RecZone);
                        BinW.Write(cur.Depth);
                        BinW.Write(cur.Time.ToOADate());
                    }
                    //завершительные действия
                    depthFZList.Clear();
                    // The buffer is already cleared here, so if this step throws, those samples
                    // are lost and not retried.
                    BinaryTag Zones = new BinaryTag(Constants.FlashZonesTagName, mMemStream.ToArray());
                    info.Tag.Add(Zones);
                }
            }
            catch (Exception eError)
            {
                // Failures are logged and shown to the user instead of being rethrown.
                Utils.WriteExceptionLog(eError, Constants.ErrTimeChannelMessage + eError.Message);
                MessageBox.Show(Constants.ErrTimeChannelMessage + eError.Message, Constants.ErrMes);
            }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (isExportEnable)
                GetData(data);
        }
    }
}
