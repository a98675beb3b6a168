using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace Brideno.Registration
{
    /// <summary>
    /// Атрибут класса, указывающий на связанный с ним файл.
    /// </summary>
    public class ReferSourceAttribute : Attribute
    {

        /// <summary>
        /// Starts as an empty string, so the parameterless constructor leaves RefersPath non-null.
        /// </summary>
        private string refersPath = "";

        public ReferSourceAttribute()
        {
        }

        /// <summary>
        /// The path is stored unchanged; a null argument replaces the empty default.
        /// </summary>
        public ReferSourceAttribute(string path)
        {
            refersPath = path;
        }

        /// <summary>
        /// Путь к файлу.
        /// </summary>
        public string RefersPath
        {
            get { return refersPath; }
            set { refersPath = value; }
        }
    }
}
