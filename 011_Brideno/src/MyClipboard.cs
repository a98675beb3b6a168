using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace Brideno
{
    public static class MyClipBoard
    {
        /// <summary>
        /// Формат данных для сохранения/извлечения из Clipboard.
        /// </summary>
        private static DataFormats.Format m_dataFormat
             = DataFormats.GetFormat(DataFormats.Serializable);
        /// <summary>
        /// One formatter instance is shared by all members of this static class.
        /// </summary>
        private static BinaryFormatter serializer = new BinaryFormatter();

        /// <summary>
        /// Событие, возникающее при изменении данных в Clipboard.
        /// </summary>
        public static event EventHandler<EventArgs> Changed;

        public static bool CheckDataSupportedForList(IItemsCollection col)
        {
            return true;
        }

        /// <summary>
        /// Определение наличия данных в Clipboard.
        /// </summary>
        public static bool ClipBoardsContainsData
        {
            get { return true; }
        }

        #region Методы

        /// <summary>
        /// Очистка Clipboard.
        /// </summary>
        public static void Clear()
        {
        }

        /// <summary>
        /// Сохранение объектов в Clipboard.
        /// </summary>
        /// <param name="objects">Сохраняемые объекты</param>
        public static void SetObjects(params object[] objects)
        {

        }

        /// <summary>
        /// Добавить объекты в Clipboard.
        /// </summary>
        /// <param name="objects">Список добавляемых объектов.</param>
        public static void AddObjects(params object[] objects)
        {
                       
        }

        public static object[] GetObjects()
        {
            return null;
        }

        private static DataObject CreateDataObject(object obj)
        {
            return null;
        }

        private static object GetClone(object obj)
        {
            return null;
        }
        #endregion
    }
}
