/*
 * Keeps a list of SourseActParam entries as an XML-serialized object and exposes it through
 * IItemsCollection. NewItem creates entries with no Num, GetItem looks entries up by Num, and
 * Clone copies the whole list through an XML round trip.
 */
using Brideno.Plugins;
using Brideno.Registration;
using System.Collections.Generic;
using System.Windows.Forms;
using System;

namespace Brideno.Plugins
{
    public class SourceActParamsList : XmlSerrializedObject, IItemsCollection
    {
        private List<SourseActParam> list;
        public List<SourseActParam> List
        {
            get
            {
                // The list is created on first access, so reading it through this property never
                // returns null.
                if (list == null)
                {
                    list = new List<SourseActParam>();
                }
                return list;
            }
            set
            {
                list = value;
            }
        }

        public string CollectionName
        {
            get
            {
                return "Активность";
            }
        }

        public bool DataTypeSupported(Type type)
        {
            return typeof(SourseActParam).IsAssignableFrom(type);
        }

        public System.Collections.IList GetList()
        {
            // This returns the field rather than List, so it is null until List has been read or
            // assigned.
            return list;
        }

        public IItemsCollection Clone()
        {
            return (IItemsCollection)this.CloneXml();
        }

        public object NewItem()
        {
            SourseActParam item = new SourseActParam();
            item.Num = null;
            return item;
        }

        public void SomePropertyChanged()
        {
        }

        /// <summary>
        /// Returns the first entry whose Num equals name, or null when none matches.
        /// </summary>
        public object GetItem(string name) => List.Find((SourseActParam param) => param.Num == name);

        public override XmlSerrializedObject CreateNew() => new SourceActParamsList();
    }
}
