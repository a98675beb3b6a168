namespace Brideno.Specific.OTMR4
{
    /// <summary>
    /// Shared number format of the signal-processing readouts (the main form's cursor readout:
    /// a sample of 1234 hundredths shows as 12.34).
    /// </summary>
    public static class SigProc2
    {
        public const string FloatFormat = "0.00";
    }
}
