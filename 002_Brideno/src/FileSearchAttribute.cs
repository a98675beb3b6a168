/*
 * Attribute describing a file lookup through an extension filter, a path and two flags, all set by
 * properties.
 */
#nullable enable

namespace Brideno
{
    /// <summary>
    /// Поиск файлов по атрибутам
    /// </summary>
    public class FileSearсhAttribute : System.Attribute
    {
        private string ext;
        private string path;
        private bool priborNameInPath;
        private bool showExt;

        public string Ext { get => ext; set => ext = value; }

        public string Path { get => path; set => path = value; }

        public bool PriborNameInPath { get => priborNameInPath; set => priborNameInPath = value; }

        public bool ShowExt { get => showExt; set => showExt = value; }

        public FileSearсhAttribute()
        {
            // The default filter is one description|pattern entry matching any file; path starts
            // empty and both flags start false.
            ext = "Все файлы|*.*";
            path = "";
        }
    }
}
