/*
 * Fits a truncated Fourier series to a run of ushort samples and rebuilds a smoothed copy from it.
 * The constructor computes cosine and sine coefficients up to the given rank by direct summation
 * over every sample. GetTransformedData then evaluates the series at each index and records the
 * min and max of the result. Min, Max, RealMin and RealMax read zero until that call has run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
	public class FFT
	{
		/// <summary>
		/// A and B hold cosine and sine coefficients sized halfLength + 1, so a rank above half the
		/// data length indexes past them.
		/// </summary>
		public double[] A;
		public double[] B;
		private ushort[] _data;
		private ushort[] _transformed;
		private int _halfLength;
		private int _length;
		private int _rank;
		public double[] RealResult;
		public double RealMin;
		public double RealMax;

		public ushort Avg
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Coefficients are scaled by 1/halfLength, so A[0] is twice the mean: eight
				// samples of 10 give A[0] = 80/4 = 20 and Avg = 10.
				return (ushort)(A[0] / 2.0);
			}
		}

		public ushort Max
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (ushort)RealMax;
			}
		}

		public ushort Min
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (ushort)RealMin;
			}
		}

		public double Deviation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Sums the magnitudes of the first-harmonic coefficients.
				return Math.Abs(A[1]) + Math.Abs(B[1]);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public FFT(ushort[] data, int rank)
		{
			_rank = rank;
			_data = data;
			ComputeCoefficients();
		}

		public double RealAvg
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return A[0] / 2.0;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateMinMax()
		{
			List<double> list = new List<double>();
			list.AddRange(RealResult);
			list.Sort();
			RealMin = list[0];
			RealMax = list[list.Count - 1];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ushort[] GetTransformedData()
		{
			_transformed = new ushort[_length];
			RealResult = new double[_length];
			for (int i = 0; i < _length; i++)
			{
				RealResult[i] = A[0] / 2.0 + SumSeries(i);
				// At the highest order cos(pi*i) alternates as (-1)^i, and removing half of that
				// term gives it the half weight the series expects.
				if (_rank == _halfLength)
				{
					RealResult[i] -= Math.Pow(-1.0, i) * A[_halfLength] / 2.0;
				}
				_transformed[i] = (ushort)RealResult[i];
			}
			// Relies on RealResult being non-empty, since the sorted copy is read at both ends.
			UpdateMinMax();
			return _transformed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private double SumSeries(int index)
		{
			double result = 0.0;
			// With position i/halfLength, harmonic k completes k cycles over 2*halfLength samples.
			double position = (double)index / (double)_halfLength;
			for (int k = 1; k <= _rank; k++)
			{
				result += A[k] * Math.Cos(Math.PI * k * position) + B[k] * Math.Sin(Math.PI * k * position);
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ComputeCoefficients()
		{
			_length = _data.Length;
			_halfLength = _data.Length / 2;
			A = new double[_halfLength + 1];
			B = new double[_halfLength + 1];
			for (int k = 0; k <= _rank; k++)
			{
				A[k] = CosineCoefficient(k);
				B[k] = SineCoefficient(k);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private double CosineCoefficient(int order)
		{
			double result = 0.0;
			double frequency = (double)order / (double)_halfLength;
			for (int i = 0; i < _length; i++)
			{
				result += _data[i] * Math.Cos(Math.PI * i * frequency);
			}
			return 1.0 / _halfLength * result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private double SineCoefficient(int order)
		{
			double result = 0.0;
			double frequency = (double)order / (double)_halfLength;
			for (int i = 0; i < _length; i++)
			{
				result += _data[i] * Math.Sin(Math.PI * i * frequency);
			}
			return 1.0 / _halfLength * result;
		}
	}
}
