namespace Brideno
{
    /// <summary>
    /// Describes one container file: its name, length and the device identifier read from it.
    /// </summary>
    public class HrzContainerInfo
    {
        private string m_name;
        /// <summary>
        /// Название файла контейнра
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        private decimal m_length;
        /// <summary>
        /// Длина в метрах
        /// </summary>
        public decimal LengthM
        {
            get { return m_length; }
            set { m_length = value; }
        }
        /// <summary>
        /// Compared against a reader's AsmID to match the container to a device.
        /// </summary>
        private int m_asmID;
        /// <summary>
        /// Идентификатор СГД из файла контейнера
        /// </summary>
        public int AsmID
        {
            get { return m_asmID; }
            set { m_asmID = value; }
        }
    }
}
