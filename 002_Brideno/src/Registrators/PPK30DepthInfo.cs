/*
 * Holds one integer depth in a private field, exposed through a property that stores any int value
 * unchanged.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace Brideno.Registrators
{
    public class PPK30DepthInfo
    {
        private int depth;
        public int Depth
        {
            get
            {
                return depth;
            }
            set
            {
                depth = value;
            }
        }
    }
}
