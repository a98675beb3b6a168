/*
 * Pairs a display name with a planshet file path; ToString returns the name.
 */
namespace BrineNor
{
    public class PltListInfo
    {
        public string Name { get; set; }
        public string FileName { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
