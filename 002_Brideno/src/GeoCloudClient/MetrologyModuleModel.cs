/*
 * Keeps a slim summary of a module's numbers, with only id, number and date per entry, stored in
 * MongoDB under an ObjectId string. Update replaces any entry that has the same number.
 * ToNumsString joins the numbers with spaces. GetNewestDate returns the latest non-null date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;

namespace Brideno.GeoCloudClient
{
    public class MetrologyModuleModel
    {
        [BsonId]
        [BsonRepresentation(MongoDB.Bson.BsonType.ObjectId)]
        public string Id { get; set; }
        public string ModuleName { get; set; }
        public string CategoryName { get; set; }

        public List<MetrologyNumModelBase> Nums { get; set; } = new List<MetrologyNumModelBase>();

        public void Update(MetrologyNumModel numModel)
        {
            // Matches on Number alone and removes only the first match, so updating number "A"
            // twice leaves one "A" entry.
            MetrologyNumModelBase numToRemove = Nums.FirstOrDefault(a => a.Number == numModel.Number);

            if(numToRemove != null)
            {
                Nums.Remove(numToRemove);
            }

            // Copies just Id, Number and Date and drops the constants; the entry is appended, so
            // list order follows update order.
            Nums.Add(new MetrologyNumModelBase
            {
                Id = numModel.Id,
                Number = numModel.Number,
                Date = numModel.Date
            });
        }

        public string ToNumsString()
        {
            // For numbers "12" and "7" this gives "12 7"; an empty list gives an empty string.
            if (Nums.Count > 0)
                return string.Join(" ", (Nums.Select(n => n.Number)).ToArray());

            return "";
        }

        public DateTime? GetNewestDate()
        {
            // Entries without a date are skipped, so if no entry has a date the result is null.
            MetrologyNumModelBase[] nums = Nums.Where(n => n.Date != null).OrderByDescending(n => n.Date).ToArray();
            
            if (nums.Any())
                return nums[0].Date;

            return null;
        }
    }
}
