using PrivaVio;

namespace Brideno.Plugins.SelsaFen
{
    /// <summary>
    /// The SelsaFen GGK-LP panel as SelsaFenControlWpf gives it: the registration events and the
    /// frames last read from the tool.
    /// </summary>
    public interface ISelsaFen_GGKLP_PluginControl
    {
        RegData CurrentRegData { get; set; }

        AccelData CurrentAccelData { get; set; }

        TechDataFrame CurrentTechDataFrame { get; set; }

        void OnDisconnected();

        void OnStartRegistring();

        void OnStopRegistring();
    }
}
