using System;

namespace Brideno.Controls.Registrators
{
    /// <summary>
    /// Аргументы события выполнения команды прибора.
    /// </summary>
    public class DeviceControlCommandEventArgs : System.EventArgs
    {
        /// <summary>
        /// Код выполняемой команды.
        /// </summary>
        private PriborCommand fCommand;
        /// <summary>
        /// Имя команды.
        /// </summary>
        private string fName;

        /// <summary>
        /// Код выполняемой команды.
        /// </summary>
        public PriborCommand Command 
        { 
            // There is no constructor parameter for the command, so it keeps its default until it
            // is set.
            get { return fCommand; }
            set { fCommand = value; }
        }

        /// <summary>
        /// Имя команды.
        /// </summary>
        public string Name
        {
            get { return fName; }
            set { fName = value; }
        }

        /// <summary>
        /// Конструктор. Имя по умолчанию пустое.
        /// </summary>
        public DeviceControlCommandEventArgs()
        {
            // Name starts as an empty string rather than null, so handlers can use it without a
            // null check.
            fName = "";
        }
    }
}
