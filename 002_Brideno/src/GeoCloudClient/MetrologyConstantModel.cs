/*
 * Holds one named double constant as a plain data object; both setters store the given value
 * unchanged, with no validation or change notification.
 */
#region Using directives


#endregion

namespace Brideno.GeoCloudClient
{
    public class MetrologyConstantModel
    {
        private string _name;
        private double _value;
     
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }

        public double Value
        {
            get { return _value; }
            set
            {
                _value = value;
              
            }
        }
    }
}
