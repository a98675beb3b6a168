/*
 * Holds a collection's descriptive state (file name, version, author, name, comment) and saves it
 * two ways: as name/author/comment attributes on a given XML element, or as a standalone file. In
 * the file, the author and comment text is encoded as big-endian UTF-16, packed with GZip.Pack and
 * written as Base64 inside a properties element. Load reads the three attributes back and
 * overwrites only those present. Setting FileName can also derive Name from the path.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;

namespace Brideno
{
    public abstract partial class RuntimeCollection
    {

        /// <summary>
        /// File name without extension. If ends with symbol * then sets "Name" property to file name without extension and path.
        /// </summary>
        protected string mFileName;

        public string FileName
        {
            get 
            {
                return mFileName;
            }
            set 
            {
                string s=value;
                // A trailing * is stripped and the last path segment becomes Name, e.g.
                // "C:\data\set1*" gives mFileName "C:\data\set1" and Name "set1".
                if (s != null && s.EndsWith("*"))
                {
                    mFileName=s.Substring(0, s.Length-1);
                    Name = mFileName;
                    int f= mFileName.LastIndexOf('\\');
                    // Forward slash is tried only when there is no backslash; with neither, Name
                    // is the whole stripped string.
                    if (f < 0) f = mFileName.LastIndexOf('/');
                    if (f >= 0)
                    {
                        Name = mFileName.Substring(f + 1);
                    }
                }
                else mFileName=s; 
            }
        }

        protected string mVersion="1.0";

        /// <summary>
        /// File version
        /// </summary>
        public string Version
        {
            get { return mVersion; }
            set { mVersion = value; }
        }

        protected string mAuthor = "None";

        public string Author
        {
            get { return mAuthor; }
            set { mAuthor = value; }
        }


        protected string mName;

        /// <summary>
        /// Object name
        /// </summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }


        protected string mComment = "";

        /// <summary>
        /// Free user description
        /// </summary>
        public string Comment
        {
            get { return mComment; }
            set { mComment = value; }
        }


        /// <summary>
        /// Gets object name or file name
        /// </summary>
        /// <returns></returns>
        public virtual string GetName()
        {
            // Name wins over the file name; both null or empty gives an empty string.
            if (mName != null && mName.Length > 0)
                return mName;
            if (mFileName != null && mFileName.Length > 0)
                return mFileName;
            return "";
        }



        public void Save()
        {
            // Goes through the virtual Save(string), which returns without writing when mFileName
            // is null or empty.
            Save(mFileName);           
        }


        /// <summary>
        /// Get xml name for DML or LML
        /// </summary>
        /// <param name="ext"></param>
        /// <returns></returns>
        protected string GetXmlName(string ext)
        {
            if (String.IsNullOrEmpty(mFileName))
                return null;
            // mFileName is overwritten with the absolute path, so this call changes FileName as a
            // side effect.
            mFileName = (new FileInfo(mFileName)).FullName;
            // A name without ext gets it appended and stored back; a name already ending in ext
            // yields null when App.IsResource returns true.
            if (!mFileName.EndsWith(ext))//if DML or LML
            {
                mFileName = mFileName + ext;
                return mFileName;
            }
            else
            {
                return (App.IsResource(mFileName)) ? null : mFileName;
            }
        }



        /// <summary>
        /// Get xml name, FileName property should not contain Path
        /// </summary>
        /// <returns></returns>
        public string GetXmlNameFromCollectionPath()
        {
            string ext = null;
            // ext stays null, so App.GetXmlName gets no extension.
            return App.GetXmlName(mFileName, ext);
        }

              
        public void Save(System.Xml.XmlElement parent)
        {
            XmlHelper x = new XmlHelper(parent);
            x.Attr("name", Name);
            x.Attr("author", Author);
            x.Attr("comment", Comment);
        }


        public virtual void Load(System.Xml.XmlElement parent)
        {
            XmlHelper x = new XmlHelper(parent);
            // Missing attributes read as null and keep the current values, so a partial element
            // changes only what it carries.
            string newName = x.AttrString("name", null);
            string newAuth = x.AttrString("author", null);
            string newComm = x.AttrString("comment", null);

            if (newName != null)
                Name = newName;

            if (newAuth != null)
                Author = newAuth;

            if (newComm != null)
                Comment = newComm;
        }


        public virtual void Save(string uri)
        {
            if (String.IsNullOrEmpty(uri)) return;
            string ext = null;

            // Only the exact TableCollection type gets TARFileExtension; its subclasses keep ext
            // null.
            if (GetType().Equals(typeof(TableCollection)))
                ext = TARFileExtension;

            try
            {
                    // The file content carries only author and comment, joined by " - " and ended
                    // by a newline.
                    string z = Author + " - " + Comment + "\n";
                    byte[] a = System.Text.Encoding.BigEndianUnicode.GetBytes(z);
                    byte[] aa = GZip.Pack(a);

                    // FileMode.Create replaces any existing file at that path.
                    using (FileStream f = new FileStream(App.GetXmlName(uri, ext), FileMode.Create))
                    {
                        XmlTextWriter w = new XmlTextWriter(f, Encoding.Unicode);
                        w.Formatting = Formatting.Indented;

                        w.WriteStartDocument();
                        w.WriteProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"Brideno.xsl\"");
                        w.WriteStartElement("properties");

                        // The element gets version "2.0" unless Version equals "3.0.0", in which
                        // case it has no version attribute.
                        if (!Version.Equals("3.0.0")) w.WriteAttributeString("version", "2.0");
                        

                        // Base64 content is written only when packing produced bytes.
                        if (aa != null && aa.Length>0)
                            w.WriteBase64(aa,0,aa.Length);
                        
                        w.WriteEndElement();
                        w.WriteEndDocument();

                        w.Close();
                        f.Close();
                    }
            }
            catch (Exception ex)
            {
                // Failures while packing or writing go to App.ex instead of reaching the caller.
                App.ex(ex);
            }
        }
    }
}
