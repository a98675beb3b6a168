using System.Windows.Controls;
using System.IO;
using Brideno;

namespace Brideno.Plugins
{
    /// <summary>
    /// Model without calibration handling: every block counts as signal data.
    /// </summary>
    public class Drameno_CM110 : DramenoFlashBase
    {

        /// <summary>
        /// Имя устройства
        /// </summary>
        public override string DevName => "СМ-110 (20030)";

        /// <summary>
        /// Фильтр калибровочных данных
        /// </summary>
        /// <param name="d">Буфер</param>
        protected override void FillClb(ushort[] d)
        {

        }

        /// <summary>
        /// Проверка калибровочных данных
        /// </summary>
        /// <param name="rd">Данные</param>
        /// <returns>Калибровочные или нет</returns>
        protected override bool IsClb(RegData rd)
        {
            // Always false, so no block is treated as calibration.
            return false;
        }

        /// <summary>
        /// Проверка сигнальных данных
        /// </summary>
        /// <param name="rd">Данные</param>
        /// <returns>Сигнальные или нет</returns>
        protected override bool ISData(RegData rd)
        {
            // Always true, so every received block is accepted as signal data.
            return true;
        }

        /// <summary>
        /// Чтение калибровочных данных
        /// </summary>
        /// <param name="br">Поток</param>
        /// <param name="col">Калибрвки</param>
        protected override void ReadClbData(BinaryReader br, Brideno.Registration.ConstantsCollection col)
        {

        }

        /// <summary>
        /// Метод предназначен для записи в DataB номера текущего зондирования
        /// </summary>
        /// <param name="raw">данные</param>
        protected override void SetNumToDataB(RegData raw)
        {

        }
        /// <summary>
        /// Конструктор
        /// </summary>
        public Drameno_CM110()
        {
        }
    }
}
