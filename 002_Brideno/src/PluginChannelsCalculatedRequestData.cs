/*
 * Packs one RegData together with a list of named channel values into a byte array, and reads them
 * back in the same order.
 */
namespace Brideno
{
    using Brideno.Registration;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    public class PluginChannelsCalculatedRequestData
    {
        public RegData RegData { get; set; }
        public List<ChannelNameValue> Values { get; set; } = new List<ChannelNameValue>();
        /// <summary>
        /// Reads in the order that Serrialize writes: the zipped RegData, then an int count, then
        /// that many string names each followed by a double. The BinaryReader shares ms, so it
        /// continues from wherever DeserializeZip left the position.
        /// </summary>
        public static PluginChannelsCalculatedRequestData Deserrialize(byte[] arr)
        {
            MemoryStream ms = new MemoryStream(arr);
            BinaryReader br = new BinaryReader(ms);
            PluginChannelsCalculatedRequestData res = new PluginChannelsCalculatedRequestData();
            res.RegData = RegData.DeserializeZip(ms);
            int cnt = br.ReadInt32();
            for(int i=0; i<cnt; i++)
            {
                string ch = br.ReadString();
                double d = br.ReadDouble();
                res.Values.Add(new ChannelNameValue(ch, d));
            }
            return res;
        }

        /// <summary>
        /// RegData must be set, because SerializeZip is called on it. Names are written with
        /// BinaryWriter's length prefix, which matches ReadString.
        /// </summary>
        public byte[] Serrialize()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            RegData.SerializeZip(ms);
            bw.Write(Values.Count);
            foreach (var v in Values)
            {
                bw.Write(v.Name);
                bw.Write(v.Value);
            }
            return ms.ToArray();
        }
    }
}
