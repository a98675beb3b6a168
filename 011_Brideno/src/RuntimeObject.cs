using System;
using System.ComponentModel;
using System.Xml;


namespace Brideno
{
    /// <summary>
    /// Base for app-registered objects with Properties grid
    /// </summary>
    public class RuntimeObject: NamedObject, IXMLSerializable
    {
        /// <summary>
        /// A fresh GUID per instance; Load overwrites it when the XML carries an id.
        /// </summary>
        string mId = Guid.NewGuid().ToString();

        /// <summary>
        /// Instance identifier (need for serialization and sync)
        /// </summary>
        [ReadOnly(true), Browsable(false)]
        public string ID { get { return mId; } set { mId = value; } }


        
        #region IXMLSerializable Members

        public virtual void Load(System.Xml.XmlElement parent)
        {
            XmlHelper x = new XmlHelper(parent);
            // A missing "id" attribute keeps the current value, so an object loaded without one
            // keeps its new GUID.
            ID = x.AttrString("id",ID);
        }

        public virtual void Save(System.Xml.XmlElement parent)
        {
            XmlHelper x = new XmlHelper(parent);
            x.Attr("id", ID);
        }

        #endregion



    }
}
