// Stand-in for the resource tables `Res` and `Resources` of the PrivaVio (EnergyAutonom) code, which it reads by
// name and no file declares. It decodes nothing: each text is a placeholder made of its name.
namespace PrivaVio
{
    internal static class Res
    {
        internal static string BsiError => "#BsiError";
    }

    internal static class Resources
    {
        internal static string EnergyAutonom_CommandGetCurentToolData => "#EnergyAutonom_CommandGetCurentToolData";
    }
}
