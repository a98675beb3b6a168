/*
 * Holds a name, an adapter flag and a decimal length for one item as plain read/write properties,
 * defaulting to an empty name, false and zero.
 */
namespace Brideno.Registration
{
    public class AsmItemDescriptor
    {
        string mName = "";
        bool mIsAdapter = false;
        decimal mLengthM = 0.0m;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public bool IsAdapter
        {
            get { return mIsAdapter; }
            set { mIsAdapter = value; }
        }

        public decimal LengthM
        {
            get { return mLengthM; }
            set { mLengthM = value; }
        }
    }
}
