/*
 * Holds one set of float readings three ways: the array itself, a copy scaled by 100 and truncated
 * to ints, and its first eight values in named fields.
 */
using System;

namespace Brideno.Plugins
{
     public class SGK1024Params
    {
       public int[] IntData;
       public float[] FData;
        public float инт_торий;
        public float инт_уран;
        public float инт_калий;
        public float инт_гам_акт;
        public float мас_торий;
        public float мас_уран;
        public float мас_калий;
        public float вост_гамм_акт;
       
        
        public SGK1024Params() 
        {
        FData=new Single[100];
            IntData=new Int32[100];
            
        }
        /// <summary>
        /// Needs p non-null with at least eight elements, or the indexing below throws.
        /// </summary>
        public SGK1024Params(float[] p)
        {
            FData=new Single[100];
            IntData=new Int32[100];

            // Replaces the 100-element array; casting truncates toward zero, so 1.239 becomes 123.
            IntData = new int[p.Length];
            for (int i = 0; i < p.Length; i++) IntData[i] = (int)(p[i] * 100);
            
            // Shares the caller's array, so later edits to p show in FData but not in IntData or
            // the named fields.
            FData = p;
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
