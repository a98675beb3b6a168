/*
 * Guard helpers. They throw ArgumentException, or ArgumentNullException for null, with a message
 * built from the given names. ThrowError throws MathLibException carrying a native status code.
 */
using System;

using ipp;

using BeldeDor.MathLib;

namespace BeldeDor {
	internal class ThrowHelper {
		public static void ThrowIfNull<T>(T param, string paramName) where T : class
		{
			if (param == null)
			{
				throw new ArgumentNullException(paramName);
			}
		}

		public static void ThrowError(IppStatus status)
		{
			throw new MathLibException("Ошибка: " + status);
		}

		/// <summary>
		/// NaN compares false with 0, so NaN passes both this check and ThrowIfNonPositive;
		/// ThrowIfNaN is needed for that case.
		/// </summary>
		public static void ThrowIfNegative(double value, string valueName)
		{
			if (value < 0)
			{
				throw new ArgumentException(string.Format("{0} < 0", valueName));
			}
		}

		public static void ThrowIfNonPositive(double value, string valueName)
		{
			if (value <= 0)
			{
				throw new ArgumentException(string.Format("{0} <= 0", valueName));
			}
		}

		public static void ThrowIfNaN(double value, string valueName)
		{
			if (double.IsNaN(value))
			{
				throw new ArgumentException(string.Format("{0} is not a number", valueName));
			}
		}

		public static void ThrowIfInfinity(double value, string valueName)
		{
			if (double.IsInfinity(value))
			{
				throw new ArgumentException(string.Format("{0} is infinity", valueName));
			}
		}

		/// <summary>
		/// Throws only when value1 is strictly less than value2, so equal values such as 3 and 3
		/// pass.
		/// </summary>
		public static void ThrowIfLess(double value1, double value2, string value1Name, string value2Name)
		{
			if (value1 < value2)
			{
				throw new ArgumentException(string.Format("{0} < {1}", value1Name, value2Name));
			}
		}
	}
}
