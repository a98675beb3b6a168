/*
 * A plain holder for an integer pixel grid, with width and height set independently.
 */
namespace Brideno
{
    public class PixelImageData
    {
        public int[,] Data { get; set; }
        
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
