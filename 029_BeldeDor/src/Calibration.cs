/*
 * Parses a calibration XML document into a 3×3 matrix and three closed channel windows named
 * Potassium, Uranium and Thorium. The file and stream overloads of Load only read the XML, then
 * hand the document to Load(XmlDocument). That overload checks the root element and the version,
 * reads each window through StringToIntervalParameter and reads the matrix text through
 * DoubleMatrixFromString. Format problems are reported by returning false rather than by throwing.
 * The static constructor sets the NMath license before any matrix is built.
 */
using System;
using System.Globalization;
using System.Xml;
using System.IO;

using CenterSpace.NMath.Core;

namespace BeldeDor {
	public class Calibration {
		private const string potassium = "Potassium";
		private const string uranium = "Uranium";
		private const string thorium = "Thorium";

		private const string lowerBound = "LowerBound";
		private const string upperBound = "UpperBound";

		private const string potassiumWindow = "PotassiumWindow";
		private const string uraniumWindow = "UraniumWindow";
		private const string thoriumWindow = "ThoriumWindow";

		/// <summary>
		/// Runs once before the type is first used, so the NMath license key is in place before
		/// DoubleMatrixFromString creates a DoubleMatrix.
		/// </summary>
		static Calibration()
		{
			NMath.Initialize();
		}

		public DoubleMatrix CalibrationMatrix { get; }
		public Interval PotassiumWindow { get; }
		public Interval UraniumWindow { get; }
		public Interval ThoriumWindow { get; }

		/// <summary>
		/// Every argument is required, so a constructed Calibration never holds a null member; the
		/// matrix size is not checked here.
		/// </summary>
		public Calibration(DoubleMatrix matrix, Interval potassium, Interval uranium, Interval thorium)
		{
			CalibrationMatrix = matrix ?? throw new ArgumentNullException(nameof(matrix));
			PotassiumWindow = potassium ?? throw new ArgumentNullException(nameof(potassium));
			UraniumWindow = uranium ?? throw new ArgumentNullException(nameof(uranium));
			ThoriumWindow = thorium ?? throw new ArgumentNullException(nameof(thorium));
		}

		/// <summary>
		/// Bad paths, missing files, denied access, unsupported path formats and malformed XML give
		/// false. The same filter also catches exceptions thrown inside Load(XmlDocument). Any
		/// other exception is rethrown.
		/// </summary>
		public static bool Load(string filename, out Calibration data)
		{
			// With XmlResolver set to null, the parser does not fetch external DTDs or entities
			// that the file refers to.
			var doc = new XmlDocument { XmlResolver = null };
			data = null;

			try
			{
				doc.Load(filename);
				return Load(doc, out data);
			}
			catch (Exception ex)
			{
				if (ex is ArgumentException
					|| ex is XmlException
					|| ex is UnauthorizedAccessException
					|| ex is IOException
					|| ex is NotSupportedException)
				{
					return false;
				}

				throw;
			}
		}

		/// <summary>
		/// A null stream gives false instead of an exception. Only XmlException becomes false here,
		/// so I/O errors from the stream reach the caller.
		/// </summary>
		public static bool Load(Stream streamData, out Calibration data)
		{
			data = null;

			if (streamData == null)
			{
				return false;
			}

			var doc = new XmlDocument { XmlResolver = null };

			try
			{
				doc.Load(streamData);
				return Load(doc, out data);
			}
			catch (Exception ex)
			{
				if (ex is XmlException)
				{
					return false;
				}

				throw;
			}
		}

