using Brideno.Registration;

namespace Brideno
{
    /// <summary>
    /// The UI services the running host hands in (GlobalUIWinForms or GlobalUIWPF), the host's main
    /// window and the acoustic window last activated.
    /// </summary>
    public static class GlobalUI
    {
        public static IGlobalUI UI { get; set; }
        public static object MainWindow { get; set; }
        public static IAcousticViewWindow ActiveAcousticWindow { get; set; }
    }
}
