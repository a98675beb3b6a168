/*
 * Defines the full record for one number of a module and the slim base form that a module keeps in
 * its Nums list. Both are keyed in MongoDB by an ObjectId string. Update replaces any constants
 * entry that has the same curve name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;

namespace Brideno.GeoCloudClient
{
    public class MetrologyNumModelBase
    {
        [BsonId]
        [BsonRepresentation(MongoDB.Bson.BsonType.ObjectId)]
        public string Id { get; set; }
        public string Number { get; set; }
        public DateTime? Date { get; set; }
    }

    public class MetrologyNumModel
    {
        [BsonId]
        [BsonRepresentation(MongoDB.Bson.BsonType.ObjectId)]
        public string Id { get; set; }
        public string ModuleName { get; set; }
        public string Number { get; set; }
        public List<MetrologyCurveConstantsModel> Constants { get; set; } = new List<MetrologyCurveConstantsModel>();
        public decimal? ToolLenghtM { get; set; }
        public DateTime? Date { get; set; }

        public void Update(MetrologyCurveConstantsModel ccModel)
        {
            // Curve names compare by exact, case-sensitive equality, and a null name matches an
            // existing null name.
            MetrologyCurveConstantsModel curveToRemove = Constants.FirstOrDefault(a => a.CurveName == ccModel.CurveName);

            if (curveToRemove != null)
            {
                Constants.Remove(curveToRemove);
            }

            // The passed object itself is stored and appended at the end.
            Constants.Add(ccModel);
        }
    }
}
