/*
 * Carries a calibration file name and an instrument number as a serializable message at Orders 1
 * and 2, with an empty and a filling constructor.
 */
using System.Runtime.Serialization;

namespace Brideno.Plugins
{
    [DataContract]
    public class ISGK1024ProcessingInitInfo
    {
        [DataMember(Order = 1)]
        public string ClbFile { get; set; }

        [DataMember(Order = 2)]
        public int PriborNum { get; set; }

        public ISGK1024ProcessingInitInfo()
        {

        }
        public ISGK1024ProcessingInitInfo(string clbFile, int priborNum)
        {
            ClbFile = clbFile;
            PriborNum = priborNum;
        }
    }
}
