namespace Brideno.Plugins
{
    /// <summary>
    /// Time window with Start and End given as plain integers.
    /// </summary>
    public class AcWindow
    {
        public int Start { get; set; }

        public int End { get; set; }
    }
}
