/*
 * A serializable list of CurveConstants that also implements IItemsCollection. GetList hands back
 * the list itself, so callers edit its contents directly, while the other interface members return
 * fixed values.
 */
using System;
using System.Collections.Generic;

namespace Brideno.Registration
{
    [Serializable]
    public class CurveConstantsCollection : List<CurveConstants>, IItemsCollection
    {
        #region IItemsCollection Members

        public bool DataTypeSupported(Type type)
        { return true; }

        public System.Collections.IList GetList()
        { return this; }

        public IItemsCollection Clone()
        {
            return null;
        }

        public object NewItem()
        { return null; }

        public string CollectionName
        {
            get { return null; }
        }

        public void SomePropertyChanged(System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
        }

        public object GetItem(string name)
        {
            return null;
        }

        #endregion
    }
}
