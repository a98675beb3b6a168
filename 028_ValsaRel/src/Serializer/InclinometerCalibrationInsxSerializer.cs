/*
 * Loads an XML calibration document from Filename into an InclinometerCalibrationDocument, for
 * roots named InclinometerCalibration with a major Version of 1. Summary and Angles are required;
 * temperature, temperature conversion factors and the physical magnitudes at calibration are
 * optional. Accelerometer and ferroprobe sections go to two DeviceCalibrationInsxSerializer
 * instances labelled "Accel" and "Ferro", and verification tables to
 * VerificationTableInsxSerializer. A single static XmlParser with a '.' decimal separator reads
 * every attribute and returns defaults for missing or bad values.
 */
using System;
using System.Globalization;
using System.Xml;
using static System.String;

namespace ValsaRel.Serializer
{
    internal sealed class InclinometerCalibrationInsxSerializer : AbstarctDocumentSerializer
    {
        /// <summary>
        /// XML element and attribute names; Accelerometers and Ferroprobes serve both as element
        /// names and as attribute names inside TemperatureByCalibration.
        /// </summary>
        private const string inclinometerCalibrationName = "InclinometerCalibration",
            versionName = "Version",
            eepromStructVersionName = "EepromStructVersion",
            accelerometersName = "Accelerometers",
            ferroprobesName = "Ferroprobes",
            summaryName = "Summary",
            toolName = "ToolName",
            serialNumber = "SerialNumber",
            calibrationDateTime = "CalibrationDateTime",
            verificationOfficer = "VerificationOfficer",
            commentName = "Comment",
            anglesName = "Angles",
            azimuthRcTauName = "AzimuthRCTau",
            zenithRcTauName = "ZenithRCTau",
            relativeBearingRcTauName = "RelativeBearingRCTau",
            magneticInclinationRcTauName = "MagneticInclinationRCTau",
            gravityRcTauName = "GravityRCTau",
            magneticFieldRcTauName = "MagneticFieldRCTau",
            relativeBearingOffsetName = "RelativeBearingOffset",
            temperatureByCalibrationName = "TemperatureByCalibration",
            tool = "Tool",
            temperatureConversionFactorsName = "TemperatureConversionFactors",
            yInterceptName = "YIntercept",
            slopeName = "Slope",
            valueName = "Value",
            calibrationMagneticFieldName = "CalibrationMagneticFieldInuTesla",
            calibrationMagneticDeclinationName = "CalibrationMagneticDeclination",
            calibrationAccelerationName = "CalibrationAccelerationOfGravity";

        private static readonly string missingItem = "Отсутствует элемент ";
        private static readonly string unknownFileFormat = "Не известный формат файла";
        private static readonly string thisVersionIsNotSupported = "Данная версия не поддерживается";
        /// <summary>
        /// Culture-independent format with '.' as decimal separator and no group separators, so
        /// "12.5" parses as 12.5 whatever the machine's regional settings.
        /// </summary>
        private static readonly NumberFormatInfo numberFormat = new NumberFormatInfo { NumberDecimalSeparator = ".", NumberGroupSeparator = Empty, PercentGroupSeparator = Empty, CurrencyGroupSeparator = Empty };
        /// <summary>
        /// Static and shared by all calls; it keeps no state besides this number format.
        /// </summary>
        private static readonly XmlParser xmlParser = new XmlParser(numberFormat);

        public override void Deserialize(InclinometerCalibrationDocument document)
        {
            try
            {
                XmlDocument xDocument = new XmlDocument();
                xDocument.Load(Filename);
                Deserialize(document, xDocument);
            }
            catch (XmlException e)
            {
                // Only XmlException is wrapped here; SerializerException and NotSupportedException
                // from the steps below reach the caller unchanged.
                throw new SerializerException(e);
            }
        }

        #region Приватные методы

