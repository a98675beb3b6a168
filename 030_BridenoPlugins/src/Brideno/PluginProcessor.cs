using System;

namespace Brideno
{
    /// <summary>
    /// Класс для работы с библиотеками обработки данных прибора
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class PluginProcessor : IPluginProcessor
    {
        private IOldPlugin Plugin;
        /// <summary>
        /// Возвращает информацию для вывода в табличку прибора. 
        /// </summary>
        /// <param name="pModA">Значение в указанном канале прибора</param>
        /// <param name="pModB">Значение в указанном канале прибора</param>
        /// <param name="pModC">Значение в указанном канале прибора</param>
        /// <param name="pCalc">Параметр отображения</param>
        /// <returns>0 - вывод двух строк, 16 - вывод одной строки во вторую,32 - не выводить в табличку (помимо этого в 8-ом разряде значение умножить на 10)</returns>
        public int ShowParam(int pModA, int pModB, int pModC, int pCalc, int pParam)
        {
            // With no handler loaded the method reports 0, the two-line display mode.
            if (Plugin == null) return 0;
            return Plugin.ShowParam(pModA, pModB, pModC, pCalc, pParam);
        }
        /// <summary>
        /// Вызове функции CreateInstance загружаемой сборки
        /// Загружает сборку
        /// Применяется, если сборка хранится в любом месте, кроме папки Microgis2 и не относится к существующим прибрам
        /// </summary>
        /// <param name="assembly">Имя сборки с обработчиком</param>
        /// <param name="pluginName">Имя класса обработчика</param>
        public bool CreateInstance(string assembly, string pluginName)
        {
            try
            {
                System.Runtime.Remoting.ObjectHandle oh = Activator.CreateInstance(assembly, pluginName);
                // A type that does not implement IOldPlugin leaves Plugin null while the method
                // still returns true.
                this.Plugin = oh.Unwrap() as IOldPlugin;
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Не удалось загрузить библиотеку\r\n" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Загружает класс для работы с данными прибора. 
        /// Если класс не существует, выводит сообщение 
        /// Вызывает функцию Create() соответствующего данного класса перед инициализацией и передает имя прибора
        /// </summary>
        public bool CreateInstance(string priborName)
        {
            string message = "Для прибора " + priborName + " не задано соответствие библиотеки";
            string className;
            // Matching is case-insensitive through ToUpper; several instrument names share one
            // handler class.
            switch (priborName.ToUpper())
            {
                case "ГФ-40":
                    className = "ProfilemerPlugin";
                    break;
                case "СГК-1024ТП":
                    className = "SGK_1024Plugin";
                    break;
                case "СГК-1024":
                    className = "SGK_1024Plugin";
                    break;
                case "АИНК90-1Ц":
                    className = "AinkPlugin";
                    break;
                case "МАК-9Д":
                    className = "MAK9D";
                    break;
                case "МАК-9Д1":
                    className = "MAK9D";
                    break;
                case "ТВЕРЦА-ПМ+ТВЕРЦА-ПТ":
                    className = "Tverca";
                    break;
                default:
                    System.Windows.Forms.MessageBox.Show(message);
                    return false;
            }

            System.Runtime.Remoting.ObjectHandle oh = null;
            try
            {
                // The plugin assembly is looked up first; its load failure is swallowed so the
                // class can be taken from the main assembly instead.
                oh = Activator.CreateInstance("Brideno.Plugins", "Brideno.Plugins." + className);
            }
            catch
            {
            }

            if (oh == null)
            {
                // A failure here is not caught and propagates to the caller, unlike the first
                // attempt.
                oh = Activator.CreateInstance("Brideno", "Brideno.Plugins." + className);
            }
            // If the class does not implement IOldPlugin, Plugin becomes null and the Create call
            // below throws.
            this.Plugin = oh.Unwrap() as IOldPlugin;
            this.Plugin.Create(priborName);
            return true;
        }
    }
}
