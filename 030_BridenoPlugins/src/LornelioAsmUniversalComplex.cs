using System.Collections.Generic;

namespace Brideno.Plugins
{
    /// <summary>
    /// The Lornelio assembly as one complex: LornelioGS reads the values of its modules' status
    /// lines from SpecParams by module name ("ASM": [1] is the PMT voltage).
    /// </summary>
    public class LornelioAsmUniversalComplex : LornelioAsmUniversal
    {
        public static Dictionary<string, double[]> SpecParams = new Dictionary<string, double[]>();
    }
}
