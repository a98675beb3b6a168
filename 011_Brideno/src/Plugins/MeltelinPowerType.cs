/*
 * Simple holder of a power option's name, Rele value, description and ToolPowerMode; the
 * constructor fills all four, and each stays settable afterwards.
 */
using Brideno.Registration;
using Brideno.Plugins.Meltelin;

namespace Brideno.Plugins
{
    public class MeltelinPowerType
    {
        public MeltelinPowerType(string name, int rele, string desc, ToolPowerMode mode)
        {
            Name = name;
            Rele = rele;
            Desc = desc;
            Mode = mode;
        }

        public string Name { get; set; }
        public int Rele { get; set; }
        public string Desc { get; set; }
        public ToolPowerMode Mode { get; set; }
    }
}
