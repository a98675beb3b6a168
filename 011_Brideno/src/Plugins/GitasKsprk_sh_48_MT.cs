/*
 * Extends the base plugin's recorded output by appending data for a second module to each header
 * and frame. GetHeader joins the base header, a module header and a blank parameter header.
 * GetFrame joins the base frame with a frame formatted from the same RegData values. Both work by
 * writing into shared parameter objects' ParamValue fields before formatting.
 */
using System;
using Brideno.Registration;
using System.Collections.Generic;
using Brideno.CyControls;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class GitasKsprk_sh_48_MT: GitasKsprk_sh_90
    {
        protected List<byte[]> MT_Frames = new List<byte[]>();

        private string lastFileName;
        private DateTime lastFrameTime = DateTime.Now;


        public override  object  GetControl(object param)
        {
                return null;
        }
        public override string ConfigFile
        {
            get { return "ksprk_sh_48_mt_conf.xml"; }
        }

        protected virtual string SecondaryFileExt
        {
            get { return ".MT"; }
        }       

        public override void StopRecordPressed()
        {
          
        }

        public override void WritingInterval(System.String fileName, Brideno.Registration.IntervalInfo info, RecSession session)
        {
            
        }       

        protected virtual string GetSecondModuleName
        {
            get { return "STSIH64IXZU147-0000-0001_1"; }
        }

        protected virtual byte[] Get_MT_Frame(RegData rd)
        {
            if (rd == null)
            {
                return null;
            }

            // rdValue must be a double[] with at least 24 elements, since index 23 is read. Index
            // 6 supplies the date value.
            double[] arrd = (double[])rd.rdValue;
            TeplParamInfo[] aPar = rd.TpDeviceInfo.Parameters;
            TeplValueInfo dt = TeplValueHelper.GetValueInfo(22, DateHelper.FromValue(arrd[6]), true);

            for (int j = 0; j < aPar.Length; ++j)
            {
                // Values are written with '.' as the decimal separator whatever the culture's
                // separator.
                aPar[j].ParamValue = arrd[j].ToString().Replace(',', '.');
            }

            byte adr = (byte)arrd[23];
            long portion = PortionCounter.GetPortion(adr);
            // Padding with zeros makes slots up to 26 exist for the copies below. For example, a
            // 24-element array grows to 27.
            if (arrd.Length < 27)
            {
                Array.Resize(ref arrd, 27);
            }
            // Array.Copy widens each byte into one double element. Slots 21–22 get TimeMode's
            // first two bytes, and slots 23–26 get the first four of portion's eight bytes.
            Array.Copy(BitConverter.GetBytes(dt.TimeMode), 0, arrd, 21, 2);
            Array.Copy(BitConverter.GetBytes(portion), 0, arrd, 23, 4);

            return FrameFormatter.FormatParams(1, true, aPar, arrd, 0, 0);
        }

        protected virtual byte[] Get_MT_Header()
        {
            TeplParamInfo[] teplParamInfo = StaticData.TepInfo[1].Parameters;

            DeviceInfoHelper.Reset(0, false);
            // Starting at 1 leaves the first parameter's value untouched while every later one is
            // blanked.
            for (int index = 1; index < teplParamInfo.Length; ++index)
                teplParamInfo[index].ParamValue = "";
            return  FrameFormatter.FormatParams(1, false, teplParamInfo, (double[])null, 0, 0);
        }

        protected override byte[] GetHeader()
        {
            List<byte> byteList = new List<byte>(55);
            byteList.AddRange((IEnumerable<byte>)base.GetHeader());
            byteList.AddRange((IEnumerable<byte>)HeaderHelper.GetModuleHeader(96, true));
            byteList.AddRange(Get_MT_Header());
            return byteList.ToArray();
        }

        protected override byte[] GetFrame(RegData rd)
        {
            List<byte> frame_data = new List<byte>();
            frame_data.AddRange(base.GetFrame(rd));
            frame_data.AddRange(Get_MT_Frame(rd));

            return frame_data.ToArray();
        }
    }
}
