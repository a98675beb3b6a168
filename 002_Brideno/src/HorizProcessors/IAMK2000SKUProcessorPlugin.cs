/*
 * Contract for a processor that receives raw RegData and reads frame numbers from ushort arrays.
 */
namespace Brideno.HorizProcessors
{
    public interface IAMK2000SKUProcessorPlugin
    {
        int DataStart { get; set; }
        bool HrzMode { get; set; }
        int AcByteOffset { get; set; }
        int WordsBeforeAC { get; set; }
        void RegDataReceived(RegData raw);
        int GetFrameNum(ushort[] dataB);
    }
}
