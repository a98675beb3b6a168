/*
 * Computes one density per big-probe reading and a single thickness from probe readings, using
 * calibration data loaded from an XML file. Dlt validates the input, picks one of three methods
 * from DltParameters and hands the work to DensityLogToolCalculator, while DltCalibration fills
 * its coefficient sets through DensityLogToolSerializer in its constructor. Every probe reading is
 * first multiplied by a normalisation factor built from the calibration power, the current power
 * and the water measure's sensor readings. Those factors are recomputed whenever the calculator's
 * Power changes. The interpolated-reference method runs the interpolation, averages its densities,
 * and passes that average to the reference-curve method.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace LorneLioDlt
{
    /// <summary>
    /// DltParameters.CalcMethod selects the value, and Dlt.Calculate throws for any value outside
    /// these three.
    /// </summary>
    public enum DensityLogToolCalcMethod
    {

        [Description("Метод с опорной кривой")]
        Lobankov, 
        
        [Description("Метод с интерполированной опорной кривой")]
        LobankovInterpolated,
        
        [Description("Метод интерполяции")]
        Interpolation
    }

    /// <summary>
    /// Pairs one loaded calibration with fixed run parameters. The calculator it owns keeps
    /// normalisation state for a single power setting.
    /// </summary>
    public class Dlt
    {
        private readonly DensityLogToolCalculator calculator;
        private readonly DltParameters dltParameters;

        public Dlt (DltCalibration calibration, DltParameters dltParameters)
        {
            if (calibration == null) throw new ArgumentNullException("calibration");
            this.dltParameters = dltParameters ?? throw new ArgumentNullException("dltParameters");

            // The calculator's constructor computes the factors while its power is still 0, so
            // they are only usable after Power is assigned on the next line.
            calculator = new DensityLogToolCalculator (calibration);
            // Setting Power reruns CalcNormCoefficients, because IsReady is true for any
            // calibration that finished loading.
            calculator.Power = dltParameters.Power;
        }

        /// <summary>
        /// Производит расчет плотности и толщины
        /// </summary>
        /// <returns>Результаты расчетов</returns>
        public DltResult Calculate (DltData inputParameters)
        {
            // DensityValue is validated even for methods that never read it.
            inputParameters.ValidateWithExceptions();

            int bpValuesCount = inputParameters.BigProbeValues.Length;
            double halfVal = inputParameters.SmallProbeValue;
            double[] dByP = inputParameters.BigProbeValues;

            // Every branch that returns replaces these initial values through its out arguments.
            double[] resultDensity = new double [bpValuesCount];
            double resultThickness = 0;

            double refDensity;
            switch (dltParameters.CalcMethod)
            {
                case DensityLogToolCalcMethod.Lobankov:
                    // The caller's density is used only to choose the coefficient band inside
                    // CalcLobankov.
                    refDensity = inputParameters.DensityValue;
                    calculator.CalcLobankov (halfVal, dByP, refDensity, out resultThickness, out resultDensity);
                    break;
                case DensityLogToolCalcMethod.LobankovInterpolated:
                    // This first pass is used only to obtain a reference density, and its
                    // thickness and densities are overwritten below. For example, interpolated
                    // densities of 1.2 and 1.6 average to 1.4, which selects the middle band.
                    calculator.CalcInterpolated (halfVal, dByP, out resultThickness, out resultDensity);
                    refDensity = resultDensity.Average();
                    calculator.CalcLobankov (halfVal, dByP, refDensity, out resultThickness, out resultDensity);
                    break;
                case DensityLogToolCalcMethod.Interpolation:
                    calculator.CalcInterpolated (halfVal, dByP, out resultThickness, out resultDensity);
                    break;
                default:
                    throw new NotImplementedException ("DensityLogToolCalcMethod");
            }

            return new DltResult { Density = resultDensity, Thickness = resultThickness };
        }
    }

    public class DltCalibration
    {
        /// <summary>
        /// All three fields are non-null once the constructor returns, because a false result from
        /// Load becomes an exception.
        /// </summary>
        internal CalibrationCoefficientsInterpolation CalibrationInterpolation;
        internal CalibrationCoefficientsLobankov CalibrationLobankov;
        internal InputParameters InputParameters;

        public DltCalibration (string fileName)
        {
            try
            {
                using (var fileStream = new FileStream (fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // A false result from Load, for a wrong root, wrong version or missing value,
                    // is reported just like a missing file.
                    if (!DensityLogToolSerializer.Load (fileStream, out InputParameters, out CalibrationLobankov, out CalibrationInterpolation))
                        throw new FileNotFoundException();
                }
            }
            catch (Exception exc)
            {
                // FileNotFoundException derives from IOException, so the exception thrown inside
                // the try is also replaced by this message, as is the ArgumentNullException for a
                // null fileName. Other exception types propagate unchanged.
                if (   exc is ArgumentException
                    || exc is IOException
                    || exc is NotSupportedException
                    || exc is System.Security.SecurityException
                    || exc is UnauthorizedAccessException)
                    throw new FileNotFoundException ("Не найден калибровочный файл или файл имеет неверный формат!");
                else throw;
            }
        }
    }

    /// <summary>
    /// Power and CalcMethod can only be set by the constructor.
    /// </summary>
    public class DltParameters
    {
        private double power = 1;

        /// <summary>
        /// Напряжение подаваемое на источник. [kV] 
        /// </summary>
        public double Power
        {
            get { return power; }
            private set
            {
                // NaN fails the <= test, so it reaches the next check and raises
                // NotFiniteNumberException. Negative infinity is rejected here as out of range,
                // and positive infinity is rejected by the next line.
                if (value <= 0) throw new ArgumentOutOfRangeException ("Power should be > 0");
                if (double.IsNaN (value) || double.IsInfinity (value)) throw new NotFiniteNumberException ("Power");
                power = value;
            }
        }

        /// <summary>
        /// The constructor always overwrites this initializer.
        /// </summary>
        public DensityLogToolCalcMethod CalcMethod { get; } = DensityLogToolCalcMethod.Interpolation;

        public DltParameters (double power, DensityLogToolCalcMethod calcMethod)
        {
            Power = power;
            CalcMethod = calcMethod;
        }
    }

    /// <summary>
    /// Density holds one entry per big-probe value in input order, and Thickness is one value for
    /// the whole reading.
    /// </summary>
    public class DltResult
    {
        /// <summary>
        /// Toлщина, mm
        /// </summary>
        public double Thickness { get; internal set; }

        /// <summary>
        /// Плотность, g/cc
        /// </summary>
        public double[] Density { get; internal set; }
    }

    public class DltData
    {
        /// <summary>
        /// Плотность [g/cc]
        /// </summary>
        public double DensityValue { get; set; }

        /// <summary>
        /// Показания малого зонда [rps]
        /// </summary>
        public double SmallProbeValue { get; set; }

        /// <summary>
        /// Показания больших зондов [rps]
        /// </summary>
        public double[] BigProbeValues { get; set; }

        /// <summary>
        /// Проверяет данные на ошибки. Кидает исключения ArgumentException, ArgumentOutOfRangeException, NotFiniteNumberException
        /// </summary>
        internal void ValidateWithExceptions()
        {
            // Zero is accepted. NaN passes this comparison and is rejected by the next line.
            if (DensityValue < 0) throw new ArgumentOutOfRangeException("DensityValue");
            if (double.IsNaN (DensityValue) || double.IsInfinity (DensityValue)) throw new NotFiniteNumberException("DensityValue");
            if (double.IsNaN (SmallProbeValue) || double.IsInfinity(SmallProbeValue)) throw new NotFiniteNumberException("SmallProbeValue");
            // At least one value is required, because the interpolation path averages the array
            // and Average throws on an empty sequence.
            if (BigProbeValues.Length == 0) throw new ArgumentException ("BigProbeValues has 0 length!");
            if (BigProbeValues.Any (v => double.IsNaN (v) || double.IsInfinity(v))) throw new NotFiniteNumberException("BigProbeValues");
        }
    }

    /// <summary>
    /// Keeps normalisation factors that depend on both the calibration and Power. Both calculation
    /// methods read these factors, so Power must hold the measurement voltage before either is
    /// called.
    /// </summary>
    internal class DensityLogToolCalculator
    {
        // Опорные плотности для расчета по методу Лобанкова
        private const double density1 = 1.3;
        /// <summary>
        /// These are band limits for the coefficient index: below 1.3 gives 0, above 1.7 gives 2,
        /// and 1.3 to 1.7 inclusive gives 1.
        /// </summary>
        private const double density2 = 1.7;

        private readonly DltCalibration calibration;
        private double powerNorm;
        private double thicknessNorm;
        private double densityNorm;
        private double power; // фактическое напряжение с которым производились измерения

        public DensityLogToolCalculator (DltCalibration calibration)
        {
            this.calibration = calibration ?? throw new ArgumentNullException ("calibration");
            CalcNormCoefficients();
        }

        /// <summary>
        /// Показывает готовность калибровочных данных
        /// </summary>
        public bool IsReady()
        {
            // Needed because the Power setter must not recompute factors from missing calibration
            // sections.
            return calibration.InputParameters != null && calibration.CalibrationInterpolation != null && calibration.CalibrationLobankov != null;
        }

        private void CalcNormCoefficients()
        {
            // Example: with a calibration power of 2 and a current Power of 1, powerNorm is 2. A
            // water ThicknessSensor of 400 then gives a thicknessNorm of 0.005, so a small-probe
            // reading of 200 normalises to 1.0.
            powerNorm = calibration.InputParameters.Power / Power;
            thicknessNorm = powerNorm / calibration.InputParameters.WaterMeasure.ThicknessSensor;
            densityNorm = powerNorm / calibration.InputParameters.WaterMeasure.DensitySensor;
        }

        /// <summary>
        /// [kV] напряжение подаваемое на источник
        /// </summary>
        public double Power
        {
            get { return power; }
            set
            {
                // Only zero is rejected here. Values coming from DltParameters have already been
                // checked to be positive and finite.
                if (value == 0) throw new ArgumentOutOfRangeException ("Power == 0");
                power = value;
                if (IsReady())
                    CalcNormCoefficients();
            }
        }

        /// <summary>
        /// Ввод опорной плотности.
        /// Производит вычисление толщины и плотности по методу Лобанкова.
        /// </summary>
        /// <param name="mProbe">Значение от малого зонда [rps]</param>
        /// <param name="bProbes">Значения от больших зондов [rps]</param>
        /// <param name="referenceDensity">Ссылочной плотности [g/cc]</param>
        /// <param name="thickness">Вычисленная толщина [mm]</param>
        /// <param name="density">Массив вычисленных плотностей по [g/cc]</param>
        public void CalcLobankov (double mProbe, double[] bProbes, double referenceDensity, out double thickness, out double[] density)
        {
            if (calibration.CalibrationLobankov == null) throw new ArgumentNullException ("CalibrationLobankov");
            
            density = new double[bProbes.Length];

            int dI;

            // Example: a reference density of exactly 1.3 is neither below 1.3 nor above 1.7, so
            // it uses index 1.
            if (referenceDensity < density1) dI = 0;
            else if (referenceDensity > density2) dI = 2;
            else dI = 1;

            // Despite its name, this value is the small-probe reading scaled by thicknessNorm.
            // Thickness is a quadratic in it, using the band's A, B and C.
            double normalizedDensity = mProbe * thicknessNorm;

            thickness =  calibration.CalibrationLobankov.A[dI]
                       + calibration.CalibrationLobankov.B[dI] * normalizedDensity
                       + calibration.CalibrationLobankov.C[dI] * normalizedDensity * normalizedDensity;

            // The band selects measure 1, 4 or 7 out of nine. k1 is that measure's density-sensor
            // ratio to water, minus a quadratic in the computed thickness with G, M and N, so it
            // is the same for every big probe.
            double k1 = calibration.InputParameters.Measaures[dI * 3 + 1].DensitySensor
                / calibration.InputParameters.WaterMeasure.DensitySensor
                - (   calibration.CalibrationLobankov.G[dI]
                    + calibration.CalibrationLobankov.M[dI] * thickness
                    + calibration.CalibrationLobankov.N[dI] * thickness * thickness);

            for (int i = 0; i < density.Length; i++)
            {
                // Each big probe adds its own normalised reading to k1, and density is a quadratic
                // in that sum using the band-independent D, E and F.
                double k2 = bProbes[i] * densityNorm;
                density [i] =  calibration.CalibrationLobankov.D
                             + calibration.CalibrationLobankov.E * (k2 + k1)
                             + calibration.CalibrationLobankov.F * (k2 + k1) * (k2 + k1);
            }
        }

        /// <summary>
        /// Evaluates a full second-order polynomial in two variables, with terms ordered as 1, x0,
        /// x1, x0², x0·x1, x1², so coeff needs at least six entries. Example: coeff {1,2,3,0,0,0}
        /// with x0=1 and x1=2 gives 1+2+6=9.
        /// </summary>
        private static double GetInterpolatedVal(double[] coeff, double x0, double x1)
        {
            return     coeff[0] * 1
                     + coeff[1] * x0
                     + coeff[2] * x1
                     + coeff[3] * x0 * x0
                     + coeff[4] * x0 * x1
                     + coeff[5] * x1 * x1;
        }

        /// <summary>
        /// Производит вычисление плотности с использованием метода интерполяции
        /// </summary>
        /// <param name="mProbe">Значение от малого зонда [rps]</param>
        /// <param name="bProbes">Значения от больших зондов [rps]</param>
        /// <param name="thickness">Вычисленная толщина [mm]</param>
        /// <param name="density">Массив вычисленных плотностей [g/cc]</param>
        public void CalcInterpolated (double mProbe, double[] bProbes, out double thickness, out double[] density)
        {
            if (calibration.CalibrationInterpolation == null) throw new ArgumentNullException ("CalibrationInterpolation");
            
            thickness = 0;
            int bProbesCount = bProbes.Length;
            density = new double [bProbesCount];
      
            for (int i = 0; i < bProbesCount; i++)
            {
                // Each density uses the normalised small-probe reading and the normalised reading
                // of one big probe.
                density [i] = GetInterpolatedVal(calibration.CalibrationInterpolation.DInterpolation, mProbe * thicknessNorm, bProbes [i] * densityNorm);
            }
            // One thickness comes from the mean of all big-probe readings. Average throws on an
            // empty array, which DltData validation rules out.
            var pSum = bProbes.Average();
            thickness = GetInterpolatedVal(calibration.CalibrationInterpolation.HInterpolation, mProbe * thicknessNorm, pSum * densityNorm);
        }
    }
}
