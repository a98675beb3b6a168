using Brideno.Registration;
using System.IO;

namespace Brideno
{
    /// <summary>
    /// Bundles a layout with the device configuration it was made for, so both travel in one
    /// stream.
    /// </summary>
    public class PlanshCfgComplect
    {
        private Planshet _planshet;
        private PriborConfig _priborCfg;
        public Planshet Planshet { get => _planshet; set => _planshet = value; }
        public PriborConfig PriborCfg { get => _priborCfg; set => _priborCfg = value; }

#if ORIGINAL_PROTOCOL
        public static PlanshCfgComplect Deserialize(Stream s)
        {
            PlanshCfgComplect res = new PlanshCfgComplect();

            Planshet p = new Planshet();
            // The layout comes first, then the configuration; Serrialize must write in this same
            // order.
            p.ReadToStream(s);
            res._planshet = p;

            PriborConfig c = PriborConfig.Deserialize(s);
            res._priborCfg = c;

            // The freshly loaded configuration is handed to the registration data set before the
            // bundle is returned.
            Registration.Registration.Default.InitDataSet(c);
            return res;
        }
        public void Serrialize(Stream s)
        {
            // Both fields must be set beforehand; a null field makes this throw.
            _planshet.WriteToStream(s);
            _priborCfg.Serrialize(s);
        }

#endif
        public PlanshCfgComplect() { }
        public PlanshCfgComplect(Planshet plt, PriborConfig cfg)
        {
            _planshet = plt;
            _priborCfg = cfg;
        }
    }
}
