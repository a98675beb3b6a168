/*
 * Keeps the plugin's settings that are saved to XML: the finder list, the per-source finders, the
 * default dE, the averaging window, the gain and a compare coefficient.
 */
namespace Brideno
{
    public class GKS_NPF_Config : XmlSerrializedObject
    {
        public enum GksSourсeType
        {
            KA,
            URK
        }

        public double DefaultDE { get; set; } = 64;
        public GKS_NPF_MaxFinder[] Finders { get; set; } = new GKS_NPF_MaxFinder[]
        {
            new GKS_NPF_MaxFinder()
            {

            }
        };

        public GKS_NPF_MaxFinder KaMax { get; set; } = new GKS_NPF_MaxFinder();
        public GKS_NPF_MaxFinder UrMax { get; set; } = new GKS_NPF_MaxFinder();

        public GksSourсeType SourсeType { get; set; }

        public int IntSumCalcAvgCount { get; set; } = 500;

        public decimal CurrentGain { get; set; } = 18;
        /// <summary>
        /// Copied into KaMax.MaxCompareKoef before each search, with UrMax set as its
        /// CompareFinder.
        /// </summary>
        public double KaToUrCompareKoef { get; set; } = 0.9;
        
    }
}
