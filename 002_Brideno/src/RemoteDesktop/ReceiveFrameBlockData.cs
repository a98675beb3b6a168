namespace Brideno.RemoteDesktop
{
    /// <summary>
    /// Блок данных принятого кадра. 
    /// </summary>
    public class ReceiveFrameBlockData
    {
        /// <summary>
        /// Полученные бинарные данные кадра.
        /// </summary>
        private byte[] data;

        /// <summary>
        /// Полученные бинарные данные кадра. 
        /// </summary>
        public byte[] Data
        {
            // The array is stored and returned as the same reference, with no copy taken; it is
            // null until it is set.
            get { return data; }
            set { data = value; }
        }
    }
}
