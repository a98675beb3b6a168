/*
 * Mutable pair of an integer vertical position and an integer depth, set together by the
 * constructor or separately through the properties, with no other logic.
 */
namespace Brideno.Registration
{
    public class DepthCursor
    {
        public DepthCursor(int y, int depth)
        {
            _YPosition = y;
            _Depth = depth;
        }

        int _YPosition;
        public int YPosition
        {
            get { return _YPosition; }
            set { _YPosition = value; }
        }
        int _Depth;
        public int Depth
        {
            get { return _Depth; }
            set { _Depth = value; }
        }
    }
}
