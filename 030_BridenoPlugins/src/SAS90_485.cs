/*
 * A plugin handles a device on an A485 registrator. It intercepts global commands of type 201
 * carrying a PriborCommand whose name starts with "номер", and turns its value into an input byte
 * and a config string. Its side panel is the registrator's own device control, tagged with the
 * device name. RegDataReceived replaces each raw frame with a 5000-word frame: it re-reads 1000
 * words shifted by three bytes, unpacks them and writes the samples minus 512 starting at word
 * 3000 plus an offset from word 1.
 */
using Brideno.Registrators;
using System;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class SAS90_485 : BasePlugin
    {
        private const int acDataStart = 68;
        private const int pointCount = 1334;

        public SAS90_485()
        {
            // Subscribes to a static event, so every instance created handles each global command.
            Registrator.GlobalRegComand += new EventHandler<RegCmdEventArgs>(this.OnGlobalCommand);
        }

        private void OnGlobalCommand(object sender, RegCmdEventArgs e)
        {
            if ((int)e.Command.CommandType == 201 && e.Command.Param is PriborCommand)
            {
                PriborCommand param = e.Command.Param as PriborCommand;
                if (param.CommandName.ToLower().StartsWith("номер"))
                {
                    // 176 is 0xB0, so value 3 gives input byte 0xB3 and stores "0xb3". The byte is
                    // sent and the string stored only when the current registrator is an
                    // A485Registrator.
                    byte inputByte = (byte)(176 + (int)param.Value);
                    if (Registrator.Current is A485Registrator)
                    {
                        ((A485Registrator)Registrator.Current).Reader.SetInputBytes(new byte[1]
                        {
                            inputByte
                        });
                        this.PriborConfig.Lannolix2InputBytes = "0xb" + ((int)param.Value).ToString();
                    }
                }
            }
        }

        public override object GetSidePanelControl()
        {
            // Returns null when no registrator is connected.
            if (!Registrator.CurrentConnected)
                return null;
            Control control = Registrator.Current.RegistratorUIHelper.GetDeviceControlControl() as Control;
            if (control != null)
                control.Tag = "САС-90-485";
            return control;
        }

        public override void RegDataReceived(RegData raw)
        {
            ushort[] dataB = raw.DataB;
            ushort[] frame = new ushort[5000];
            // The low byte of word 1 times 5 gives the sample offset, for example 20 places the
            // first sample at word 3000 + 100 = 3100.
            int waveOffset = ((int)dataB[1] & (int)byte.MaxValue) * 5;
            for (int index = 0; index < dataB.Length; ++index)
                frame[index] = dataB[index];
            int length = 1000;
            ushort[] realigned = new ushort[length];
            MemoryStream input = new MemoryStream();
            BinaryReader binaryReader = new BinaryReader(input);
            BinaryWriter binaryWriter = new BinaryWriter(input);
            // Writes 1002 words (2004 bytes, little-endian) into the shared stream, then reads
            // 1000 words from byte 3. Each result word is therefore the high byte of source word
            // n+1 followed by the low byte of word n+2, and dataB needs at least 1002 words.
            for (int index = 0; index < length + 2; ++index)
                binaryWriter.Write(dataB[index]);
            input.Position = 3L;
            for (int index = 0; index < length; ++index)
                realigned[index] = binaryReader.ReadUInt16();
            ushort[] unpacked = SAP1.UnPack(realigned, length, 0);
            // Samples are stored minus 512 and cast to ushort, after the raw words copied into the
            // start of the frame.
            for (int index = 0; index < unpacked.Length; ++index)
                frame[index + waveOffset + 3000] = (ushort)((int)unpacked[index] - 512);
            raw.DataB = frame;
        }
    }
}
