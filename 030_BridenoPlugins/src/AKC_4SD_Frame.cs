/*
 * Base for frames that the writer saves to the record file through ToArray.
 */
namespace Brideno.Plugins
{
    using System.IO.Ports;                      

    public abstract class AKC_4SD_Frame
    {
        public abstract byte[] ToArray(); 
    }
}
