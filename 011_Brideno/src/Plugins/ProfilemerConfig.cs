/*
 * Serializable PluginConfig subclass that declares private count and float arrays, two flags and
 * two zone sizes, each mirrored by a public property, plus methods that take int arrays or zone
 * values. Every getter returns a fixed value (true, null or 0) and every setter ignores its input.
 * The methods do no work.
 */
using System;

namespace Brideno.Plugins
{
    [Serializable]
    public class ProfilemerConfig : PluginConfig
    {
        private int[] AvgCount;
        private float[][] Arrays;
        private bool _UseClb;
        private bool _ClbPresent;
        private float[][] _ClbArrays;
        private float _Zone1Size;
        private float _Zone2Size;
        /// <summary>
        /// Always reads true, whatever was assigned, so _UseClb is not changed through this
        /// property.
        /// </summary>
        public bool UseClb
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
        public bool ClbPresent
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
        public float[][] ClbArrays
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        public float Zone1Size
        {
            get
            {
                return default(float);
            }
            set
            {
            }
        }
        public float Zone2Size
        {
            get
            {
                return default(float);
            }
            set
            {
            }
        }
        public ProfilemerConfig()
        {
        }
        public void AddClbData(int[] array, int zone)
        {
        }
        public void ClearClb()
        {
        }
        public void MakeClb(float zone1Size, float zone2Size)
        {
        }
        /// <summary>
        /// Returns null for any data, start and useClb, so callers must handle a null array.
        /// </summary>
        public float[] MakePriborData(int[] data, int start, bool useClb)
        {
            return null;
        }
    }
}
