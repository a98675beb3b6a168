/*
 * Implements a device plugin that sends configuration commands to the connected registrator,
 * rebuilds each incoming data frame, and can record frames to a separate binary file. A
 * configuration loaded in the constructor supplies the values for the delay, DAC and window
 * commands, which StartRegistring sends in sequence. RegDataReceived fills positions 3000 to 3511
 * of every frame; WriteStream later reads them back. StartRecord opens the raw file stream and
 * StopRecord closes it, so frames reach the file only between these calls, and WritingInterval
 * attaches the file to the interval info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brideno;
using System.Threading;
using System.IO;
using System.Windows.Forms;

using System.CodeDom.Compiler;

using System.Runtime.CompilerServices;
namespace Brideno.Plugins
{
    public class XcoPlugin : BasePlugin
    {
        /// <summary>
        /// Static, so every plugin instance shows and hides the same warning window.
        /// </summary>
        static XCOWarningForm warningForm = new XCOWarningForm();
        [MethodImpl(MethodImplOptions.NoInlining)]
        public  void ShowWarning()
        {
            warningForm.Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HideWarning()
        {
            warningForm.Hide();
        }

        XCODeviceControlForm DevForm = null;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DeviceControlButton()
        {
            // Only one device control window is kept; a closed (disposed) window is replaced by a
            // new one, otherwise the existing one is brought to the front.
            if (DevForm == null || DevForm.IsDisposed)
            {
                DevForm = new XCODeviceControlForm(this);
                DevForm.Show();
            }
            else if (!DevForm.IsDisposed)
            {
                Utils.ActivateWindow(DevForm);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SendCommand(byte cmd,params ushort[] data)
        {
            // The payload is the command code followed by the data words, each converted to
            // decimal for RegCommand.
            List<ushort> LL = new List<ushort>();
            LL.Add(cmd);
            for (int i = 0; i < data.Length; i++)
            {
                ushort d = data[i];
                LL.Add(d);
            }
            
            // When no registrator is connected, the command is dropped without notice.
            if (Registrator.CurrentConnected)
            {
                
                    Registrator.SendRegComand(new RegCommand(RegCommandType.SpecialCommand, LL.Select(i => (decimal)i).ToArray()), this);
                
                
            }
            
        }
        public void SendDelayCmd()
        {
            ushort delay;
            delay = (ushort)Config.Delay;
            SendCommand(1, delay);
        }
        public void SendDACCmd()
        {
            ushort gain, angle;
            gain = (ushort)Config.DAC2;
            angle = (ushort)Config.DAC1;
            // Angle (DAC1) goes before gain (DAC2) in the payload.
            SendCommand(2, angle, gain);
        }

        public void SendWinsCmd()
        {
            List<ushort> Wins_ = new List<ushort>();
            // Config.Wins must hold at least four entries.
            for (int i = 0; i < 4; i++)
            {
                // X fills the low byte and Y the high byte, so X=10, Y=3 gives 10 | 768 = 778; an
                // X above 255 would overlap Y's bits.
                Wins_.Add((ushort)(Config.Wins[i].X | (Config.Wins[i].Y << 8)));
            }

            SendCommand(3, Wins_.ToArray());
        }

        public string ConfigFile
        {
            get
            {
                return Path.Combine(RegPaths.UserDeviceSettingsPath, "XCO.xml");
            }
        }
       
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            // The three commands go out in a fixed order with 200 ms pauses, blocking the calling
            // thread for about 400 ms.
            SendDelayCmd();
            Thread.Sleep(200);
            SendDACCmd();
            Thread.Sleep(200);
            SendWinsCmd();
            
        }

    
        public XCOConfig Config;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XcoPlugin()
        {
            if (File.Exists(ConfigFile))
            {
                // A saved configuration is loaded if present, otherwise defaults are used; in both
                // cases FileName points at the same path.
                Config = (XCOConfig)XmlSerrializedObject.FromFile<XCOConfig>(ConfigFile);
            }
            else
            {
                Config = new XCOConfig();
            }
            Config.FileName = ConfigFile;
        }
        XCOControl RControl = null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetControl(object param)
        {
            // The param argument is ignored; one control is created lazily and rebuilt only after
            // disposal.
            if (RControl == null || RControl.IsDisposed)
            {
                RControl = new XCOControl(this);
            }

            return RControl;


        }
        /// <summary>
        /// Counter of the previous frame, compared with the next frame's counter.
        /// </summary>
        int Count_ = 0;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            
            ushort[] Data = raw.DataB;
            // Frames are normalised to 4096 values: longer input is truncated, shorter input is
            // zero-padded.
            ushort[] NewData = new ushort[4096];

            for (int i = 0; i < Data.Length; i++)
            {
                if (i < NewData.Length)
                {
                    NewData[i] = Data[i];
                }
            }

            ushort[] N2 = new ushort[512];
            for (int i = 0; i < N2.Length; i++)
            {
                // Reads up to index 2144, so Data must hold at least 2145 values. The ushort cast
                // wraps sums, e.g. 40000 + 30000 = 70000 becomes 4464.
                N2[i] = (ushort)(Data[1601 + 32 + i] + Data[65 + 32 + i]);
            }

            for (int i = 0; i < 512; i++)
            {
                NewData[i + 3000] = N2[i];
            }
            
            raw.DataB = NewData;
            if (raw.Counter < Count_)
            {
                if (hasStarted && stream_ != null)
                {
                    WriteStream(stream_, raw);
                }

                if (RControl != null && !RControl.IsDisposed)
                {
                    RControl.OnData(raw);
                }
            }
            Count_ = raw.Counter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WritingInterval(string fileName, Registration.IntervalInfo info, Registration.RecSession session)
        {
            base.WritingInterval(fileName, info, session);

            // PathToOtherFile stays null until the first StartRecord, and File.Exists returns
            // false for null, so nothing is added before then.
            if (File.Exists(PathToOtherFile))
            {
                info.OtherFormatFiles.Add(PathToOtherFile);
            }
        }

        string PathToOtherFile = null;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
            base.StartRecord();
            var PathToRawData = RegPaths.RecordedDataPath + "\\" + Planshet.Name + "\\RawData";
            if (!Directory.Exists(PathToRawData))
            {
                Directory.CreateDirectory(PathToRawData);
            }
            PathToOtherFile = Path.Combine(PathToRawData, StringExtentions.GetDateString(true) + "_XCO.raw");

            // Any earlier stream is closed before a new file replaces it.
            if (stream_ != null)
            {
                stream_.Close();
            }
            stream_ = File.Create(PathToOtherFile);
            // Set only after the stream exists, so RegDataReceived never writes to a missing
            // stream.
            hasStarted = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
            if (stream_ != null)
            {
                stream_.Close();
            }
            // PathToOtherFile is kept, so WritingInterval after stopping still attaches the last
            // file.
            stream_ = null;
            hasStarted = false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void WriteStream(Stream stream,RegData data)
        {
            // Shorter frames are skipped; frames from RegDataReceived are always 4096 long, which
            // covers the highest index read, 3511.
            if (data.DataB.Length < 2496)
            {
                return;
            }
            ushort[] DataB = data.DataB;
            ushort a;
            ushort b;
            ushort vElements = 512;
            


            ushort DataRows = (ushort)50;

            ushort[] Para = new ushort[11];
            
            for (int i = 0; i < 11; i++)
            {
                // Para takes DataB[86] through DataB[96]; its first two values are also written
                // separately as ints.
                Para[i] = DataB[i+33+53];
            }
           
            a = Para[0];
            b = Para[1];

            MemoryStream m = new MemoryStream();
            var bm = new BinaryWriter(m);
            bm.Write((int)data.DepthCM);
            bm.Write((int)Math.Abs(data.Speed));
            // The ternary yields an int, so the flag takes four bytes.
            bm.Write(data.Mark.MMPresent?1:0);
            bm.Write((int)a);
            bm.Write((int)b);
            bm.Write((short)DataB[32]);
            
            for (int i = 0; i < DataRows; i++)
            {
                bm.Write((ushort)DataB[i+33 ]);
            }

            bm.Write(new byte[6]);

            for (int i = 0; i < Para.Length; i++)
            {
                bm.Write(Para[i]);
            }

            bm.Write((short)DataB[2175]);

            for (int i = 0; i < 256; i++)
            {
                bm.Write((ushort)DataB[i + 2176]);
            }

            for (int i = 0; i < vElements; i++)
            {
                bm.Write((ushort)DataB[i + 609]);
            }

            for (int i = 0; i < vElements; i++)
            {
                bm.Write((ushort)DataB[i + 1121]);
            }

            for (int i = 0; i < vElements; i++)
            {
                bm.Write((ushort)DataB[i + 3000]);
            }

            // Each record is 3736 bytes: 20 of ints, 2, 100, 6 zero bytes, 22, 2, 512, and three
            // blocks of 1024.
            var bytes = m.ToArray();
            stream.Write(bytes, 0, bytes.Length);
            
        }
        Stream stream_ = null;
        bool hasStarted = false;

    }
}
