/*
 * Loads an XML calibration document from Filename and copies its contents into an
 * InclinometerCalibrationDocument. The root must be a Driftmeter element whose optional Version
 * attribute has major number 1. Summary and Angles elements are required, TemperatureByCalibration
 * is optional, and the accelerometer, ferro and verification sections are handed to
 * DeviceCalibrationInsSerializer and VerificationTableInsSerializer. All attributes go through one
 * static XmlParser with a fixed '.' decimal separator, and missing or unparsable attributes fall
 * back to defaults instead of failing.
 */
using System;
using System.Globalization;
using System.Xml;

namespace ValsaRel.Serializer
{
    internal class InclinometerCalibrationInsSerializer : AbstarctDocumentSerializer
    {
        /// <summary>
        /// Element and attribute names as they appear in the XML.
        /// </summary>
        private const string summaryName = "Summary",
            serialName = "Serial",
            dateName = "Date",
            verificatorName = "Verificator",
            versionName = "Version",
            anglesName = "Angles",
            rCTauName = "RCTau",
            azimuthRcTauName = "AzimuthRCTau",
            zenithRcTauName = "ZenithRCTau",
            vizirRcTauName = "VizirRCTau",
            fOrientationRcTauName = "FOrientationRCTau",
            vizirOffsetName = "VizirOffset",
            temperatureByCalibrationName = "TemperatureByCalibration",
            accelerometerName = "Accelerometer",
            deviceName = "Device",
            driftmeterName = "Driftmeter",
            axelerometersName = "Axelerometers",
            ferrozondsName = "Ferrozonds";

        /// <summary>
        /// Russian message texts placed into the exceptions thrown below; missingItem gets the
        /// element name appended.
        /// </summary>
        private static readonly string missingItem = "Отсутствует элемент ";
        private static readonly string unknownFileFormatMessage = "Неизвестный формат файла";
        private static readonly string thisVersionIsNotSupportedMessage = "Данная версия не поддерживается";
        /// <summary>
        /// A new NumberFormatInfo starts from culture-independent settings; with '.' as decimal
        /// separator and empty group separators, a value such as 0.25 parses the same whatever the
        /// machine's regional settings.
        /// </summary>
        private static readonly NumberFormatInfo numberFormat = new NumberFormatInfo { NumberDecimalSeparator = ".", NumberGroupSeparator = string.Empty, PercentGroupSeparator = string.Empty, CurrencyGroupSeparator = string.Empty };
        private static readonly XmlParser xmlParser = new XmlParser(numberFormat);

        public override void Deserialize(InclinometerCalibrationDocument document)
        {
            try
            {
                var xDocument = new XmlDocument();
                xDocument.Load(Filename);
                Deserialize(document, xDocument);
            }
            catch (XmlException e)
            {
                // Only XmlException is wrapped; SerializerException and NotSupportedException from
                // the steps below propagate as they are.
                throw new SerializerException(e);
            }
        }

        private static void DeserializeSummary(XmlElement root, InclinometerCalibrationDocument document)
        {
            var summaryElement = root[summaryName];
            if (summaryElement == null)
            {
                throw new SerializerException(missingItem + summaryName);
            }

            // isThrow is false, so an absent or unparsable attribute silently yields the default,
            // e.g. a Serial of 70000 overflows ushort and becomes 0.
            document.SerialNumber = xmlParser.Parse<ushort>(summaryElement, serialName, 0, false);
            document.CalibrationDateTime = xmlParser.Parse<DateTime>(summaryElement, dateName, DateTime.MinValue, false);
            document.VerificationOfficer = xmlParser.Parse<string>(summaryElement, verificatorName, string.Empty, false);
            // Nothing here reads an EEPROM structure version, so the property is set to null.
            document.EepromStructVersion = null;
        }

        private static void DeserializeAngles(XmlElement root, InclinometerCalibrationDocument document)
        {
            var anglesElement = root[anglesName];
            if (anglesElement == null)
            {
                throw new SerializerException(missingItem + anglesName);
            }

            document.Azimuth.FilterTimeConstant = xmlParser.Parse<ushort>(anglesElement, rCTauName, 0, false);
            document.Zenith.FilterTimeConstant = xmlParser.Parse<ushort>(anglesElement, zenithRcTauName, 0, false);
            document.RelativeBearing.FilterTimeConstant = xmlParser.Parse<ushort>(anglesElement, vizirRcTauName, 0, false);
            document.Azimuth.FilterTimeConstant = xmlParser.Parse<ushort>(anglesElement, azimuthRcTauName, 0, false);
            document.MagneticOrientation.FilterTimeConstant = xmlParser.Parse<ushort>(anglesElement, fOrientationRcTauName, 0, false);
            // VizirOffset supplies RelativeBearingYOffset; a missing attribute leaves it 0.
            document.RelativeBearingYOffset = xmlParser.Parse<float>(anglesElement, vizirOffsetName, 0f, false);
        }

        private static void DeserializeTemperatureByCalibration(XmlElement root, InclinometerCalibrationDocument document)
        {
            var temperatureByCalibrationElement = root[temperatureByCalibrationName];
            if (temperatureByCalibrationElement == null)
            {
                // The section is optional; when it is absent the document keeps its previous
                // temperatures.
                return;
            }

            // Only the accelerometer and tool temperatures are read;
            // FerroValues.CalibrationTemperature is not touched here.
            document.AccelValues.CalibrationTemperature = xmlParser.Parse<float>(temperatureByCalibrationElement, accelerometerName, 0f, false);
            document.TemperatureByCalibrationFromTool = xmlParser.Parse<float>(temperatureByCalibrationElement, deviceName, 0f, false);
        }

        private static void Deserialize(InclinometerCalibrationDocument document, XmlDocument xmlDocument)
        {
            XmlElement root = xmlDocument.DocumentElement;
            // LocalName ignores any namespace prefix, so only the element name must be Driftmeter.
            if (root == null || root.LocalName != driftmeterName)
            {
                throw new SerializerException(unknownFileFormatMessage);
            }

            // Falls back to 1.0 when the attribute is missing or unreadable: "1" alone has too few
            // parts and throws ArgumentException, "x.y" throws FormatException, and both are
            // swallowed below. "1.4" passes, while "2.0" reaches the major check and throws
            // NotSupportedException.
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
                throw new NotSupportedException(thisVersionIsNotSupportedMessage);

            // Summary runs first and Angles second, each throwing on a missing element; a missing
            // Angles therefore fails after the summary fields are already written.
            DeserializeSummary(root, document);
            DeserializeAngles(root, document);
            DeserializeTemperatureByCalibration(root, document);

            DeviceCalibrationInsSerializer accelerometerDeviceCalibrationSerializer = new DeviceCalibrationInsSerializer(xmlParser);
            DeviceCalibrationInsSerializer ferroDeviceCalibrationSerializer = new DeviceCalibrationInsSerializer(xmlParser);
            VerificationTableInsSerializer verificationTableInsSerializer = new VerificationTableInsSerializer(xmlDocument, numberFormat);

            // The fourth argument is true for the accelerometer section and false for the ferro
            // section; both read from the root element.
            accelerometerDeviceCalibrationSerializer.Deserialize(root, document.AccelValues, axelerometersName, true);
            ferroDeviceCalibrationSerializer.Deserialize(root, document.FerroValues, ferrozondsName, false);
            verificationTableInsSerializer.Deserialize(root, document.VerificationTables);
        }
    }
}
