namespace BeldeDor.MathLib.Sgr
{
    /// <summary>
    /// The normalization method.
    /// </summary>
    public enum NormalizationMethod
    {
        /// <summary>
        /// The none.
        /// </summary>
        None, 

        /// <summary>
        /// The max norm.
        /// </summary>
        MaxNorm, 

        /// <summary>
        /// The integral norm.
        /// </summary>
        IntegralNorm, 

        /// <summary>
        /// The logarithm.
        /// </summary>
        Logarithm
    }
}
