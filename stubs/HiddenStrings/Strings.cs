// Stand-in for the hidden-string class `Strings` that the core (WellInfo, PriborNumber,
// ReferSourceAttribute) reads and no file declares. It decodes nothing: each member gives back a
// placeholder made of its own name.
namespace Brideno
{
    internal static class Strings
    {
        internal static string AC2l5R3xks => "#AC2l5R3xks";
        internal static string CRV572Ui0 => "#CRV572Ui0";
        internal static string D9Med7uQvj => "#D9Med7uQvj";
        internal static string H7DTKPISTz => "#H7DTKPISTz";
        internal static string Ngvwodau6w => "#Ngvwodau6w";
        internal static string Null => "#Null";
        internal static string QlGaeT6Gg5 => "#QlGaeT6Gg5";
        internal static string SetDevider => "#SetDevider";
        internal static string cnFfMDZJR0 => "#cnFfMDZJR0";
        internal static string dtrPN13C3 => "#dtrPN13C3";
        internal static string xw1u5fVVrN => "#xw1u5fVVrN";
    }
}
