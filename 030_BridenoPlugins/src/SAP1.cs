/*
 * Loads SAP1 settings at construction, tells the device and side panel when recording starts or
 * stops, and passes every data frame and calculated channel set to the panel. The panel sits in a
 * static field, so the latest GetSidePanelControl call replaces it for all instances, and each
 * callback re-points the panel at the instance calling it. UnPack is a standalone helper that
 * unpacks words into 10-bit values.
 */
using Brideno.Registration;
using System.IO;
using System.Threading;

namespace Brideno.Plugins
{
    public class SAP1 : BasePlugin
    {

        public SAP1Config SapConfig { get; set; }
        /// <summary>
        /// Plain concatenation, so UserDeviceSettingsPath must end with a directory separator.
        /// </summary>
        string ConfigFile { get { return RegPaths.UserDeviceSettingsPath + "SAP1_config.xml"; } }
        static SAP1Control Control;
        public SAP1()
        {
            SapConfig = new SAP1Config();
            if (File.Exists(ConfigFile))
            {
                // An existing file replaces the defaults; FileName is then set in both cases so
                // the config refers to this path.
                SapConfig = PluginConfig.FromFile(ConfigFile, typeof(SAP1Config)) as SAP1Config;
            }
            SapConfig.FileName = ConfigFile;
        }
        public override void StartRecord()
        {
            if (Control != null && !Control.IsDisposed)
            {
                Control.SetRecordingState(true);
            }
            
            
            Registrator.SendParam(1025, 0, 0);
            Thread.Sleep(100);
        }

        public override void StopRecord()
        {
            if (Control != null && !Control.IsDisposed)
            {
                Control.SetRecordingState(false);
            }
            Registrator.SendParam(1024, 0, 0);
            Thread.Sleep(100);
        }
       

        public override void RegDataReceived(RegData raw)
        {
            if (Control != null && !Control.IsDisposed)
            {
                Control.SAP1 = this;
                Control.RegDataReceived(raw);
            }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (Control != null && !Control.IsDisposed)
            {
                Control.SAP1 = this;
                Control.SetData(raw, data);
            }
        }

        public override object GetSidePanelControl()
        {
            Control = new SAP1Control(Planshet, this);
            Control.Tag = Planshet.Name;
            return Control;
        }

        /// <summary>
        /// Writes count words from db[offset] as little-endian bytes, then turns each full 3-byte
        /// group into two values of 0 to 1023; trailing bytes that do not complete a group are
        /// dropped, so count 3 gives 6 bytes and 4 values.
        /// </summary>
        public static ushort[] UnPack(ushort[] db, int count, int offset)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            for (int i = 0; i < count; i++)
            {
                bw.Write(db[offset + i]);
            }

            byte[] bytes = ms.ToArray();
            var rs = new System.Collections.Generic.List<ushort>();

            // Byte 0 bits 6–0 and byte 1 bits 6–4 form the first value; byte 1 bits 2–0 and byte 2
            // bits 6–0 form the second. Example: 0x81, 0x25, 0x7F gives 8|2 = 10 and 640|127 =
            // 767.
            for (int i = 0; i <= bytes.Length / 3 - 1; i++)
            {
                int off = 3 * i;
                int data1 = ((bytes[off] & 0x7F) << 3) & 1016;
                data1 = data1 | ((bytes[off + 1] >> 4) & 7);
                int data2 = ((bytes[off + 1] & 0x7F) << 7) & 896;
                data2 = data2 | (bytes[off + 2] & 0x7F);
                rs.Add((ushort)data1);
                rs.Add((ushort)data2);
            }

            return rs.ToArray();
        }
    }
}
