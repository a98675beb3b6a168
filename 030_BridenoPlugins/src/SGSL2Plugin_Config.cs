/*
 * Holds plugin settings kept through the XmlSerrializedObject base: a list of points and a decimal
 * starting at 1, with empty file and editor strings.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Brideno.Plugins
{
    public class SGSL2Plugin_Config : XmlSerrializedObject
    {
        public List<Point> Windows { get; set; }
        public decimal Nakopl { get; set; }

        public SGSL2Plugin_Config()
        {
            Windows = new List<Point>();
            Nakopl = 1;
        }

        public override string FileFilter => "";

        public override string DefaultDir => "";

        public override XmlSerrializedObject CreateNew()
        {
            // Yields no new instance.
            return null;
        }

        public override string EditorCaption => "";
    }
}
