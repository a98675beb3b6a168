using System.Windows;

namespace Brideno
{
    /// <summary>
    /// Тестовый класс для проверки удаленного взаимодействия с подпрограммами из Delphi
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class RemotingTest
    {
        /// <summary>
        /// Функция запуска тестирования.
        /// </summary>
        public void StartRemoting()
        {
        }

    }
}
