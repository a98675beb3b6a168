/*
 * Carries one plt picture as Header and Main byte arrays plus SendFrameData, stamped with
 * ReceiveTime. Compress swaps Main for a single-entry zip archive and sets Compressed, and
 * Decompress reads the first entry back into Main. Decompress needs Main to hold a zip archive, as
 * Compress leaves it.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

#endregion

namespace Brideno.GeoCloudClient {
    #region PltPictureData
    public class PltPictureData {
        private DateTime _receiveTime;
        private byte[] _header;
        private byte[] _main;
        private byte[] _sendFrameData;
        private bool _compressed;

        public DateTime ReceiveTime {
            get { return _receiveTime; }
            set {
                _receiveTime = value;
                
            }
        }

        public byte[] Header {
            get { return _header; }
            set {
                _header = value;
                
            }
        }

        public byte[] Main {
            get { return _main; }
            set {
                _main = value;
                
            }
        }

        public byte[] SendFrameData {
            get { return _sendFrameData; }
            set {
                _sendFrameData = value;
              
            }
        }

        public bool Compressed {
            get { return _compressed; }
            set {
                _compressed = value;
              

            }
        }
        /// <summary>
        /// Writes all of Main as one entry named ArchFileData; the using block must end before
        /// ToArray so the archive's closing directory is in destStream.
        /// </summary>
        public void Compress() {
            var zipStream = new MemoryStream(_main);
            var destStream = new MemoryStream();

            using (ZipOutputStream zipOutput = new ZipOutputStream(destStream)) {
                // Level 9 is the strongest deflate setting, which gives up speed for smaller
                // output.
                zipOutput.SetLevel(9);
                zipOutput.PutNextEntry(new ZipEntry("ArchFileData"));
                zipOutput.Write(_main, 0, _main.Length);
            }

            _main = destStream.ToArray();
            Compressed = true;
        }
        /// <summary>
        /// Reads only the first archive entry, which matches the single entry Compress writes; an
        /// archive with no entries throws at Entries[0].
        /// </summary>
        public void Decompress() {
            var archive = new System.IO.Compression.ZipArchive( new MemoryStream( _main) );

            var zipStream = archive.Entries[0].Open();
            var fileLength = archive.Entries[0].Length;

            var ms = new System.IO.MemoryStream();
            // Copies the inflated entry into memory; Main is then replaced with exactly those
            // bytes.
            zipStream.CopyTo( ms );

            _main = ms.ToArray();
        }
    }
    #endregion
}
