/*
 * Keeps a list of AcPalettInterval items that is read from and written to an XML file with
 * XmlSerializer; FromFile builds a new list from a file, and Save writes the current one.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Brideno.Registration;
public class PalettIntervals: List<AcPalettInterval>
{
    public static PalettIntervals FromFile(string fileName)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(PalettIntervals));
        using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read))
        {
            return serializer.Deserialize(fs) as PalettIntervals;
        }
    }

    public void Save(string fileName)
    {
        XmlSerializer serializer = new XmlSerializer(this.GetType());
        // FileMode.Create overwrites any file already at that path.
        using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Create))
        {
            serializer.Serialize(fs, this);
        }
    }
}
