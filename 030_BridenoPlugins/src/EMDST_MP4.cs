/*
 * Buffers data packets while recording is on and writes them to a binary file when recording
 * stops. StartRecord resets the state, RegDataReceived adds one encoded record per new packet, and
 * StopRecord writes a 16-byte header and then every cached record in arrival order before emptying
 * the cache.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Brideno.Plugins
{
    public class EMDST_MP4 : BasePlugin
    {
        private bool _isRecording = false;
        /// <summary>
        /// Each entry is one 296-byte record: a depth float followed by 73 channel floats.
        /// </summary>
        private List<byte[]> _dataCache = new List<byte[]>();
        private int _depthCm = 0, _depthDm = 0;

        public EMDST_MP4() : base()
        {

        }

        public override void StartRecord()
        {
            _dataCache.Clear();

            _isRecording = true;
            _depthCm = _depthDm = 0;
        }
        public override void StopRecord()
        {
            Progress.SetCaption("Сохранение записанных данных.", true);

            _isRecording = false;
            _depthCm = _depthDm = 0;

            string path = RegPaths.RecordedDataPath + "\\" + Planshet.Name + "\\";

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            string fileName = path + StringExtentions.GetDateString(true) + "_" + Planshet.Name + ".dat";

            int priborNumber = 0;
            // If the number fails to parse, 0 goes into the header.
            int.TryParse(Planshet.PriborNumber.Default, out priborNumber);
            string txt = "[PRIBOR]" + System.Environment.NewLine + "N=" + priborNumber + System.Environment.NewLine;
            // With a one-digit number and a two-character newline, the text is 15 characters and
            // is padded to 16. Code page 1251 is single-byte, so characters map one-to-one to
            // bytes and exactly 16 bytes are written.
            while (txt.Length < 16)
            {
                txt += " ";
            }
            byte[] bText = Encoding.GetEncoding(1251).GetBytes(txt);


            using (var bw = new FileStream(fileName, FileMode.Create))
            {
                bw.Write(bText, 0, 16);
                foreach (var raw in _dataCache)
                {
                    bw.Write(raw, 0, raw.Length);
                }
            }


            _dataCache.Clear();
        }

        private float GetGlubina(int N, ushort[] data)
        {
            // Each channel takes two words, high word first. N=3 reads data[4] and data[5], so
            // N=75 needs at least 150 words.
            int x = N * 2 - 2;
            return data[x] << 16 | data[x + 1];
        }

        public override void RegDataReceived(RegData raw)
        {
            if (_isRecording)
            {
                if (raw.HasNewData)
                {
                    // The first packet's depth goes to _depthCm, and each later packet overwrites
                    // _depthDm.
                    if (_dataCache.Count == 0)
                        _depthCm = raw.DepthCM;
                    else
                        _depthDm = raw.DepthCM;

                    MemoryStream ms = new MemoryStream();
                    BinaryWriter bw = new BinaryWriter(ms);

                    var dataB = raw.DataB;

                    bw.Write((float)raw.Depth_M);

                    for (int i = 3; i <= 75; i++)
                    {
                        bw.Write(GetGlubina(i, dataB));
                    }


                    _dataCache.Add(ms.ToArray());
                }
            }
        }
    }
}
