namespace Brideno.Dialogs.Registrators
{
    /// <summary>
    /// Write codes of the Yason depth generator (TalrezoDepthImit). No file holds their values:
    /// they are numbered in the order the form lists its settings and must be checked against the
    /// generator. Only WritVal_SetOne goes on the line (SetParams sends the one-packet command).
    /// </summary>
    public enum PacketCodesEgis : byte
    {
        WritVal_Speed = 1,
        WritVal_Dir,
        WritVal_MM,
        WritVal_Nabeg,
        WritVal_SensorType,
        WritVal_ImmImpCount,
        WritVal_ImpPerMCount,
        WritVal_SetOne,
    }
}
