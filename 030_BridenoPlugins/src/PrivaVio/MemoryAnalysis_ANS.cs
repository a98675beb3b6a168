namespace PrivaVio
{
    /// <summary>
    /// The layout of the tool's flash, from its memory parameters: a block is PageCount pages
    /// (sectors) of PageSizeBytes; a frame of tool data takes one block.
    /// </summary>
    public class MemoryAnalysis_ANS
    {
        public MemoryAnalysis_ANS(MEMORY_PARAMETER p)
        {
            BlockSize = p.BlockSize;
            SectorSize = p.PageSizeBytes;
            BlockSectorCount = p.PageCount;
            SectorCount = (long)p.PageCount * p.BlockCount;
            BlockBlockframCount = 1;
            SectorBlockframCount = p.PageCount;
            MemorySize = (long)p.BlockSize * p.BlockCount;
        }

        public long BlockSize { get; }
        public long SectorSize { get; }
        public long SectorCount { get; }
        public long BlockSectorCount { get; }
        public long BlockBlockframCount { get; }
        public long SectorBlockframCount { get; }
        public long MemorySize { get; }
    }
}
