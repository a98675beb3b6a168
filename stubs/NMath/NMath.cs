// Stand-in for the outside CenterSpace NMath library (CenterSpace.NMath.Core / .Analysis), which is
// not served. Only the members that BeldeDor calls: vectors, matrices, intervals, moving-window
// filters, a bounded nonlinear least-squares fitter, and the linear solve. The numerical work is
// handed on to MathNet.Numerics. It holds no licence logic of its own and makes no licence key.
using System;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.Optimization;

namespace CenterSpace.NMath.Core
{
    public class NMathConfiguration
    {
        public static string LicenseKey { get; set; }
    }

    public class InvalidArgumentException : Exception
    {
        public InvalidArgumentException(string message) : base(message) { }
    }

    public class DoubleVector
    {
        internal readonly double[] data;

        public DoubleVector(int length) { data = new double[length]; }
        public DoubleVector(double[] values) { data = (double[])values.Clone(); }
        public DoubleVector(DoubleVector v) : this(v.data) { }

        public int Length => data.Length;
        public double this[int i] { get => data[i]; set => data[i] = value; }
        public double[] ToArray() => (double[])data.Clone();
    }

    public class DoubleMatrix
    {
        internal readonly double[,] data;

        public DoubleMatrix(int rows, int cols) { data = new double[rows, cols]; }

        public int Rows => data.GetLength(0);
        public int Cols => data.GetLength(1);
        public double this[int row, int col] { get => data[row, col]; set => data[row, col] = value; }

        internal Matrix<double> ToMathNet() => Matrix<double>.Build.DenseOfArray(data);
    }

    public class Interval
    {
        public enum Type { Closed, Open, LeftOpen, RightOpen }

        public Interval(double min, double max, Type type)
        {
            if (min > max)
                throw new InvalidArgumentException("min > max");
            Min = min;
            Max = max;
            IntervalType = type;
        }

        public double Min { get; }
        public double Max { get; }
        public Type IntervalType { get; }

        public bool Contains(double x)
        {
            bool left = IntervalType == Type.Closed || IntervalType == Type.RightOpen ? x >= Min : x > Min;
            bool right = IntervalType == Type.Closed || IntervalType == Type.LeftOpen ? x <= Max : x < Max;
            return left && right;
        }
    }

    public class ClosedInterval : Interval
    {
        public ClosedInterval(double min, double max) : base(min, max, Type.Closed) { }
    }

    public static class NMathFunctions
    {
        public static double Determinant(DoubleMatrix a) => a.ToMathNet().Determinant();

        public static DoubleVector Solve(DoubleMatrix a, DoubleVector b)
        {
            return new DoubleVector(a.ToMathNet().Solve(Vector<double>.Build.DenseOfArray(b.data)).ToArray());
        }
    }

    /// <summary>
    /// A function y = f(p, x) of one variable with parameters p; the gradient by the parameters
    /// defaults to central differences.
    /// </summary>
    public abstract class DoubleParameterizedFunction
    {
        protected DoubleParameterizedFunction() { }
        protected DoubleParameterizedFunction(double gradientStep) { GradientStep = gradientStep; }

        public double GradientStep { get; } = 1e-6;

        public abstract double Evaluate(DoubleVector p, double x);

        public virtual void GradientWithRespectToParams(DoubleVector p, double x, ref DoubleVector grad)
        {
            for (int i = 0; i < p.Length; i++)
            {
                double h = 1e-6 * Math.Max(1.0, Math.Abs(p[i]));
                var plus = new DoubleVector(p);
                var minus = new DoubleVector(p);
                plus[i] += h;
                minus[i] -= h;
                grad[i] = (Evaluate(plus, x) - Evaluate(minus, x)) / (2 * h);
            }
        }
    }

    /// <summary>
    /// Filter with a window of nLeft points before and nRight after each point; points outside the
    /// data take the value of the nearest end point.
    /// </summary>
    public class MovingWindowFilter
    {
        private readonly int nLeft;
        private readonly int nRight;
        private readonly double[] coefficients;

        public MovingWindowFilter(int nLeft, int nRight, DoubleVector coefficients)
        {
            if (coefficients.Length != nLeft + nRight + 1)
                throw new InvalidArgumentException("coefficients");
            this.nLeft = nLeft;
            this.nRight = nRight;
            this.coefficients = coefficients.ToArray();
        }

        public DoubleVector Filter(DoubleVector data)
        {
            var result = new DoubleVector(data.Length);
            for (int i = 0; i < data.Length; i++)
            {
                double acc = 0;
                for (int j = -nLeft; j <= nRight; j++)
                {
                    int k = Math.Min(Math.Max(i + j, 0), data.Length - 1);
                    acc += coefficients[j + nLeft] * data[k];
                }
                result[i] = acc;
            }
            return result;
        }

