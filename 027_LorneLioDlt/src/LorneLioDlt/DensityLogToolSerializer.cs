/*
 * Reads the XML calibration file into input parameters and the two coefficient sets. Load checks
 * the root element name and the Version attribute, then reads the input, reference-curve and
 * interpolation sections in that order, stopping at the first missing or unparsable value. Each
 * value is an attribute on the first element with a given tag name found anywhere below its
 * section, parsed with the invariant culture. Expected XML and stream errors produce false rather
 * than an exception. When false is returned, the out parameters may hold null or partly filled
 * objects.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace LorneLioDlt
{
    /// <summary>
    /// Designed to read data from xml. Reads XML-based calibration file.
    /// </summary>
    internal static class DensityLogToolSerializer
    {
        private const string mainSectionName = "DensityLogToolCalibration";
        /// <summary>
        /// Only this exact Version string is accepted, so for example "1.1" makes Load return
        /// false.
        /// </summary>
        private const string actualVersion = "1.0";
        private const string inputSection = "InputParameters";
        private const string interpolationSection = "InterpolationParameters";
        private const string lobankovSection = "LobankovParameters";

        public static bool Load (Stream fileStream, out InputParameters inputParams,
                                 out CalibrationCoefficientsLobankov lobankov, out CalibrationCoefficientsInterpolation interpolation)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as external DTDs or
            // entities.
            doc.XmlResolver = null;
            inputParams = null;
            lobankov = null;
            interpolation = null;
            try
            {
                // Reading always starts at the stream's beginning. A non-seekable stream throws
                // NotSupportedException here, and that turns into a false result.
                fileStream.Position = 0;
                doc.Load (fileStream);
            }
            catch (Exception exc)
            {
                // Any other exception type is rethrown to the caller.
                if (exc is ArgumentException || exc is XmlException || exc is UnauthorizedAccessException || exc is IOException || exc is NotSupportedException) return false;
                else throw;
            }

            // Check for main section.
            if (doc.DocumentElement?.LocalName != mainSectionName) return false;

            // Check for right version.
            string version = doc.DocumentElement.GetAttribute ("Version");
            // A missing attribute, which GetAttribute returns as empty, is rejected the same way
            // as a different version.
            if (string.IsNullOrEmpty (version) || version != actualVersion) return false;

            // Read values from xml.
            if (!ReadInputXml (doc, out inputParams)) return false;
            // If an earlier section fails, the out parameters for the later sections stay null.
            if (!ReadLobankovXml (doc, out lobankov)) return false;
            if (!ReadInterpolationXml (doc, out interpolation)) return false;

            return true;
        }

        /// <summary>
        /// GetElementsByTagName searches every descendant of parent, and only the first match in
        /// document order is used, so later duplicates are ignored. value is 0 whenever false is
        /// returned. NumberStyles.Any allows thousands separators, so with the invariant culture
        /// "1,5" parses as 15.
        /// </summary>
        private static bool GetElementNodeDouble(XmlElement parent, string element, string name, out double value)
        {
            value = 0;

            XmlNodeList nodes = parent.GetElementsByTagName(element);

            if (nodes.Count == 0) return false;

            XmlAttribute attr = nodes [0].Attributes?[name];

            if (attr == null) return false;

            if (!double.TryParse (attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                return false;
            return true;
        }
        /// <summary>
        /// Reads parameters from input parameters section.
        /// </summary>
        /// <param name="doc">Parent document</param>
        /// <param name="inputParams">Input parameters</param>
        /// <returns>Parsing result</returns>
        private static bool ReadInputXml(XmlDocument doc, out InputParameters inputParams)
        {
            // The object is created before any check, so the out parameter is non-null even when
            // false is returned.
            inputParams = new InputParameters();
            // The indexer returns the first direct child element of the root with this name.
            XmlElement input = doc.DocumentElement?[inputSection];

            if (input == null) return false;

            if (!GetElementNodeDouble(input, "Params", "Diameter", out inputParams.Diameter)) return false;
            // This calibration Power is the numerator of the calculator's powerNorm.
            if (!GetElementNodeDouble(input, "Params", "Power", out inputParams.Power)) return false;

            // Reads Measure0 through Measure8. Every measure needs all four attributes, and the
            // first one missing or unparsable ends the read.
            for(int i = 0; i < inputParams.Measaures.Length; i++)
            {
                MeasureData measure = inputParams.Measaures[i] = new MeasureData();
                if (!GetElementNodeDouble (input, "Measure" + i, "Density", out measure.Density)) return false;
                if (!GetElementNodeDouble (input, "Measure" + i, "Thickness", out measure.Thickness)) return false;
                if (!GetElementNodeDouble (input, "Measure" + i, "DensitySensor", out measure.DensitySensor)) return false;
                if (!GetElementNodeDouble (input, "Measure" + i, "ThicknessSensor", out measure.ThicknessSensor)) return false;
            }

            // Only the two sensor readings are read here, so Density and Thickness of the water
            // measure stay 0. These readings are the divisors in the normalisation factors.
            MeasureData waterMeasure = inputParams.WaterMeasure = new MeasureData();
            if (!GetElementNodeDouble (input, "WaterMeasure", "DensitySensor", out waterMeasure.DensitySensor)) return false;
            if (!GetElementNodeDouble (input, "WaterMeasure", "ThicknessSensor", out waterMeasure.ThicknessSensor)) return false;

            return true;
        }

        /// <summary>
        /// Reads parameters from interpolation parameters section
        /// </summary>
        /// <param name="doc">Parent document</param>
        /// <param name="calibration">Destination coefficients</param>
        /// <returns>Parsing result</returns>
        private static bool ReadInterpolationXml(XmlDocument doc, out CalibrationCoefficientsInterpolation calibration)
        {
            // Needs D0 to D5 on a DCoefficients element and H0 to H5 on an HCoefficients element.
            calibration = new CalibrationCoefficientsInterpolation();
            XmlElement interp = doc.DocumentElement?[interpolationSection];

            if (interp == null) return false;

            for (int i = 0; i < calibration.DInterpolation.Length; i++)
            {
                if (!GetElementNodeDouble (interp, "DCoefficients", "D" + i, out calibration.DInterpolation[i])) return false;
            }

            for (int i = 0; i < calibration.HInterpolation.Length; i++)
            {
                if (!GetElementNodeDouble (interp, "HCoefficients", "H" + i, out calibration.HInterpolation[i])) return false;
            }
            return true;
        }

        /// <summary>
        /// Reads parameters from Lobankov parameters
        /// </summary>
        /// <param name="doc">Parent document</param>
        /// <param name="calibration">Destination coefficients</param>
        /// <returns>Parsing result</returns>
        private static bool ReadLobankovXml(XmlDocument doc, out CalibrationCoefficientsLobankov calibration)
        {
            // Needs A0 to A2, B0 to B2, C0 to C2, G0 to G2, M0 to M2 and N0 to N2, each on an
            // element named after its letter. D, E and F are single attributes named the same as
            // their elements.
            calibration = new CalibrationCoefficientsLobankov();
            XmlElement lobankov = doc.DocumentElement?[lobankovSection];

            if (lobankov == null) return false;

            for (int i = 0; i < calibration.A.Length; i++)
            {
                if (!GetElementNodeDouble (lobankov, "A", "A" + i, out calibration.A[i])) return false;
            }

            for (int i = 0; i < calibration.B.Length; i++)
            {
                if (!GetElementNodeDouble (lobankov, "B", "B" + i, out calibration.B[i])) return false;
            }

            for (int i = 0; i < calibration.C.Length; i++)
            {
                if (!GetElementNodeDouble (lobankov, "C", "C" + i, out calibration.C[i])) return false;
            }

            if (!GetElementNodeDouble (lobankov, "D", "D", out calibration.D)) return false;
            if (!GetElementNodeDouble (lobankov, "E", "E", out calibration.E)) return false;
            if (!GetElementNodeDouble (lobankov, "F", "F", out calibration.F)) return false;

            for (int i = 0; i < calibration.G.Length; i++)
            {
                if (!GetElementNodeDouble (lobankov, "G", "G" + i, out calibration.G[i])) return false;
            }

            for (int i = 0; i < calibration.M.Length; i++)
            {
                if (!GetElementNodeDouble (lobankov, "M", "M" + i, out calibration.M[i])) return false;
            }

            for (int i = 0; i < calibration.N.Length; i++)
            {
                if (!GetElementNodeDouble (lobankov, "N", "N" + i, out calibration.N[i])) return false;
            }

            return true;
        }
    }
}
