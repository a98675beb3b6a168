/*
 * Describes one device: its number, calibration date, length, its per-curve constants and extra
 * info entries. ToString shows the number, which is hidden from property grids. Attributes make
 * the curve collection expand and convert for display. The IItemsCollection members return fixed
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Brideno.Registration
{
    [TypeConverterAttribute(typeof(ItemsListArrayConvertor))]
    [ExpandProperties]
    [Serializable]
    public class DeviceConstants:IItemsCollection 
    {

        [GDisplayName("Дата калибровки")]
        public DateTime? Date { get; set; }

        public decimal? DeviceLength { get; set; }

        public event EventHandler<NewCurveEventArgs> GetNewCurve;

        #region IItemsCollection Members

        public bool DataTypeSupported(Type type)
        {
            return true;
        }

        public System.Collections.IList GetList()
        {
            return null;
        }

        public IItemsCollection Clone()
        {
            return null;
        }

        public object NewItem()
        {
            return null;
        }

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

        public DeviceConstants()
        {
            
        }
        /// <summary>
        /// Sets only Number; Collection, Date, DeviceLength and AdditionalInfo stay null until they
        /// are assigned.
        /// </summary>
        public DeviceConstants(string num)
        {
            Number = num;
        }

        /// <summary>
        /// Заменяет кривую с таким же названием на переданную
        /// Уже не нужно, так как изменение содержимого коллекции может обрабатывать СурфЕкс
        /// </summary>
        /// <param name="cc"></param>
        public void SetConstants(CurveConstants cc)
        {            
           
        }
      
              
        /// <summary>
        /// These attributes let a property grid show the curves as an expandable list, with both an
        /// English and a Russian display name.
        /// </summary>
        [TypeConverterAttribute(typeof(ItemsListArrayConvertor))]
        [ExpandProperties]
        [GDisplayName("Curves", "Кривые")]
        public CurveConstantsCollection Collection{ get; set; }
        #region ProductProperties

        [Browsable(false)]
        public string Number{ get; set; }

        #endregion

        public override string ToString()
        {
            return Number;
        }

        /// <summary>
        /// Carries the curve passed to GetNewCurve handlers in Consts.
        /// </summary>
        public class NewCurveEventArgs : EventArgs
        {
            public CurveConstants Consts { get; set; }
        }

        public List<LasInfo> AdditionalInfo { get; set; }
    }
}
