/*
 * Carries one result as plain public fields: an Angles value, accelerometer and magnetometer
 * Sensors, and a double named FOrientation.
 */
namespace ValsaRel
{
    /// <summary>
    /// With no constructor and no assignments in the struct itself, a fresh or default instance
    /// holds each field's default value, so FOrientation starts at 0 and the angles at 0f.
    /// </summary>
    public struct InsResult
    {
#pragma warning disable CS0649 // Полю "InsResult.Angles" нигде в коде не присваивается значение, поэтому он всегда будет содержать значение по умолчанию, допустимое для данного типа.
        /// <summary>
        /// Angles is a struct, so its three floats live inline here and are duplicated whenever an
        /// InsResult is copied.
        /// </summary>
        public Angles Angles;
#pragma warning restore CS0649 // Полю "InsResult.Angles" нигде в коде не присваивается значение, поэтому он всегда будет содержать значение по умолчанию, допустимое для данного типа.
#pragma warning disable CS0649 // Полю "InsResult.Accelerometers" нигде в коде не присваивается значение, поэтому он всегда будет содержать значение по умолчанию, допустимое для данного типа.
        public Sensors Accelerometers;
#pragma warning restore CS0649 // Полю "InsResult.Accelerometers" нигде в коде не присваивается значение, поэтому он всегда будет содержать значение по умолчанию, допустимое для данного типа.
#pragma warning disable CS0649 // Полю "InsResult.Magnetometers" нигде в коде не присваивается значение, поэтому он всегда будет содержать значение по умолчанию, допустимое для данного типа.
        public Sensors Magnetometers;
#pragma warning restore CS0649 // Полю "InsResult.Magnetometers" нигде в коде не присваивается значение, поэтому он всегда будет содержать значение по умолчанию, допустимое для данного типа.
#pragma warning disable CS0649 // Полю "InsResult.FOrientation" нигде в коде не присваивается значение, поэтому он всегда будет содержать значение по умолчанию, допустимое для данного типа.
        public double FOrientation;
#pragma warning restore CS0649 // Полю "InsResult.FOrientation" нигде в коде не присваивается значение, поэтому он всегда будет содержать значение по умолчанию, допустимое для данного типа.
    }
}
