using Brideno.Registration;
using BeldeDor;

namespace Brideno.Plugins
{    
    public class Lornelio_6IK1 : Lornelio_5IK2
    {
        /// <summary>
        /// Differs from Lornelio_5IK2 only in having six probes.
        /// </summary>
        protected override int ZondCount => 6;
    }
}
