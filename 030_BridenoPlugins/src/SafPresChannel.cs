/*
 * Holds one channel reading as text and exposes it as a nullable number for display.
 */
namespace Brideno.Plugins;
public class SafPresChannel
{
    public string Mnem { get; set; }

    public string Name { get; set; }

    public string Units { get; set; }

    public string Value { get; set; }
    public override string ToString()
    {
        return $"Mnem: {Mnem}, Value: {ValueDec}, Units: {Units}";
    }
    /// <summary>
    /// The text goes through NormDecimal before double.TryParse, and the parse reruns on every
    /// read; text that does not parse gives null, which ToString prints as empty.
    /// </summary>
    public double? ValueDec => double.TryParse(Value.NormDecimal(), out var result) ? result : null;
}
