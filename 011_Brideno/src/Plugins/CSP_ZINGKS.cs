/*
 * Pairs a BasePlugin subclass that overrides the recording hooks with a CSP_ZINGKS_Writer held in
 * its Form1 field. The writer carries a depth range, step, speed and a by-time flag, and declares
 * MakeFrame for a RegData and MakeHeader for a WellInfo, both typed to return byte arrays.
 */
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using ICSharpCode.SharpZipLib.Zip;
using CyUSB;
using Renci.SshNet;
using MinimalisticTelnet;
using Brideno.Registration;
using LasDac;

namespace Brideno.Plugins{
    public class CSP_ZINGKS : BasePlugin{
        CSP_ZINGKS_Writer Form1;

        bool isFirst;
        List<byte[]> frames;
        int count;

        bool LOWFrequency;
        int bufCounter;

        public override void WritingInterval(string fileName,IntervalInfo info, RecSession session){
        }

        public override void RegDataReceived(RegData raw){
        }

        public override void StartRecord(){
        }

        public override void StopRecord(){
        }

        public CSP_ZINGKS(){
        }//constructor
    }//class

    public class CSP_ZINGKS_Writer{
        public int StartDepth;
        public int EndDepth;
        public int Step;
        public int Speed;
        public bool ByTime;

        /// <summary>
        /// Code page 1251; on .NET Core or later the code-pages encoding provider must be
        /// registered first, or constructing the writer throws.
        /// </summary>
        Encoding enc = Encoding.GetEncoding(1251);

        public byte[] MakeFrame(RegData rd){
            return null;
        }//MakeFrame

        public byte[] MakeHeader(WellInfo w){
            return null;
        }//makeheader
    }//Writer
}
