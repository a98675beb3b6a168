using System.ComponentModel;

namespace Brideno.Plugins
{
    /// <summary>
    /// The peak shape tables of each source type. No file holds their values: they come from the
    /// tool's configuration (GKS_NPF.xml, each finder its own), as the finder's other settings do.
    /// A matrix holds MatrixLength energy offsets (keV) around the peak, left edge first; the
    /// coefficients hold MatrixSideSize fractions of the peak height.
    /// </summary>
    public partial class GKS_NPF_MaxFinder
    {
        [DisplayName("Калибровочная матрица Al")]
        [PropertyOrder(81)]
        public double[] ClbMatrixAl { get; set; }

        [DisplayName("Калибровочная матрица Cs/J")]
        [PropertyOrder(82)]
        public double[] ClbMatrixCsJ { get; set; }

        [DisplayName("Калибровочные коэфициенты Al")]
        [PropertyOrder(83)]
        public float[] ClbKoefsAl { get; set; }

        [DisplayName("Калибровочные коэфициенты Cs/J")]
        [PropertyOrder(84)]
        public float[] ClbKoefsCsJ { get; set; }

        double[] GetClbMatrixFor_Al() => ClbMatrixAl;

        double[] GetClbMatrixFor_CsJ() => ClbMatrixCsJ;

        float[] GetClbKoefsFor_Al() => ClbKoefsAl;

        float[] GetClbKoefsFor_CsJ() => ClbKoefsCsJ;
    }
}
