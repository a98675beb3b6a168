using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// Коллекция режимов заряда
    /// </summary>
    public class HorizChargeModes: IItemsCollection
    {
        List<HorizChargeMode> modes = new List<HorizChargeMode>();
        /// <summary>
        /// ctor
        /// </summary>
        public HorizChargeModes()
        {
        }

        /// <summary>
        /// Список режимов
        /// </summary>
        public List<HorizChargeMode> Modes
        {
            get { return modes; }
            // Replaces the list reference. GetList returns this same list, so callers edit the
            // stored modes directly.
            set { modes = value; }
        }

        /// <summary>
        /// Полный путь к хранилищу всех режимов
        /// </summary>
        private static string HorizChargeModesStoragePath
        {
            get
            {
                return System.IO.Path.Combine(Cp.GetAppDataDir(), "HorizChargeModes.xml");
            }
        }

        /// <summary>
        /// Получить список всех режимов
        /// </summary>
        /// <returns></returns>
        public static HorizChargeModes GetModes()
        {
            // On the first call, the default set is written to disk, so the result is always read
            // back from the encrypted file.
            if (!File.Exists(HorizChargeModesStoragePath))
            {
                SaveModes(GetModesByDefault());
            }
            return Cp.DeserializeFromXmlString<HorizChargeModes>(Cp.DecryptFileToString(HorizChargeModesStoragePath), new[] { typeof(HorizChargeModes) });
        }

        /// <summary>
        /// Сохранить на диск список всех режимов
        /// </summary>
        /// <param name="modes"></param>
        public static void SaveModes(HorizChargeModes modes)
        {
            Cp.SerializeToEncryptedFile(modes, HorizChargeModesStoragePath, new[] { typeof(HorizChargeModes) });
        }

        /// <summary>
        /// Получить список режимов по умолчанию
        /// </summary>
        /// <returns></returns>
        private static HorizChargeModes GetModesByDefault()
        {
            // The default collection is empty.
            return new HorizChargeModes();
        }

        /// <summary>
        /// Поддреживается ли указанный тип,
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool DataTypeSupported(Type type)
        {
            // Matches only the exact HorizChargeMode type, not derived types.
            return (typeof(HorizChargeMode).Equals(type));
        }

        /// <summary>
        /// Список
        /// </summary>
        /// <returns></returns>
        public System.Collections.IList GetList()
        {
            return modes;
        }

        /// <summary>
        /// Клонировать
        /// </summary>
        /// <returns></returns>
        public IItemsCollection Clone()
        {
            // Deep copy. Each mode is cloned, so editing the copy leaves this collection
            // unchanged.
            var clnd = new HorizChargeModes();
            foreach (var mode in modes)
            {
                clnd.Modes.Add((HorizChargeMode) mode.Clone());
            }
            return clnd;
        }

        /// <summary>
        /// Создать и добавить новый
        /// </summary>
        /// <returns></returns>
        public object NewItem()
        {
            // The new mode is added to this collection, and that same instance is returned.
            var mode = HorizChargeMode.GetDefault();
            Modes.Add(mode);
            return mode;
        }

        /// <summary>
        /// Имя коллекции
        /// </summary>
        public string CollectionName
        {
            get
            {
                return "Горизонтальные электроплиты";
            }
        }

        /// <summary>
        /// Обработчик события окна свойств
        /// </summary>
        /// <param name="e"></param>
        public void SomePropertyChanged(PropertyValueChangedEventArgs e)
        {
        }

        /// <summary>
        /// Получить элемент списка по его имени
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public object GetItem(string name)
        {
            // Uses an exact, case-sensitive comparison. Returns the first match, or null when no
            // mode has that name.
            return modes.FirstOrDefault(x => x.Name == name);
        }
    }
}
