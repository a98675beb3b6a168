/*
 * Device plugin with a fixed DevName that accepts every record and every calibration block. When
 * parsing calibration data, it reads three 16-bit words from the stream and derives a rate from
 * them.
 */
using Brideno;
using Brideno.Registration;
using System;

namespace Brideno.Plugins
{
    public class Drameno_Act60C : DramenoFlashBase
    {
        //***********************************************************************************
        protected override void SetNumToDataB(RegData raw)
        {
        }

        protected override void ReadClbData(System.IO.BinaryReader br, ConstantsCollection col)
        {
            int spinF = 0, spinI = 0, Spin = 0, counter = 0;
            double CPS = 0, squrt_counter = 0;
            int[] intCounts = { 0x1e, 
                      0x20,0x21,0x22,0x23,
                      0x24,0x25,0x26,0x27,
                      0x28,0x29,0x2A,0x2B,
                      0x2C,0x2D };

            string[] cntNames = new string[] { "Конт_1_Т", 
                                     "Конт_1_1", "Конт_2_1", "Конт_3_1","Конт_4_1",
                                     "Конт_1_2", "Конт_2_2", "Конт_3_2","Конт_4_2",
                                     "Конт_1_3", "Конт_2_3", "Конт_3_3","Конт_4_3",
                                     "Конт_1_4", "Конт_2_4", "Конт_3_4","Конт_4_4" };
            
            // Each value is two bytes, low byte first, and this read advances the reader so that
            // the next read starts at the spin word.
            int fpga = (int)(br.ReadByte() | (br.ReadByte() << 8));

            spinI = (int)(br.ReadByte() | (br.ReadByte() << 8));

            counter = (int)(br.ReadByte() | (br.ReadByte() << 8));

            Spin = spinF + spinI;

            squrt_counter = Math.Sqrt(counter);

            // spinF is 0, so Spin equals spinI. The product is at most 65535 * 25 = 1,638,375,
            // which fits in int before the double division; for example, 40000 gives 1.0.
            CPS = Spin * 25 / 1000000.0;

            // Divides by the square root of counter: CPS 1.0 with counter 16 gives 0.25, while
            // counter 0 yields infinity or NaN.
            squrt_counter = CPS / squrt_counter;
        }

        public override string DevName
        {
            get
            {
                return "КЕДР AC";
            }
        }

        protected override bool ISData(RegData rd)
        {
            return true;
        }

        protected override bool IsClb(RegData rd)
        {
            return true;
        }

        protected override void FillClb(ushort[] d)
        {

        }
    }
}
