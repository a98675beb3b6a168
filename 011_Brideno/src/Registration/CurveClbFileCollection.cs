/*
 * A list of CurveClbFile items that also implements IItemsCollection. GetList returns the list
 * itself, so changes made through it alter this collection, while Clone builds a new list of the
 * same items and NewItem supplies an empty file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Registration
{
    [Serializable]
    public class CurveClbFileCollection : List<CurveClbFile>, IItemsCollection
    {

        # region IItemsCollection Members

        public bool DataTypeSupported(Type type)
        {
            // Exact type match only, so subclasses of CurveClbFile are rejected.
            return type == typeof(CurveClbFile);
        }

        public System.Collections.IList GetList()
        {
            return this;
        }

        /// <summary>
        /// Returns a new list holding the same items, so adding or removing items in the clone leaves the original intact.
        /// </summary>
        public IItemsCollection Clone()
        {
            CurveClbFileCollection copy = new CurveClbFileCollection();
            copy.AddRange(this);
            return copy;
        }

        public object NewItem()
        {
            return new CurveClbFile();
        }

        public string CollectionName
        {
            get { return "Файлы калибровок"; }
        }

        public void SomePropertyChanged(PropertyValueChangedEventArgs e)
        {
        }

        #endregion

        #region Полезный код
        public object GetItem(string name)
        {
            foreach (CurveClbFile itm in this)
            {
                // Linear, case-sensitive ordinal search that returns the first match, or null when
                // none matches; a null name matches the first item whose Name is null.
                if (string.Equals(itm.Name, name))
                {
                    return itm;
                }
            }
            return null;
        }
        #endregion
    }
}
