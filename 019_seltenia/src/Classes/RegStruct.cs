/*
 * Holds one record as public, mutable fields with no validation. The constructor only allocates
 * the fixed-length array and sets the two DateTime fields, so strings start null and numbers start
 * at zero.
 */
using System;

namespace seltenia.Classes
{
    public class RegStruct
    {
        public String FileName;
        public string Field;
        public string PribParam;
        public string Hole;
        public byte Byte0;
        public byte PribCmd;
        public byte Decim;
        public byte SyncError;
        public uint RegFreq;
        public uint TimeStartSec;
        public uint TimeStopSec;
        public uint TimeCurSec;
        public uint TimeCurSecAfter;
        public ushort BlockSize;
        public ushort PribType;
        public ushort PribSN1;
        public ushort PribSN2;
        public ushort RegSN;
        public ushort auBat;
        public ushort ausurf;
        public ushort aI;
        public int NLogging;
        public ushort[] kont_arr;
        public float Kbk;
        public float Reserved;
        



        public RegStruct()
            
         {
            // Fixed length of 15: valid indexes are 0 to 14, and a new instance gets a zeroed
            // array rather than null.
            kont_arr = new ushort[15];

            
            // new DateTime() equals DateTime.MinValue, which stays in place until a caller assigns
            // these fields.
            this.SyncDateTimeAfter = new DateTime();
            this.SyncDateTime = new DateTime();

           
           
        }
        public DateTime SyncDateTimeAfter;
        public DateTime SyncDateTime;
    
    }

}
