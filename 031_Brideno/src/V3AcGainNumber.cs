namespace Brideno
{
    /// <summary>
    /// Номер усиления акустики Вулкана-3 (PriborConfig.V3AcGainNumber, 1..3); NoKU - акустика без
    /// регулируемого усиления, регулятор усиления не показывается.
    /// </summary>
    public enum V3AcGainNumber
    {
        NoKU = 0,
    }
}
