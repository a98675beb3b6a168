/*
 * Reads GEO-4K packets, computing each channel as raw times <name>_A plus <name>_B, with constants
 * from GEO4K_<serial>.txt. A missing constant throws KeyNotFoundException without the wrapping
 * that DeviceInMir's helpers add.
 */
using System.Collections.Generic;

namespace Brideno.MIR
{
    public class Geo4k : DeviceInMir
    {
        public Geo4k(int serrial)
            : base(serrial)
        {
        }

        public override string PriborName
        {
            get { return "ГЕО-4К"; }
        }

        double Calc(MIRPacket p, int index,double A, double B)
        {
            return p.Data[index] * A + B;
        }

        double Calc(MIRPacket p, int index, string name)
        {
            return p.Data[index] * Consts[name + "_A"] + Consts[name + "_B"];
        }

        public override string ConstPrefix
        {
            get
            {
                return "GEO4K_";
            }
        }
        /*1	T
        2	P
        3	LM
        4	Q
        5	GK
        6	STI
        7	VL
        8	
        9	
        10	REZ
        11	
        12	
        13	
        14	
        15	U
        16
        17
        18
        19
        20*/

        public override Dictionary<string, double> GetData(MIRPacket p)
        {
            // This changes the caller's packet object, so SwapData stays false after the call.
            p.SwapData = false;
            // Indexes are zero-based, one less than the numbers in the table above. LM is passed
            // through raw, and these names are returned without the serial suffix.
            return new Dictionary<string, double>()
            {
                { "T",Calc(p,0,"T") },
                { "P",Calc(p,1,"P") },
                { "LM",p.Data[2]},
                { "Q",Calc(p,3,"Q")},
                { "GK",Calc(p,4,"GK")},
                { "STI",Calc(p,5,"STI")},
                { "VL",Calc(p,6,"VL")},
                { "REZ",Calc(p,9,"REZ")},
                { "U",Calc(p,14,"U")},
            }; 
        }
    }
}
