using System;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno
{
    /// <summary>
    /// Объект, сериализованный в XML
    /// </summary>
    [ComVisible(true)]
    public abstract class XmlSerrializedObject : GlobalizedObject
    {

        /// <summary>
        /// Изменение данных объекта
        /// </summary>
        public event EventHandler<EventArgs> ChangedChanged;


        /// <summary>
        /// Установка состояния обновленности объекта
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool Changed
        {
            // Starts true, so a new object counts as modified until it is saved or loaded.
            get
            {
                return _Changed;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The event fires on every assignment, even when the value is unchanged.
                _Changed = value;
                if (ChangedChanged != null)
                {
                    ChangedChanged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Состояние обновленности объекта
        /// </summary>
        private bool _Changed = true;

        /// <summary>
        /// Фильтр для сохраненных файлов данного объекта
        /// </summary>
        [Browsable(false)]
        public virtual string FileFilter { get { return ""; } }
        /// <summary>
        /// Папка по умолчанию
        /// </summary>
        [Browsable(false)]
        public virtual string DefaultDir { get { return ""; } }

        /// <summary>
        /// Имя редактора
        /// </summary>
        [Browsable(false)]
        public virtual string EditorCaption { get { return ""; } }

        /// <summary>
        /// Новый вариант
        /// </summary>
        [Browsable(false)]
        public virtual string NewName { get { return "Новый"; } }

        /// <summary>
        /// символическое имя объекта
        /// </summary>
        [Browsable(false)]
        public string Name { get { return _Name; } set { _Name = value; } }
        protected string _Name;

        /// <summary>
        /// имя файла данного объекта
        /// </summary>
        [Browsable(false)]
        public string FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
            }
        }
        protected string _FileName;

        /// <summary>
        /// Создать новый объект в паре
        /// </summary>
        /// <returns>Объект, созданный по данному как шаблон</returns>
        public abstract XmlSerrializedObject CreateNew();

        /// <summary>
        /// Прочитать объект из XML-файла
        /// </summary>
        /// <typeparam name="T">тип объекта</typeparam>
        /// <param name="fileName">имя XML-файла</param>
        /// <returns>прочитанный объект типа T</returns>
        public static T FromFile<T>(string fileName)
        {
            // The file is read fully into memory before deserializing. Any failure is rethrown as
            // Exception with the file name in the message and the original as the inner exception.
            try
            {
                XmlSerializer s = new XmlSerializer(typeof(T));

                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(fileName)))
                {

                    object deserialized = s.Deserialize(stream);

                    if (deserialized is XmlSerrializedObject)
                    {

                        XmlSerrializedObject xso = deserialized as XmlSerrializedObject;
                        // Order matters: FileName and Name are set, then Changed is cleared, and
                        // XmlLoadComplited runs last so overrides see the final names and can mark
                        // the object changed again. Other types are returned without this step.
                        xso.FileName = fileName;
                        if (xso.ChangeName)
                            xso.Name = Path.GetFileNameWithoutExtension(fileName);

                        xso.Changed = false;

                        xso.XmlLoadComplited();

                    }

                    return (T)deserialized;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при загрузке файла " + fileName + ": " + ex.Message, ex);
            }
        }


        /// <summary>
        /// Снимает атрибут "только для чтения" с файла
        /// </summary>
        /// <param name="fileName">имя файла</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveReadOnly(string fileName)
        {
            // The XOR only clears ReadOnly because the loop condition ensures the bit is set; a
            // missing file is left alone.
            if (File.Exists(fileName))
                while ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    File.SetAttributes(fileName, File.GetAttributes(fileName) ^ FileAttributes.ReadOnly);
        }

        /// <summary>
        /// Сохранить копию файла не переименовывая его 
        /// </summary>
        /// <param name="fileName">имя файла для копии</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveCopy(string fileName)
        {
            // FileName and Name are kept, yet Save(Stream) still clears Changed.
            RemoveReadOnly(fileName);
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Save(fs);
            }
        }

        /// <summary>
        /// Сохранить в файл
        /// </summary>
        /// <param name="fileName">имя файла</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Save(string fileName)
        {
            // FileName and Name are updated before serializing. Serializing into memory first
            // means a serialization error leaves the existing file untouched, but Changed is
            // already false when the file is written.
            RemoveReadOnly(fileName);
            this._FileName = fileName;
            if (this.ChangeName)
                this.Name = Path.GetFileNameWithoutExtension(fileName);
            byte[] content;
            using (MemoryStream s = new MemoryStream())
            {
                Save(s);
                content = s.ToArray();
            }
            File.WriteAllBytes(fileName, content);

        }


        /// <summary>
        /// Сохранить в поток
        /// </summary>
        /// <param name="s">поток для сохранения</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Save(Stream s)
        {
            // Uses the runtime type so that members of derived classes are written.
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            serializer.Serialize(s, this);
            Changed = false;
        }

        /// <summary>
        /// Сохранить объект, используя текущее имя файла
        /// </summary>
        /// <returns>True если сохранение произведено, False - если имя файла не определено</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool Save()
        {
            // A null or empty name returns false without saving.
            if (_FileName != null)
                if (_FileName.Length > 0)
                {
                    Save(FileName);
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Загрузка объекта завершена
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void XmlLoadComplited()
        {
        }

        /// <summary>
        /// Признак, устанавливающий атоматическое изменение имени объект при загрузке его из XML-файла
        /// </summary>
        protected virtual bool ChangeName
        {
            // Override to return false to keep Name when loading or saving.
            get
            {
                return true;
            }
        }

        /// <summary>
        ///  Сделать копию объекта
        /// </summary>
        /// <returns>копия объекта</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected XmlSerrializedObject Clone()
        {
            // Deep copy by XML round trip: only serialized members, including FileName and Name,
            // are copied. Changed is marked XmlIgnore, so it is copied explicitly.
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            MemoryStream s = new MemoryStream();
            serializer.Serialize(s, this);
            s.Position = 0;
            XmlSerrializedObject result = (XmlSerrializedObject)serializer.Deserialize(s);
            result.Changed = this.Changed;
            // Called as in FromFile, so derived types get the same post-load step.
            result.XmlLoadComplited();
            return result;
        }
    }
}
