namespace DramenoM
{
    /// <summary>
    /// Tool types of a Drameno-M string, in the order of their data blocks (Plt at 20000, InsAk at
    /// 20100, ... Reserved at 20600); HardFlash.DeviceType holds one of them.
    /// </summary>
    public enum ToolType
    {
        Plt,
        InsAk,
        InsNejtron,
        InsNoise,
        Dozima,
        Ign43,
        Reserved,
        Ign44,
        Acoustics,
        RpkNL
    }
}
