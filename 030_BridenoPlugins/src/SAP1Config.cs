/*
 * Four integer settings that SAP1 loads through PluginConfig from its XML file.
 */
namespace Brideno.Plugins
{
    public class SAP1Config : PluginConfig
    {
        public int Klap { get; set; }
        public int Vozb { get; set; }
        public int Porog { get; set; }
        public int DatNum { get; set; }
    }
}
