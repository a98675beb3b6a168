/*
 * Holds one constant-mapping entry: source and target names, a table flag and a table size.
 * FromLine always returns null, so entries get their values only through the property setters.
 */
namespace Brideno
{
    public class CLStoCONSTConverterConstItem
    {
        public static CLStoCONSTConverterConstItem FromLine(string line)
        {
            return null;
        }

        public string CLSConstName { get; set; }

        public string CLSPhisValName { get; set; }

        public string Reg3CurveName { get; set; }

        public string Reg3ConstName { get; set; }

        public bool TableMode { get; set; }

        public int TableSize { get; set; }
    }
}
