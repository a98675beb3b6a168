/*
 * Groups a named curve's optional record point, its constants list (which starts empty) and its
 * table.
 */
using System.Collections.Generic;

namespace Brideno.GeoCloudClient
{
    public class MetrologyCurveConstantsModel
    {
        public string CurveName { get; set; }
        public decimal? RecordPoint { get; set; }
        public List<MetrologyConstantModel> Constants { get; set; } = new List<MetrologyConstantModel>();
        public MetrologyTableModel Table { get; set; }
    }
}
