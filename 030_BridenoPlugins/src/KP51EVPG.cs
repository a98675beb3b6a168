/*
 * Decodes words 12..139 of each non-oscillogram packet into floats and writes them as word pairs
 * starting at word 200. When word 157 is nonzero, the packet is marked as having no new data, yet
 * it is still converted and replaced.
 */
using System;
using System.IO;

namespace Brideno.Plugins
{
    //KP51EVPG -смещение 12, положение 200
    public class KP51EVPG : BasePlugin
    {
        private bool ISCrcOK(UInt16[] dataB)
        {
            if (dataB.Length<158)
            {
                return false;
            }
            return dataB[157]==0x00;
        }

        public override void RegDataReceived(RegData raw)
        {
            if (raw.IsOscData)
            {
                return;
            }
            if (!ISCrcOK(raw.DataB)) 
            {
                raw.HasNewData = false;
            }
            ushort[] inwords= MakeNewDataB(raw, 512);
            
            for (int i = 12; i < 128+12 ; i++)       
            {
      		ushort word = inwords[i];
      		// The top two bits give a power of ten from 0 to 3. The low 14 bits are a signed value
      		// with bit 13 as its sign, so 0x4005 gives 5*10 = 50 and 0x3FFF gives -1.
      		var shape_exponent = word >> 14;
      		if ((word & 0x2000) != 0)
      		{
      			word = (UInt16)(word | 0xE000);
      		}
      		else
      		{
      			word = (UInt16)(word & 0x1fff);
      		}
      		short x = (short)word;
      		float f = (float)Math.Pow(10,shape_exponent);
      		float ff = x * f;
      		      	
      		// Each input word takes two output words, so 128 inputs fill words 200..455.
      		SetFloatVal(inwords,200+((i-12)*2) ,ff);        	
      	}
            raw.DataB = inwords;
        }

        private void SetFloatVal(ushort[] data, int index, float val)
        {

            MemoryStream ms = new MemoryStream();
            BinaryWriter br = new BinaryWriter(ms);
            // BinaryWriter writes little-endian, so the low half of the float goes to data[index].
            br.Write(val);
            ms.Position = 0;
            BinaryReader brr = new BinaryReader(ms);

            data[index] = brr.ReadUInt16();
            data[index + 1] = brr.ReadUInt16();
        }
    }
}
