using System;
using System.IO;

namespace Brideno.Plugins.Drameno76
{
    /// <summary>
    /// Запись об остановке на температурной либо вибрационной калибровке
    /// состоит из
    /// даты/времени
    /// поплавок максимальная температура в период остановки
    /// поплавок минимальная температура в период остановки
    /// беззнаковое Int16 - значение АЦП при максимальной температуре в период остановки
    /// беззнаковое Int16 - значение АЦП при минимальной температуре в период остановки
    /// </summary>
    public class CmTempPoints : CmPoints
    {
        /// <summary>
        /// Максимальная температура зарегистрированная на остановке в градусах Цельсия 
        /// </summary>
        public float t_degc_max;

        /// <summary>
        /// Минимальная температура зарегистрированная на остановке в градусах Цельсия 
        /// </summary>
        public float t_degc_min;

        /// <summary>
        /// Максимальный код АЦП канала температуры зарегистрированный на остановке
        /// </summary>
        public ushort t_adcu_max;

        /// <summary>
        /// Минимальный код АЦП канала температуры зарегистрированный на остановке
        /// </summary>
        public ushort t_adcu_min;

        /// <summary>
        /// Читает данные об остановке из потока
        /// </summary>
        /// <param name="br"></param>
        public void Read(BinaryReader br)
        {
            // Record layout is date, two floats, two ushorts; field order here must match flash
            // exactly.
            Date = ReadDate(br);
            // BinaryReader reads little-endian, so the floats and ushorts must be stored that way
            // in flash.
            t_degc_max = br.ReadSingle();
            t_degc_min = br.ReadSingle();
            // Each ADC code spans 0..65535 as an unsigned 16-bit value.
            t_adcu_max = br.ReadUInt16();
            t_adcu_min = br.ReadUInt16();
        }
    }
}