        private static void Deserialize(InclinometerCalibrationDocument document, XmlDocument xmlDocument)
        {
            XmlElement root = xmlDocument.DocumentElement;
            // LocalName ignores a namespace prefix; any other root name means an unknown format.
            if (root == null || root.LocalName != inclinometerCalibrationName)
            {
                throw new SerializerException(unknownFileFormat);
            }

            // Version defaults to 1.0 and an unparsable attribute keeps that default because the
            // three parse exceptions are swallowed; for example "1" or "abc" are treated as 1.0,
            // "1.7" is accepted and "3.0" throws NotSupportedException.
            Version version = new Version(1, 0);
            if (root.HasAttribute(versionName))
            {
                try
                {
                    version = new Version(root.Attributes[versionName].Value);
                }
                catch (ArgumentException)
                {
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            if (version.Major != 1)
                throw new NotSupportedException(thisVersionIsNotSupported);

            // Required sections are read first, so a missing Summary throws before anything is
            // written, while a missing Angles throws after the summary fields are already set.
            DeserializeSummary(root, document);
            DeserializeAngles(root, document);
            DeserializeTemperatureByCalibration(root, document);
            DeserializeConversionFactors(root, document);
            DeserializePhysicalMagnitudesAtCalibration(root, document);

            // The second argument is a label passed to each device serializer; the two instances
            // differ only in that label.
            DeviceCalibrationInsxSerializer accelerometerDeviceCalibrationSerializer = new DeviceCalibrationInsxSerializer(xmlParser, "Accel");
            DeviceCalibrationInsxSerializer ferroDeviceCalibrationSerializer = new DeviceCalibrationInsxSerializer(xmlParser, "Ferro");
            VerificationTableInsxSerializer verificationTableInsxSerializer = new VerificationTableInsxSerializer(xmlDocument, numberFormat);

            // Accelerometer values come from the Accelerometers element and ferro values from
            // Ferroprobes.
            accelerometerDeviceCalibrationSerializer.Deserialize(root, document.AccelValues, accelerometersName);
            ferroDeviceCalibrationSerializer.Deserialize(root, document.FerroValues, ferroprobesName);
            verificationTableInsxSerializer.Deserialize(root, document.VerificationTables);
        }

        private static void DeserializeSummary(XmlElement root, InclinometerCalibrationDocument document)
        {
            XmlElement summaryElement = root[summaryName];
            if (summaryElement == null)
            {
                throw new SerializerException(missingItem + summaryName);
            }
            // The int is cast without a range check: a missing attribute gives 0, which names no
            // member, and an unlisted number such as 7 is stored as it is.
            document.EepromStructVersion = (EepromStructVersions)xmlParser.Parse<int>(summaryElement, eepromStructVersionName, 0, false);
            document.ToolName = xmlParser.Parse<string>(summaryElement, toolName, Empty, false);
            document.SerialNumber = xmlParser.Parse<ushort>(summaryElement, serialNumber, 0, false);
            document.CalibrationDateTime = xmlParser.Parse<DateTime>(summaryElement, calibrationDateTime, DateTime.MinValue, false);
            document.VerificationOfficer = xmlParser.Parse<string>(summaryElement, verificationOfficer, Empty, false);
            document.Comment = xmlParser.Parse<string>(summaryElement, commentName, Empty, false);
        }

        private static void DeserializeAngles(XmlElement root, InclinometerCalibrationDocument document)
        {
            XmlElement anglesElement = root[anglesName];
            if (anglesElement == null)
            {
                throw new SerializerException(missingItem + anglesName);
            }

            // Each time constant is read as ushort; a missing value gives 0, and out-of-range text
            // such as "-1" or "70000" raises OverflowException inside the parser and also gives 0.
            document.Azimuth.FilterTimeConstant = xmlParser.Parse<ushort>(anglesElement, azimuthRcTauName, 0, false);
            document.Zenith.FilterTimeConstant = xmlParser.Parse<ushort>(anglesElement, zenithRcTauName, 0, false);
            document.RelativeBearing.FilterTimeConstant = xmlParser.Parse<ushort>(anglesElement, relativeBearingRcTauName, 0, false);
            document.MagneticInclination.FilterTimeConstant = xmlParser.Parse<ushort>(anglesElement, magneticInclinationRcTauName, 0, false);
            document.Gravity.FilterTimeConstant = xmlParser.Parse<ushort>(anglesElement, gravityRcTauName, 0, false);
            document.MagneticField.FilterTimeConstant = xmlParser.Parse<ushort>(anglesElement, magneticFieldRcTauName, 0, false);
            document.RelativeBearingYOffset = xmlParser.Parse<float>(anglesElement, relativeBearingOffsetName, 0.0F, false);
        }

        private static void DeserializeTemperatureByCalibration(XmlElement root, InclinometerCalibrationDocument document)
        {
            XmlElement temperatureByCalibrationElement = root[temperatureByCalibrationName];
            // Optional section: when absent, all three temperatures keep their earlier values.
            if (temperatureByCalibrationElement != null)
            {
                document.AccelValues.CalibrationTemperature = xmlParser.Parse<double>(temperatureByCalibrationElement, accelerometersName, 0.0d, false);
                document.FerroValues.CalibrationTemperature = xmlParser.Parse<double>(temperatureByCalibrationElement, ferroprobesName, 0.0d, false);
                document.TemperatureByCalibrationFromTool = xmlParser.Parse<double>(temperatureByCalibrationElement, tool, 0.0d, false);
            }
        }

        private static void DeserializeConversionFactors(XmlElement root, InclinometerCalibrationDocument document)
        {
            // The same TemperatureConversionFactors element is read three times, so the document,
            // the accelerometer values and the ferro values all receive the same YIntercept and
            // Slope.
            DeserializeTemperatureConversionFactor(root, document.TemperatureConversionFactors);
            DeserializeTemperatureConversionFactor(root, document.AccelValues.TemperatureConversionFactors);
            DeserializeTemperatureConversionFactor(root, document.FerroValues.TemperatureConversionFactors);
        }

        private static void DeserializeTemperatureConversionFactor(
            XmlElement root, ConversionFactors conversionFactors)
        {
            var temperatureConversionFactorsElement = root[temperatureConversionFactorsName];
            // When the element is absent the passed factors are left as they were; when present,
            // each missing attribute becomes 0.
            if (temperatureConversionFactorsElement != null)
            {
                conversionFactors.YIntercept = xmlParser.Parse<double>(temperatureConversionFactorsElement, yInterceptName, 0.0d, false);
                conversionFactors.Slope = xmlParser.Parse<double>(temperatureConversionFactorsElement, slopeName, 0.0d, false);
            }
        }

        /// <summary>
        /// Each value comes from the Value attribute of its own element: calibration magnetic
        /// field, declination and acceleration of gravity.
        /// </summary>
        private static void DeserializePhysicalMagnitudesAtCalibration(XmlElement root, InclinometerCalibrationDocument document)
        {
            document.CalibrationMagneticFieldInuTesla = DeserializePhysicalMagnitudeAtCalibration(root, calibrationMagneticFieldName);
            document.CalibrationMagneticDeclination = DeserializePhysicalMagnitudeAtCalibration(root, calibrationMagneticDeclinationName);
            document.CalibrationAccelerationOfGravity = DeserializePhysicalMagnitudeAtCalibration(root, calibrationAccelerationName);
        }

        private static double DeserializePhysicalMagnitudeAtCalibration(XmlElement root, string fieldName)
        {
            var element = root[fieldName];
            if (element == null)
            {
                // NaN marks an absent element and differs from 0, which an element present without
                // a usable Value attribute yields, so callers can tell the two apart with
                // double.IsNaN.
                return double.NaN;
            }

            return xmlParser.Parse<double>(element, valueName, 0.0d, false);
        }

        #endregion
    }
}
