/*
 * Holds one difference between two objects, namely its path and both values, and prints them as
 * "Path=path: v1/v2".
 */
namespace Brideno
{
    public class ObjectsDiffItem
    {
        public ObjectsDiffItem(string path, string v1, string v2)
        {
            Path = path;
            Val1 = v1;
            Val2 = v2;
        }
        public string Path { get; set; }
        public string Val1 { get; set; }
        public string Val2 { get; set; }

        public override string ToString()
        {
            return "Path=" + Path + ": " + Val1 + "/" + Val2;
        }
    }
}
