/*
 * Adds no behavior of its own; construction passes the calibration file and device number straight
 * to the base class.
 */
namespace Brideno.Plugins
{
    using System.Runtime.CompilerServices;

    public class SGK1024ProcessingAmGKSE : SGK1024Processing
    {
        // Constructor
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SGK1024ProcessingAmGKSE(string ClbFile, int PriborNum) : base(ClbFile, PriborNum)
        {
        }
        
    } // SGK1024ProcessingAmGKSE
} // namespace
