/*
 * Constant strings that name CO73 methods, data groups and the fields inside them. Field names
 * begin with a dot and carry no group, while the group prefixes end without one. Fields and Groups
 * collect subsets of these constants into arrays that can be enumerated.
 */
namespace Spectr.CO73.Model
{
    public static class Co73Names
    {
        /// <summary>
        /// Near and Far name the two detector channels; the same split recurs in the
        /// NearTime/FarTime and NearEnergyN/FarEnergyN field names below.
        /// </summary>
        public const string MonteNear = "CO73.MonteGarrivio.Near";
        public const string MonteFar = "CO73.MonteGarrivio.Far";
        public const string LoadRegFileMethod = "CO73.LoadRegFile";
        public const string LoadBinFileMethod = "CO73.LoadBinFile";
        public const string SaveRegFileMethod = "CO73.SaveRegFile";
        public const string SaveLasMethod = "CO73.SaveLasFile";
        public const string NormalizeDepth = "CO73.NormalizeDepth";
        public const string SaveBinFileMethod = "CO73.SaveBinFile";
        public const string TransformRegDataMethod = "CO73.TransformRegData";
        public const string TransformBinDataMethod = "CO73.TransformBinData";
        public const string TransformToRegDataMethod = "CO73.TransformToRegData";
        public const string TransformToBinDataMethod = "CO73.TransformToBinData";
        public const string StatusRegDataMethod = "CO73.StatusRegData";
        /// <summary>
        /// Unlike the names above, these five method names carry no "CO73." prefix.
        /// </summary>
        public const string ModifyMethod = "Modify";
        public const string RescaleMethod = "Rescale";
        public const string Modify2Method = "Modify2";
        public const string DeleteRecMethod = "DelRec";
        public const string TauTestMethod = "TauTest";
        public const string RegistrationRawData = "CO73.Registration.Raw";
        public const string RegistrationSrcPrefix = "CO73.RegistrationSrc";
        public const string FilteredPrefix = "CO73.Filtered";
        public const string SubPrefix = "CO73.GirzSub";
        public const string DecomptonPrefix = "CO73.Decompton";
        /// <summary>
        /// Field-name suffixes. Each begins with a dot and names one data column.
        /// </summary>
        public const string Depth = ".Depth";
        public const string Counter = ".Counter";
        public const string Registers = ".Registers";
        public const string NearTime = ".Near.Time";
        public const string FarTime = ".Far.Time";
        public const string NearEnergy0 = ".Near.Energy0";
        public const string FarEnergy0 = ".Far.Energy0";
        public const string NearEnergy1 = ".Near.Energy1";
        public const string FarEnergy1 = ".Far.Energy1";
        public const string NearEnergy2 = ".Near.Energy2";
        public const string FarEnergy2 = ".Far.Energy2";
        public const string NearEnergy3 = ".Near.Energy3";
        public const string FarEnergy3 = ".Far.Energy3";
        public const string Gk = ".Gk";
        /// <summary>
        /// Holds all 14 field suffixes: Depth, Counter and Registers first, then the near time and
        /// four near energies, then the far time and four far energies, and Gk last.
        /// </summary>
        public static string[] Fields = new string[]
        {
            Depth,
            Counter,
            Registers,

            NearTime,
            NearEnergy0,
            NearEnergy1,
            NearEnergy2,
            NearEnergy3,

            FarTime,
            FarEnergy0,
            FarEnergy1,
            FarEnergy2,
            FarEnergy3,

            Gk,
        };

        /// <summary>
        /// Only three of the five group-level names are listed here; RegistrationRawData and
        /// DecomptonPrefix are left out.
        /// </summary>
        public static string[] Groups = new string[]
        {
            RegistrationSrcPrefix,
            FilteredPrefix,
            SubPrefix
        };


    }
}
