/*
 * Pairs two decimal bounds, Up and Down; TechCardTemplate keeps an array of them as its interval
 * table.
 */
namespace Brideno
{
public class PerfInterval
{
    private decimal up;
    private decimal down;

    public decimal Up { get { return new decimal(); } set { } }
    public decimal Down { get { return new decimal(); } set { } }
}
}
