/*
 * Holds a fixed block of 1024 ushort samples copied from the constructor argument.
 */
namespace Brideno
{
    public class V6OscData
    {
        int osc_size = 1024;
        public V6OscData(ushort[] d)
        {
            Data = new ushort[osc_size];
            // Shorter input leaves Data all zeros; longer input is truncated.
            if (d.Length >= osc_size)
            {
                for (int i = 0; i < osc_size; i++)
                    Data[i] = d[i];
            }
        }

        ushort[] data;
        public ushort[] Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
