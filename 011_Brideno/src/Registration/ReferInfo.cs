using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.Security.Cryptography;
using System.Drawing.Design;
using System.ComponentModel;
using Brideno.Registration.Refer;

namespace Brideno.Registration
{
    /// <summary>
    /// Данные производственной инструкции. Хранит все данные, определяющие
    /// условия производственной инструкции
    /// </summary>
    [TypeConverter(typeof(ReferInfoTypeConverter))]
    [Editor(typeof(ReferInfoTypeEditor), typeof(UITypeEditor))]
    public class ReferInfo
    {
        /// <summary>
        /// None of the three fields is set by the constructor, so all start null until a caller
        /// assigns them.
        /// </summary>
        private VaribleCollection varibles;
        private VaribleCollection customVaribles;
        private List<ReferInfoData> data;

        /// <summary>
        /// Обновляет справку
        /// </summary>
        public static void WSUpdateRefers(string referPath, string section)
        {

        }
       
        /// <summary>
        /// Синхронизурет данные с указанной производственную инструкцию
        /// </summary>
        /// <param name="referPath">Путь к ПИ</param>
        public void SyncRefersData(string referPath) { }

        public ReferInfo()
        {
            
        }

        /// <summary>
        /// Коллекция переменных
        /// </summary>
        public VaribleCollection Varibles
        {
          // Varibles and CustomVaribles are separate fields; assigning one never changes the
          // other.
          get { return varibles; }
          set { varibles = value; }
        }

        /// <summary>
        /// Коллекция переменных конфигурации.
        /// </summary>
        public VaribleCollection CustomVaribles
        {
          get { return customVaribles; }
          set { customVaribles = value; }
        }

        public void UpdateVaribles()
        {
        }

        /// <summary>
        /// Данные справки
        /// </summary>
        public List<ReferInfoData> Data
        {
            // The setter keeps the given list itself, so later changes through either reference
            // are seen by both.
            get { return data; }
            set { data = value; }
        }

        public void SetData(string name, string data)
        {
        }

        public ReferInfoData GetData(string name) 
        {
            return null;
        }
    }
}
