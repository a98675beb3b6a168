namespace BrineNor
{
    /// <summary>
    /// One row of the calculation errors window: a curve (or "Macro") and its error text, "OK" when none.
    /// </summary>
    public class CurveErrorItem
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public override string ToString()
        {
            return Name + ": " + Description;
        }
    }
}
