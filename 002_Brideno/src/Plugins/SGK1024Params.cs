/*
 * Holds one set of float readings, kept both as the given array and as integer copies scaled by
 * 100, with the first eight values also copied into named fields.
 */
namespace Brideno.Plugins
{
    public class SGK1024Params
    {
        public float инт_торий;
        public float инт_уран;
        public float инт_калий;
        public float инт_гам_акт;
        public float мас_торий;
        public float мас_уран;
        public float мас_калий;
        public float вост_гамм_акт;

        /// <summary>
        /// Default instances start with 100-element zero arrays; the array constructor replaces
        /// both.
        /// </summary>
        public int[] IntData=new int[100];
        public float[] FData = new float[100];

        public SGK1024Params() { }
        /// <summary>
        /// FData keeps a reference to the caller's array, so later changes to that array show
        /// through, while IntData truncates toward zero, so 1.237 becomes 123. The array needs at
        /// least eight elements, or reading p[7] throws.
        /// </summary>
        public SGK1024Params(float[] p) 
        {
            FData = p;
            IntData = new int[p.Length];
            for (int i = 0; i < p.Length; i++)
            {
                IntData[i] = (int)(p[i] * 100);
            }
            инт_торий = p[0];
            инт_уран = p[1];
            инт_калий = p[2];
            инт_гам_акт = p[3];
            мас_торий = p[4];
             мас_уран = p[5];
             мас_калий = p[6];
             вост_гамм_акт = p[7];
        }
    }
}
