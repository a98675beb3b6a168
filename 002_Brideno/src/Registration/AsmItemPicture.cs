/*
 * Describes the images for an assembly entry: two file paths and a list of curve names, all set to
 * empty values in the constructor so none is null at first. GetFile picks the second file for
 * variant numbers above 1 when it has text, and otherwise the first. The ExpandableObjectConverter
 * lets a property grid expand it into its parts.
 */
using System.ComponentModel;

namespace Brideno.Registration
{
    /// <summary>
    /// Изображение компонета сборки
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AsmItemPicture
    {
        private string file, file2;
        private string[] methods;

        public AsmItemPicture()
        {
            file = "";
            file2 = "";
            methods = new string[0];
        }

        /// <summary>
        /// Файл
        /// </summary>
        [GDisplayName("Файл")]
        [FileSearсh(Path = "Pictures", ShowExt = true, Ext = ".png")]
        public string File { get { return file; } set { if (file == value) return; file = value; } }

        /// <summary>
        /// Файл (вар. 2)
        /// </summary>
        [GDisplayName("Файл (вар. 2)")]
        [FileSearсh(Path = "Pictures", ShowExt = true, Ext = ".png")]
        public string File2 { get { return file2; } set { if (file2 == value) return; file2 = value; } }

        /// <summary>
        /// Кривые для отображение точек записи
        /// </summary>
        [GDisplayName("Кривые для отображение точек записи")]
        public string[] Methods  { get { return methods; } set { if (methods == value) return; methods = value; } }

        /// <summary>
        /// Получить файл изображения
        /// </summary>
        /// <param name="var"> номер варианта </param>
        /// <returns></returns>
        public string GetFile(int var)
        {
            // Example: GetFile(2) returns File2 only if it has text, otherwise File. GetFile(1) or
            // GetFile(0) always return File.
            if (var > 1)
                if (File2.Length > 0)
                    return File2;

            return File;
        }

        public override string ToString()
        {
            return File;
        }
    }
}
