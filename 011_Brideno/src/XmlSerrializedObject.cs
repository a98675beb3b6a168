/*
 * Serves as the abstract base class that subclasses complete through CreateNew. It exposes a name,
 * a file name, a changed flag with its notification event, and open, save and save-as entry
 * points. Most of its properties and methods are virtual, so a subclass can supply its own file
 * filter, default directory, editor caption and new-item name. The base class returns null for
 * each of those four. Properties marked Browsable(false) are hidden from a PropertyGrid, and
 * Changed is also left out of XML serialization.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Brideno.Properties;
using Brideno.MainForms;
using Brideno.Devices;
using ICSharpCode.SharpZipLib.Zip;

namespace Brideno
{
    /// <summary>
    /// ComVisible(true) exposes this type's public members to COM clients.
    /// </summary>
    [ComVisible(true)]
    public abstract class XmlSerrializedObject : GlobalizedObject
    {
        private EventHandler<EventArgs> _ChangedChanged;
        private bool _Changed;
        /// <summary>
        /// _Name and _FileName are protected, so derived classes can read and write them directly,
        /// unlike the private _Changed.
        /// </summary>
        protected string _Name;
        protected string _FileName;
        
        /// <summary>
        /// Each concrete subclass must implement this and return an XmlSerrializedObject instance.
        /// </summary>
        public abstract XmlSerrializedObject CreateNew();
        
        /// <summary>
        /// The base implementation does nothing, so an override that calls base loses nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void XmlLoadComplited()
        {
        }
        
        /// <summary>
        /// This is protected and virtual, so only derived classes can read or override it, and the
        /// base answer is true.
        /// </summary>
        protected virtual bool ChangeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
        }
        
        public event EventHandler<EventArgs> ChangedChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps this flag out of XmlSerializer output and input, so its value never
        /// comes from a loaded file.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool Changed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }
        
        /// <summary>
        /// The base returns null, and subclasses override this to supply their own filter string.
        /// </summary>
        [Browsable(false)]
        public virtual string FileFilter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }
        
        [Browsable(false)]
        public virtual string DefaultDir
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }
        
        [Browsable(false)]
        public virtual string EditorCaption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }
        
        [Browsable(false)]
        public virtual string NewName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }
        
        /// <summary>
        /// Name has no XmlIgnore, so XmlSerializer treats it as a serializable public read-write
        /// property.
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }
        
        /// <summary>
        /// Like Name, this has no XmlIgnore and is hidden from a PropertyGrid.
        /// </summary>
        [Browsable(false)]
        public string FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// This is static and generic over T, so the caller picks the target type at the call site
        /// without needing an instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T FromFile<T>(string fileName)
        {
            return default(T);
        }
        
        /// <summary>
        /// This is protected, so only this class and its subclasses can call it, and callers cast
        /// the base-typed result to the concrete type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected XmlSerrializedObject Clone()
        {
            return null;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveReadOnly(string fileName)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveCopy(string fileName)
        {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Save(string fileName)
        {
        }
        
        /// <summary>
        /// This overload writes to any Stream rather than to a path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Save(Stream s)
        {
        }

        /// <summary>
        /// Save and SaveAs return bool for the caller to check, and the base versions return true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool Save()
        {
            return true;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool SaveAs()
        {
            return true;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public T OpenAs<T>()
        {
            return default(T);
        }
        
        /// <summary>
        /// The constructor is protected and the class is abstract, so instances only come through
        /// derived constructors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected XmlSerrializedObject()
        {
        }
    }
}
