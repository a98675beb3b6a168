/*
 * Identifies a tool by a category string and a planshet string, and offers GetPltFileName for a
 * related file name.
 */
namespace Brideno
{
    public class TechCardTool
    {
        private string category;
        private string planshet;
        public string GetPltFileName() {
            return null;
        }

        public TechCardTool()
        {
        }

        /// <summary>
        /// Assigns through the Category and Planshet properties rather than the fields, so any
        /// logic in those setters also applies during construction.
        /// </summary>
        public TechCardTool(string cat, string plt)
        {
            Category = cat;
            Planshet = plt;
        }

        public string Category { get { return null; } set { } }
        public string Planshet { get { return null; } set { } }

        public override string ToString()
        {
            return null;
        }
    }
}
