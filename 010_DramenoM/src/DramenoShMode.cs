using Brideno;

namespace DramenoM
{
    /// <summary>
    /// Mode codes sent to the tool; the two noise modes differ only in the lowest bit.
    /// </summary>
    public enum DramenoShMode
    {
        /// <summary>
        /// Обычный контакт
        /// </summary>
        Ac = 0x1,
        /// <summary>
        /// Волновая картина
        /// </summary>
        NoiseWave = 0x8001,
        /// <summary>
        /// Спектр
        /// </summary>
        NoiseSpec = 0x8000,
    }
};
