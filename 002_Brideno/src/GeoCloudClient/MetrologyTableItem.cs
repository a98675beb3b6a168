/*
 * Stores one metrology table row as a SourceValue and PhisValue pair of doubles, kept in
 * MetrologyTableModel.Items; setters assign without any checks.
 */
#region Using directives


#endregion

namespace Brideno.GeoCloudClient
{
    public class MetrologyTableItem
    {
        private double _srcVal;
        private double _phisVal;

        public double SourceValue
        {
            get { return _srcVal; }
            set
            {
                _srcVal = value;
              
            }
        }

        public double PhisValue
        {
            get { return _phisVal; }
            set
            {
                _phisVal = value;
               
            }
        }
    }
}
