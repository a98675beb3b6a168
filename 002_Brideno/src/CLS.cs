/*
 * Loads a file whose CRLF-terminated text header, decoded with code page 866, is followed by
 * fixed-size binary frames, and writes it back. Lines after a /METADATA mark become
 * CLSElementHeader objects whose sizes add up to the frame size, and the rest of the stream is
 * then cut into CLSDataFrame objects. Every header line is kept, so Write reproduces them, with
 * any Tool change, before the frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;

namespace Brideno
{
    public class CLS
    {
        public const string FileFilter = "Файлы CLS (*.cls)" + "|*.cls";

        List<CLSElementHeader> _dataHeaders;

        CLSDataCollection _dataFrames;

        /// <summary>
        /// Every trimmed text line read by the constructor, marks included, in file order, so Write
        /// can emit them again.
        /// </summary>
        private List<string> headers;
        
        private Encoding enc;
        
        public string Tool
        {
            get
            {
                foreach (var item in headers)
                {
                    if (item.Trim().ToUpper().StartsWith("Tool: Code=".ToUpper()))
                    {
                        // The code runs from the first '=' to the next space: for "Tool: Code=ABC
                        // Name" pos is 10, pos2 is 14, len is 3 and the result is "ABC"; with no
                        // space after the code nothing is returned from this line.
                        int pos = item.IndexOf('=');
                        int pos2 = item.IndexOf(' ', pos);
                        int len = pos2 - pos - 1;
                        if (pos >= 0 && pos2 > 0 && len > 0)
                        {
                            return item.Substring(pos + 1, len);
                        }
                    }
                }
                return "";
            }
            set
            {
                for (int i = 0; i < headers.Count; i++)
                {
                    var item = headers[i];
                    if (item.Trim().ToUpper().StartsWith("Tool: Code=".ToUpper()))
                    {
                        int pos = item.IndexOf('=');
                        int pos2 = item.IndexOf(' ', pos);
                        var len = pos2 - pos - 1;
                        if (pos >= 0 && pos2 > 0 && len > 0)
                        {
                            var s = item.Substring(pos + 1, len);
                            // Replace swaps every occurrence of the old code within that line.
                            headers[i] = item.Replace(s, value);
                        }
                    }
                }
            }
        }

        public int FrameSizeBytes
        {
            get
            {
                // Recomputed on each call; zero when there are no elements.
                return DataHeaders.Sum(d => d.SizeBytes);
            }
        }
        [TypeConverter(typeof(ItemsListArrayConvertor))]
        public List<CLSElementHeader> DataHeaders
        {
            get
            {
                return _dataHeaders;
            }
            set
            {
                _dataHeaders = value;
            }
        }

        [ExpandProperties]
        public CLSDataCollection DataFrames
        {
            get
            {
                return _dataFrames;
            }
            set
            {
                _dataFrames = value;
            }
        }
        public CLSDataFrame GetFrameByNum(string num)
        {
            // Frames whose SEQUENCE element equals num and that carry a date, newest date first.
            var res =
             DataFrames.Where(a =>
                 a.GetElementDataString("SEQUENCE") == num.ToString() && a.GetDate().HasValue)
            .OrderByDescending(a => a.GetDate().Value)
                .ToArray();
            // Without a dated match, the last frame with that SEQUENCE in file order is returned,
            // or null.
            if( res.Length>0)
                return res[0];
            else return DataFrames
             .Where(a => a.GetElementDataString("SEQUENCE") == num.ToString()).LastOrDefault();
        }

        /// <summary>
        /// Decodes one byte at a time, which relies on the single-byte code page in enc, and
        /// returns the line once CRLF is read, leaving the stream just after the LF; at the end of
        /// the stream it returns null, so a last line without CRLF is dropped.
        /// </summary>
        string readLine(Stream stream)
        {
            string s = "";
            byte b;
            while (stream.Position < stream.Length)
            {
                b = (byte)stream.ReadByte();
                s += enc.GetString(new byte[] { b });
                if (s.EndsWith("\r\n") )
                {
                    return s.Trim('\r', '\n');
                }
            }
            return null;
        }
        public CLS(string fileName)
        {
            headers = new List<string>();

            enc = Encoding.GetEncoding(866);
            using (Stream stream = File.OpenRead(fileName))
            {
                string line;
                bool header = false;
                DataHeaders = new List<CLSElementHeader>();
                while (true)
                {
                    line = readLine(stream);  
                    if (line == null)
                    {
                        break;
                    }
                    line = line.Trim();
                    headers.Add(line);

                    if (header && line.StartsWith("/ENDMETADATA"))
                        header = false;
                    // The mark line itself is not an element.
                    if (line.ToUpper().StartsWith("/METADATA"))
                    {
                        header = true;
                        continue;
                    }
                    // Any line starting with /END in any letter case ends the text part after
                    // being stored; the frames start at the current stream position.
                    if (line.ToUpper().StartsWith("/END"))
                    {
                        break;
                    }

                    if (!header) continue;
                    if (line.StartsWith("/ENDMETADATA")) continue;
                    if (line.StartsWith("#")) continue;

                    CLSElementHeader element = new CLSElementHeader(line);
                    
                    DataHeaders.Add(element);
                }

                DataFrames = new CLSDataCollection();
                while (true)
                {
                    // Stops when there are no elements or fewer than a frame's bytes remain: with
                    // length 1000 and a 100-byte frame, a frame is read at position 900 but not at
                    // 901; leftover bytes are not kept for Write.
                    if (FrameSizeBytes <= 0 || stream.Position>(stream.Length- FrameSizeBytes))
                    {
                        break;
                    }
                        
                    CLSDataFrame frame = new CLSDataFrame(stream, DataHeaders);
                    DataFrames.Add(frame);
                }
            }
        }
        public void Write(string fileName)
        {
            using (FileStream f=File.Create(fileName))
            {
                foreach (var item in headers)
                {
                    var b = enc.GetBytes(item + "\r\n");
                    f.Write(b, 0, b.Length);
                }

                foreach (var item in DataFrames)
                {
                    item.Write(f);
                }
            }
        }
        public CLSDataFrame CreateAndAddNewFrame(bool cloneLast)
        {
            MemoryStream ms = new MemoryStream();
            // The last frame is written out and parsed back with DataHeaders; otherwise a
            // zero-filled frame of FrameSizeBytes is parsed.
            if (DataFrames.Count>0 && cloneLast)
            {
                DataFrames[DataFrames.Count - 1].Write(ms);
            }
            else
                ms.Write(new byte[FrameSizeBytes], 0, FrameSizeBytes);
            // Rewinds so the frame constructor reads from the first byte written.
            ms.Position = 0;
            CLSDataFrame frame = new CLSDataFrame(ms, DataHeaders);
            DataFrames.Add(frame);
            return frame;

        }
    }
}
