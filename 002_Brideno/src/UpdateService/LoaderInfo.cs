/*
 * Request payloads the update checker posts: a file name with byte position and size, or a cached
 * download with a part offset and buffer size.
 */
namespace Brideno.UpdateService
{
    public class LoadFilePosInfo
    {
        public string Name { get; set; }
        public int Pos { get; set; }
        public int Size { get; set; }
    }


    public class LoadPartInfo
    {
        public Registration.Data.DownloadCacheInfo CacheInfo { get; set; }
        public int Part { get; set; }
        public int BufferSize { get; set; }
    }
}