        public static DoubleVector MovingAverageCoefficients(int nLeft, int nRight)
        {
            int n = nLeft + nRight + 1;
            return new DoubleVector(Enumerable.Repeat(1.0 / n, n).ToArray());
        }

        /// <summary>
        /// Least-squares polynomial smoothing: the value at the centre of a polynomial of the given
        /// degree fitted to the window, as weights of the window points.
        /// </summary>
        public static DoubleVector SavitzkyGolayCoefficients(int nLeft, int nRight, int degree)
        {
            int n = nLeft + nRight + 1;
            if (degree >= n)
                throw new InvalidArgumentException("degree");
            var a = Matrix<double>.Build.Dense(n, degree + 1, (i, j) => Math.Pow(i - nLeft, j));
            var weights = (a.TransposeThisAndMultiply(a)).Inverse().TransposeAndMultiply(a);
            return new DoubleVector(weights.Row(0).ToArray());
        }
    }
}

namespace CenterSpace.NMath.Analysis
{
    using CenterSpace.NMath.Core;

    /// <summary>
    /// Trust-region nonlinear least-squares minimizer (Levenberg-Marquardt of MathNet.Numerics).
    /// </summary>
    public class TrustRegionMinimizer
    {
        public double Tolerance { get; private set; } = 1e-10;
        public int MaxIterations { get; set; } = 1000;

        public void SetAllTolerances(double tolerance) { Tolerance = tolerance; }

        internal Vector<double> Minimize(IObjectiveModel model, Vector<double> start, Vector<double> lower, Vector<double> upper)
        {
            var minimizer = new LevenbergMarquardtMinimizer(1e-3, Tolerance, Tolerance, Tolerance, MaxIterations);
            return minimizer.FindMinimum(model, start, lower, upper).MinimizingPoint;
        }
    }

    /// <summary>
    /// Fits the parameters of a one-variable function to points (x, y), optionally within bounds.
    /// </summary>
    public class BoundedOneVariableFunctionFitter<M> where M : TrustRegionMinimizer, new()
    {
        private readonly DoubleParameterizedFunction function;

        public BoundedOneVariableFunctionFitter(DoubleParameterizedFunction function)
        {
            this.function = function ?? throw new ArgumentNullException(nameof(function));
        }

        public M Minimizer { get; } = new M();

        public DoubleVector Fit(DoubleVector x, DoubleVector y, DoubleVector start) => Fit(x, y, start, null, null);

        public DoubleVector Fit(DoubleVector x, DoubleVector y, DoubleVector start, DoubleVector lowerBounds, DoubleVector upperBounds)
        {
            if (x.Length != y.Length || x.Length == 0)
                throw new InvalidArgumentException("x and y lengths");
            var vx = Vector<double>.Build.DenseOfArray(x.data);
            var vy = Vector<double>.Build.DenseOfArray(y.data);
            Func<Vector<double>, Vector<double>, Vector<double>> model = (p, xs) =>
            {
                var pv = new DoubleVector(p.ToArray());
                return Vector<double>.Build.Dense(xs.Count, i => function.Evaluate(pv, xs[i]));
            };
            Func<Vector<double>, Vector<double>, Matrix<double>> jacobian = (p, xs) =>
            {
                var pv = new DoubleVector(p.ToArray());
                var m = Matrix<double>.Build.Dense(xs.Count, p.Count);
                var grad = new DoubleVector(p.Count);
                for (int i = 0; i < xs.Count; i++)
                {
                    function.GradientWithRespectToParams(pv, xs[i], ref grad);
                    for (int j = 0; j < p.Count; j++)
                        m[i, j] = grad[j];
                }
                return m;
            };
            var objective = ObjectiveFunction.NonlinearModel(model, jacobian, vx, vy);
            // A start outside the bounds is moved onto the nearest bound.
            var p0 = start.ToArray();
            for (int i = 0; i < p0.Length; i++)
            {
                if (lowerBounds != null && p0[i] < lowerBounds[i]) p0[i] = lowerBounds[i];
                if (upperBounds != null && p0[i] > upperBounds[i]) p0[i] = upperBounds[i];
            }
            var result = Minimizer.Minimize(objective, Vector<double>.Build.DenseOfArray(p0),
                lowerBounds == null ? null : Vector<double>.Build.DenseOfArray(lowerBounds.data),
                upperBounds == null ? null : Vector<double>.Build.DenseOfArray(upperBounds.data));
            return new DoubleVector(result.ToArray());
        }
    }
}
