using System.IO;
using System.Text;
using Brideno.Plugins;
using Xunit;

namespace Tests
{
    public class Slips54ATests
    {
        // One MAK memory-file frame: the sync marker, its wave number, the tool title at 107, no samples.
        static MemoryStream MmpFrame(string tool, byte wave)
        {
            var head = new byte[MMPFrame.HeadeSizeBytes];
            MMPFileReader.synq.CopyTo(head, 0);
            head[15] = MMPFrame.HeadeSizeBytes;
            head[16] = wave;
            Encoding.GetEncoding(1251).GetBytes(tool).CopyTo(head, 107);
            return new MemoryStream(head);
        }

        // MMPFrame checks the file's sync marker, so a frame that starts with it is read.
        [Fact]
        public void MmpFrameStartingWithTheSyncMarkerIsRead()
        {
            Assert.Equal("МК-А5,6-ЭН-ВВ", new MMPFrame(MmpFrame("МАК-73МУ", 1)).ZondName);
        }

        // Find 52: a МАК-МП frame names its probe from the МП table.
        [Fact]
        public void MakMpFrameTakesItsProbeNameFromTheMpTable()
        {
            Assert.Equal("РЗп3S-А8-ЭН-ВрВн", new MMPFrame(MmpFrame("МАК-МП", 7)).ZondName);
        }
    }
}
