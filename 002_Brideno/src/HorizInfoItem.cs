/*
 * Holds one name and value pair as two settable strings.
 */
namespace Brideno
{
    public class HorizInfoItem
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
