/*
 * Pairs a well name with an operator name as two settable strings that default to null.
 */
namespace Brideno.GeoCloudClient
{
    public class CloudStationWellInfo
    {
        private string well;
        private string operatorName;
        public string Well
        {
            get { return well; }
            set { well = value; }
        }

        public string Operator
        {
            get { return operatorName; }
            set { operatorName = value; }
        }
    }
}
