using PrivaVio;

namespace Brideno.Plugins
{
    /// <summary>
    /// The side panel of the EnergyAutonom GGK-LP plug-in as the plug-in and its form use it: the
    /// registration events, the frames last read from the tool and the memory read.
    /// </summary>
    public interface IEnergyAutonom_GGKLP_PluginControl
    {
        RegData CurrentRegData { get; set; }

        TechDataFrame CurrentTechDataFrame { get; set; }

        AccelData CurrentAccelData { get; set; }

        void OnStartRegistring();

        void OnStopRegistring();

        void OnDisconnected();

        void ReadMemoryParameters(Output _output, bool _useFasterAlgorithm);
    }
}