		/// <summary>
		/// A null document throws; every other problem returns false. The expected layout is a root
		/// SgrCalibration with Version exactly "1.0", a child Matrix whose Value is text such as
		/// "3x3 [...]", and the paths Potassium/PotassiumWindow, Uranium/UraniumWindow and
		/// Thorium/ThoriumWindow, each window carrying LowerBound and UpperBound attributes.
		/// </summary>
		public static bool Load(XmlDocument doc, out Calibration data)
		{
			data = null;

			if (doc == null)
			{
				throw new ArgumentNullException(nameof(doc));
			}

			if (doc.DocumentElement?.LocalName != "SgrCalibration")
			{
				return false;
			}

			string version = doc.DocumentElement.GetAttribute("Version");

			if (string.IsNullOrEmpty(version) || version != "1.0")
			{
				return false;
			}

			string matrix = doc.DocumentElement["Matrix"]?.GetAttribute("Value");

			if (string.IsNullOrEmpty(matrix))
			{
				return false;
			}

			if (!StringToIntervalParameter(doc.InnerXml, out var potassium, Calibration.potassium, potassiumWindow))
			{
				return false;
			}

			if (!StringToIntervalParameter(doc.InnerXml, out var uranium, Calibration.uranium, uraniumWindow))
			{
				return false;
			}

			if (!StringToIntervalParameter(doc.InnerXml, out var thorium, Calibration.thorium, thoriumWindow))
			{
				return false;
			}

			var calibrationMatrix = DoubleMatrixFromString(matrix, CultureInfo.InvariantCulture);
			
			if (calibrationMatrix == null)
			{
				return false;
			}
			
			data = new Calibration(calibrationMatrix, potassium, uranium, thorium);

			// The matrix text may declare any positive size, so the 3×3 requirement is enforced
			// only here, after parsing.
			if (data.CalibrationMatrix.Cols != 3 || data.CalibrationMatrix.Rows != 3)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Parses str again as XML and reads root/name/windowName, then parses both bounds with the
		/// invariant culture into a closed interval. It returns false, leaving interval null, on
		/// empty text, malformed XML, a missing element, or a bound attribute that is missing or
		/// not a number. A missing attribute yields an empty string, which TryParse rejects. Min
		/// greater than max is not checked.
		/// </summary>
		private static bool StringToIntervalParameter(string str, out Interval interval, string name, string windowName)
		{
			interval = null;

			if (string.IsNullOrEmpty(str))
			{
				return false;
			}

			var doc = new XmlDocument { XmlResolver = null };

			try
			{
				doc.LoadXml(str);
			}
			catch (XmlException)
			{
				return false;
			}

			XmlElement window = doc.DocumentElement[name]?[windowName];

			if (window == null)
			{
				return false;
			}

			if (!double.TryParse(
				window.GetAttribute(lowerBound),
				NumberStyles.Any,
				CultureInfo.InvariantCulture,
				out double min))
			{
				return false;
			}

			if (!double.TryParse(
				window.GetAttribute(upperBound),
				NumberStyles.Any,
				CultureInfo.InvariantCulture,
				out double max))
			{
				return false;
			}

			interval = new Interval(min, max, Interval.Type.Closed);
			return true;
		}

		/// <summary>
		/// For "2x2 [1 0 0 1]" the text splits into "2x2 " and "1 0 0 1]", giving rows = columns =
		/// 2. The elements 1, 0, 0, 1 then fill [0,0], [0,1], [1,0] and [1,1] row by row. It
		/// returns null when there is more than one '[', when a size is non-positive or unparsable,
		/// or when the element count is not rows × columns.
		/// </summary>
		public static DoubleMatrix DoubleMatrixFromString(string source, CultureInfo culture)
		{
			string[] parts = source.Split(new[] { '[' });

			if (parts.Length != 2)
			{
				return null;
			}

			string[] part1 = parts[0].Split(new[] { 'x', 'X' });

			if (part1.Length < 2)
			{
				return null;
			}

			if (!int.TryParse(part1[0].Trim(), NumberStyles.Any, culture, out int rows))
			{
				return null;
			}

			if (!int.TryParse(part1[1].Trim(), NumberStyles.Any, culture, out int columns))
			{
				return null;
			}

			if (rows <= 0 || columns <= 0)
			{
				return null;
			}

			var result = new DoubleMatrix(rows, columns);
			// Elements are separated only by whitespace and brackets, so a comma stays inside a
			// token and is read according to culture.
			char[] separators = { ' ', '[', ']', '\t', '\n' };

			string[] elements =
				parts[1].Split(separators, StringSplitOptions.RemoveEmptyEntries);

			if (elements.Length != rows * columns)
			{
				return null;
			}

			for (int row = 0; row < rows; row++)
			{
				for (int col = 0; col < columns; col++)
				{
					if (!double.TryParse(
						elements[row * columns + col].Trim(),
						NumberStyles.Any,
						culture,
						out double d))
					{
						return null;
					}

					result[row, col] = d;
				}
			}

			return result;
		}
	}
}
