using System;
using System.Xml;

namespace ValsaRel.Serializer
{
    /// <summary>
    ///     Класс для сериализации калибровочных параметров прибора угла поворота.
    /// </summary>
    internal class DeviceCalibrationInsxSerializer
    {
        /// <summary>
        ///     Парсер параметров из XML-файлов.
        /// </summary>
        private readonly XmlParser xmlParser;
        /// <summary>
        /// The per-device temperature column name is fixed at construction from the name passed to
        /// the constructor, not the one passed to Deserialize.
        /// </summary>
        private readonly string deviceTemperatureName;

        static readonly string missingItem = "Отсутствует элемент ";

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        ///     Выбрасывается конструктором, если входной параметр равен <c>null</c>.
        /// </exception>
        /// <param name="xmlParser">Экземпляр парсера. Обязательный параметр.</param>
        /// <param name="deviceName">Имя датчика</param>
        public DeviceCalibrationInsxSerializer(XmlParser xmlParser, string deviceName)
        {
            this.xmlParser = xmlParser ?? throw new ArgumentNullException(nameof(xmlParser));
            // For example, a device name of "A" gives the column name "TemperatureOfA".
            this.deviceTemperatureName = deviceTemperatureNamePrefix + deviceName;
        }

        /// <summary>
        ///     Читает из XML-файла калибровочные параметры датчика и сохраняет их в
        ///     <paramref name="deviceCalibrationValues"/>.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        ///     Выбрасывается, если один из входных параметров равен <c>null</c>.
        /// </exception>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        /// <param name="root">XML-файл с калибровочными данными.</param>
        /// <param name="deviceCalibrationValues">
        ///     Структура для хранения калибровочных параметров.
        /// </param>
        /// <param name="deviceName">Имя прибора.</param>
        public void Deserialize(XmlElement root, DeviceCalibrationValues deviceCalibrationValues, string deviceName)
        {
            // All three arguments are checked before anything is written into
            // deviceCalibrationValues.
            if (root == null)
            {
                throw new ArgumentNullException(nameof(root));
            }

            if (deviceCalibrationValues == null)
            {
                throw new ArgumentNullException(nameof(deviceCalibrationValues));
            }

            if (deviceName == null)
            {
                throw new ArgumentNullException(nameof(deviceName));
            }

            // The device section is looked up as a direct child of root. Every section below is
            // read relative to it.
            var deviceElement = root[deviceName];
            if (deviceElement == null)
            {
                throw new SerializerException(missingItem + deviceName);
            }

            // Unlike the tilt format, the temperature section is always read here. The steps write
            // in place, so a failure in a later step leaves earlier values applied.
            DeserializeFilterTimeConstants(deviceElement, deviceCalibrationValues);
            DeserializeZeros(deviceElement, deviceCalibrationValues);
            DeserializeAmplitudes(deviceElement, deviceCalibrationValues);
            DeserializeWarps(deviceElement, deviceCalibrationValues);
            DeserializeTemperatureCalibrationValues(deviceElement, deviceCalibrationValues);
            // Conversion factors are optional and are read after the temperature section has been
            // validated.
            DeserializeTemperatureConversionFactors(deviceElement, deviceCalibrationValues);

            // The orientation sections are named VerticalRelativeBearing and
            // HorizontalRelativeBearing in this format.
            DeserializeRelativeBearing(
                deviceElement,
                deviceCalibrationValues.RelativeBearings.Vertical,
                verticalRelativeBearingName);
            DeserializeRelativeBearing(
                deviceElement,
                deviceCalibrationValues.RelativeBearings.Horizontal,
                horizontalRelativeBearingName);
        }

        /// <summary>
        ///     Чтение из XML-файла постоянной времени фильтра.
        /// </summary>
        /// <remarks>
        ///     Постоянная времени фильтра это значение,
        ///     которое влияет на достоверность текущих данных,
        ///     не обработанных базовым фильтром.
        /// </remarks>
        /// <param name="deviceElement">Элемент XML-файла для датчика.</param>
        /// <param name="deviceCalibrationValues">
        ///     Коллекция для хранения постоянной времени фильтра.
        /// </param>
        private void DeserializeFilterTimeConstants(
            XmlElement deviceElement,
            DeviceCalibrationValues deviceCalibrationValues)
        {
            // Only the common constant exists in this format. The per-axis FilterTimeConstant
            // fields are not touched.
            deviceCalibrationValues.CommonFilterTimeConstant = this.xmlParser.Parse<double>(
                deviceElement,
                commonFilterTimeConstantName,
                0, false);
        }

        /// <summary>
        ///     Чтение из XML-файла данных о нуле координат.
        /// </summary>
        /// <param name="devElement">Элемент XML-файла для датчика.</param>
        /// <param name="deviceCalibrationValues">
        ///     Структура для хранения параметров коррекции нуля координат.
        /// </param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializeZeros(
            XmlElement devElement,
            DeviceCalibrationValues deviceCalibrationValues)
        {
            // The Zeros section is required, and the values are read as double here rather than
            // float.
            var zerosElement = devElement[zerosName];
            if (zerosElement == null)
            {
                throw new SerializerException(missingItem + zerosName);
            }

            deviceCalibrationValues.Zeros.X = this.xmlParser.Parse<double>(zerosElement, xName, default,  false);
            deviceCalibrationValues.Zeros.Y = this.xmlParser.Parse<double>(zerosElement, yName, default,  false);
            deviceCalibrationValues.Zeros.Z = this.xmlParser.Parse<double>(zerosElement, zName, default,  false);
        }

        /// <summary>
        ///     Чтение из XML-файла данных об амплитудах.
        /// </summary>
        /// <param name="amplitudesElement">Элемент XML-файла для хранения данных об амплитудах.</param>
        /// <param name="deviceCalibrationValues">
        ///     Структура для хранения корректирующих коэффициентов чувствительности.
        /// </param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializeAmplitudes(
            XmlElement amplitudesElement,
            DeviceCalibrationValues deviceCalibrationValues)
        {
            // The incoming element is the device section. It is reassigned to its Amplitudes
            // child.
            amplitudesElement = amplitudesElement[amplitudesName];
            if (amplitudesElement == null)
            {
                throw new SerializerException(missingItem + amplitudesName);
            }

            DeserializePositiveOrNegativeAmplitudes(
                amplitudesElement,
                deviceCalibrationValues.Amplitudes.Positive,
                positiveName);
            DeserializePositiveOrNegativeAmplitudes(
                amplitudesElement,
                deviceCalibrationValues.Amplitudes.Negative,
                negativeName);
        }

        /// <summary>
        ///     Чтение из XML-файла данных об амплитудах для положительных/отрицательных значений.
        /// </summary>
        /// <param name="amplitudesElement">Элемент XML-файла для хранения данных об амплитудах.</param>
        /// <param name="positiveOrNegativeAmplitudes">
        ///     Структура для хранения корректирующих коэффициентов чувствительности
        ///     либо для положительных, либо для отрицательных значении.
        /// </param>
        /// <param name="directionName">
        ///     Имя узла в XML, в котором хранятся амлитуды чувствительности
        ///     либо для положительных, либо для отрицательных значении.
        /// </param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializePositiveOrNegativeAmplitudes(
            XmlElement amplitudesElement,
            CoordinateValues positiveOrNegativeAmplitudes,
            string directionName)
        {
            // The parameter is reused to hold the Positive or Negative child.
            amplitudesElement = amplitudesElement[directionName];
            if (amplitudesElement == null)
            {
                throw new SerializerException(missingItem + directionName);
            }

            positiveOrNegativeAmplitudes.X = this.xmlParser.Parse<double>(amplitudesElement, xName, default,  false);
            positiveOrNegativeAmplitudes.Y = this.xmlParser.Parse<double>(amplitudesElement, yName, default,  false);
            positiveOrNegativeAmplitudes.Z = this.xmlParser.Parse<double>(amplitudesElement, zName, default,  false);
        }

        /// <summary>
        ///     Чтение из XML-файла данных о сдвигах.
        /// </summary>
        /// <param name="deviceElement">Элемент XML-файла для датчика.</param>
        /// <param name="deviceCalibrationValues">
        ///     Структура для хранения корректирующих коэффициентов сдвигов.
        /// </param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializeWarps(
            XmlElement deviceElement,
            DeviceCalibrationValues deviceCalibrationValues)
        {
            // Alpha, Beta and the CommonDelta block are all required in this format.
            var warpsElement = deviceElement[warpsName];
            if (warpsElement == null)
            {
                throw new SerializerException(missingItem + warpsName);
            }

            DeserializeAlphaOrBeta(warpsElement, deviceCalibrationValues.Warps.Alpha, alphaName);
            DeserializeAlphaOrBeta(warpsElement, deviceCalibrationValues.Warps.Beta, betaName);

            // CommonDelta is both the block element and the name of the entry read from inside it.
            var deltaElement = warpsElement[commonDeltaName];
            if (deltaElement == null)
            {
                throw new SerializerException(missingItem + commonDeltaName);
            }

            deviceCalibrationValues.CommonDelta = this.xmlParser.Parse<double>(
                deltaElement,
                commonDeltaName,
                0, false);

            // The DeltaX, DeltaY and DeltaZ rows are read from the same CommonDelta block.
            DeserializeDeltas(deltaElement, deviceCalibrationValues.Deltas.DeltaX, xName);
            DeserializeDeltas(deltaElement, deviceCalibrationValues.Deltas.DeltaY, yName);
            DeserializeDeltas(deltaElement, deviceCalibrationValues.Deltas.DeltaZ, zName);
        }

        /// <summary>
        ///     Чтение из XML-файла данных об угле альфы либо бэты сдвигов.
        /// </summary>
        /// <param name="warpsElement">Элемент XML-файла для сдвигов.</param>
        /// <param name="alphaOrBeta">
        ///     Структура для хранения корректирующих коэффициентов сдвигов.
        /// </param>
        /// <param name="name">
        ///     Имя элемента, в котором хранится информация угле альфы/бэты сдвигов.
        /// </param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializeAlphaOrBeta(XmlElement warpsElement, CoordinateValues alphaOrBeta, string name)
        {
            // The parameter is reused to hold the Alpha or Beta child.
            warpsElement = warpsElement[name];
            if (warpsElement == null)
            {
                throw new SerializerException(missingItem + name);
            }

            alphaOrBeta.X = this.xmlParser.Parse<double>(warpsElement, xName, default,  false);
            alphaOrBeta.Y = this.xmlParser.Parse<double>(warpsElement, yName, default,  false);
            alphaOrBeta.Z = this.xmlParser.Parse<double>(warpsElement, zName, default,  false);
        }

        /// <summary>
        /// Entry names are "Delta" + row axis + column axis, for example "DeltaYZ" for DeltaY.Z.
        /// There is no presence check, and all fallbacks are the default of 0.
        /// </summary>
        private void DeserializeDeltas(XmlElement deltaElement, CoordinateValues delta, string coordinateName)
        {
            delta.X = this.xmlParser.Parse<double>(deltaElement, deltaName + coordinateName + "X", default,  false);
            delta.Y = this.xmlParser.Parse<double>(deltaElement, deltaName + coordinateName + "Y", default,  false);
            delta.Z = this.xmlParser.Parse<double>(deltaElement, deltaName + coordinateName + "Z", default,  false);
        }

        /// <summary>
        ///     Чтение из XML-файла данных о температурной градуировке.
        /// </summary>
        /// <param name="deviceElement">Элемент XML-файла для датчика.</param>
        /// <param name="deviceCalibrationValues">
        ///     Структура для хранения калибровочных данных температурной градуировки.
        /// </param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializeTemperatureCalibrationValues(
            XmlElement deviceElement,
            DeviceCalibrationValues deviceCalibrationValues)
        {
            // The Temperature section and its table are both required. The table is checked here
            // so a missing table is reported before any coefficients are overwritten.
            var temperatureElement = deviceElement[temperatureName];
            if (temperatureElement == null)
            {
                throw new SerializerException(missingItem + temperatureName);
            }

            if (temperatureElement[temperatureCalibrationTableName] == null)
            {
                throw new SerializerException(missingItem + temperatureCalibrationTableName);
            }

            DeserializeTemperatureCalibrationTable(temperatureElement, deviceCalibrationValues);
            DeserializeTemperatureCalibrationResults(temperatureElement, deviceCalibrationValues);
        }

        /// <summary>
        ///     Чтение из XML-файла таблицы температурной градуировки.
        /// </summary>
        /// <param name="temperatureElement">Элемент XML-файла для температурной градуировки.</param>
        /// <param name="deviceCalibrationValues">
        ///     Структура для хранения калибровочных данных температурной градуировки.
        /// </param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializeTemperatureCalibrationTable(
            XmlElement temperatureElement,
            DeviceCalibrationValues deviceCalibrationValues)
        {
            // This check repeats the caller's check, so the method also holds when called on its
            // own.
            var tempCalibrationElement = temperatureElement[temperatureCalibrationTableName];
            if (tempCalibrationElement == null)
            {
                throw new SerializerException(missingItem + temperatureCalibrationTableName);
            }

            // The table is cleared before the rows are read. An empty table element leaves an
            // empty list, and a failure in the loop leaves it partly filled.
            deviceCalibrationValues.TemperatureCalibrationTable.Clear();

            // GetElementsByTagName matches TemperatureRow elements at any depth below the table.
            foreach (XmlElement tableElement in tempCalibrationElement.GetElementsByTagName(temperatureRowName))
            {
                // Each row is read directly, with no merging by temperature key. Duplicate
                // temperatures become separate rows.
                var tableRow = new DeviceTemperatureRow
                {
                    HeatChamberTemperature = this.xmlParser.Parse<double>(
                        tableElement,
                        heatChamberTemperatureName,
                        default,
                        false),
                    DeviceTemperature = this.xmlParser.Parse<double>(
                        tableElement,
                        deviceTemperatureName,
                        default,
                        false),
                    ToolTemperature = this.xmlParser.Parse<double>(
                        tableElement,
                        instrumentTemperatureName,
                        default,
                        false)
                };

                tableRow.TempCalibrationValues.X = this.xmlParser.Parse<double>(tableElement, xName, default,  false);
                tableRow.TempCalibrationValues.Y = this.xmlParser.Parse<double>(tableElement, yName, default,  false);
                tableRow.TempCalibrationValues.Z = this.xmlParser.Parse<double>(tableElement, zName, default,  false);

                deviceCalibrationValues.TemperatureCalibrationTable.Add(tableRow);
            }
        }

        /// <summary>
        ///     Чтение из XML-файла результатов температурной градуировки.
        /// </summary>
        /// <param name="temperatureElement">Элемент XML-файла для температурной градуировки.</param>
        /// <param name="deviceCalibrationValues">
        ///     Структура для хранения калибровочных данных температурной градуировки.
        /// </param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializeTemperatureCalibrationResults(
            XmlElement temperatureElement,
            DeviceCalibrationValues deviceCalibrationValues)
        {
            // CalculatedCoeffs is required here, unlike CalculateCoeffs in the tilt format.
            var calculatedCoeffsElement = temperatureElement[calculatedCoeffsName];
            if (calculatedCoeffsElement == null)
            {
                throw new SerializerException(missingItem + calculatedCoeffsName);
            }

            deviceCalibrationValues.TemperaturePolynomDegree = this.xmlParser.Parse<int>(
                calculatedCoeffsElement,
                degreeName,
                default,
                false);

            // The X, Y and Z coefficient elements sit directly under Temperature and are all
            // required.
            DeserializeCoordinateTemperatureCalibrationResults(
                temperatureElement,
                deviceCalibrationValues.TemperatureCalibrationResult,
                xName);
            DeserializeCoordinateTemperatureCalibrationResults(
                temperatureElement,
                deviceCalibrationValues.TemperatureCalibrationResult,
                yName);
            DeserializeCoordinateTemperatureCalibrationResults(
                temperatureElement,
                deviceCalibrationValues.TemperatureCalibrationResult,
                zName);
        }

        /// <summary>
        ///     Чтение из XML-файла результатов температурной градуировки для конкретной координаты
        ///     датчика угла поворота.
        /// </summary>
        /// <param name="temperatureElement">Элемент XML-файла для температурной градуировки.</param>
        /// <param name="temperatureCalibrationResult">
        ///     Структура для хранения результатов температурной градуировки для одной координаты датчика
        ///          угла поворота.
        /// </param>
        /// <param name="coordinateName">Имя координаты датчика угла поворота.</param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializeCoordinateTemperatureCalibrationResults(
            XmlElement temperatureElement,
            TemperatureCalibrationResult temperatureCalibrationResult,
            string coordinateName)
        {
            var xElement = temperatureElement[coordinateName];
            if (xElement == null)
            {
                throw new SerializerException(missingItem + coordinateName);
            }

            // The number of coefficients read is set by the existing array length. A length of 4
            // reads T0 to T3.
            var coefficients = temperatureCalibrationResultSelector(temperatureCalibrationResult, coordinateName)
                .TempPolynomialConstants;
            for (var i = 0; i < coefficients.Length; ++i)
            {
                // Builds the names T0, T1 and so on. There is no check that each entry is present.
                coefficients[i] = this.xmlParser.Parse<float>(xElement, $@"{tName}{i}", default, false);
            }
        }

        /// <summary>
        /// Returns the per-axis result by name. Any other name gets a fresh object, so writes to it
        /// are not kept.
        /// </summary>
        private readonly Func<TemperatureCalibrationResult, string, TemperatureCorrectionData>
            temperatureCalibrationResultSelector = (coordinateValues, coordinateName) =>
            {
                switch (coordinateName)
                {
                    case xName:
                        return coordinateValues.X;
                    case yName:
                        return coordinateValues.Y;
                    case zName:
                        return coordinateValues.Z;
                }

                return new TemperatureCorrectionData();
            };

        /// <summary>
        ///     Чтение из XML-файла коэффициентов преобразования показаний внутренних температурных
        ///     датчиков в показания внешних температурных датчиков.
        /// </summary>
        /// <param name="deviceElement">Элемент XML-файла для датчика.</param>
        /// <param name="deviceCalibrationValues">
        ///     Структура для хранения калибровочных данных температурной градуировки.
        ///          угла поворота.
        /// </param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializeTemperatureConversionFactors(
            XmlElement deviceElement,
            DeviceCalibrationValues deviceCalibrationValues)
        {
            // The conversion factors are optional. When the element is absent, YIntercept and
            // Slope keep their previous values.
            var tempConversionElement = deviceElement[temperatureConversionFactorsName];
            if (tempConversionElement == null)
            {
                return;
            }

            deviceCalibrationValues.TemperatureConversionFactors.YIntercept = this.xmlParser.Parse<double>(
                tempConversionElement,
                yInterceptName,
                default,
                false);
            deviceCalibrationValues.TemperatureConversionFactors.Slope = this.xmlParser.Parse<double>(
                tempConversionElement,
                slopeName,
                default,
                false);
        }

        /// <summary>
        /// Reads one orientation section by name. The section and its X, Y and Z children are all
        /// required.
        /// </summary>
        private void DeserializeRelativeBearing(
            XmlElement deviceElement,
            OrientationValues orientationValues,
            string toolOrientation)
        {
            var toolOrientationElement = deviceElement[toolOrientation];
            if (toolOrientationElement == null)
            {
                throw new SerializerException(missingItem + toolOrientation);
            }

            DeserializeCoordinateRelativeBearing(toolOrientationElement, orientationValues, xName);
            DeserializeCoordinateRelativeBearing(toolOrientationElement, orientationValues, yName);
            DeserializeCoordinateRelativeBearing(toolOrientationElement, orientationValues, zName);
        }

        private void DeserializeCoordinateRelativeBearing(
            XmlElement toolOrientationElement,
            OrientationValues orientationValues,
            string coordinateName)
        {
            // The coordinate element is required, but its Angle0 to Angle270 entries are not
            // checked individually.
            XmlElement element = toolOrientationElement[coordinateName];
            if (element == null)
            {
                throw new SerializerException(missingItem + coordinateName);
            }

            // Each angle entry is stored in the Angle field with the same number, for the axis
            // named by coordinateName.
            var angle0Val = this.xmlParser.Parse<double>(element, angle0Name, default, false);
            this.relativeBearingValuesSetter(orientationValues.Angle0, coordinateName, angle0Val);
            var angle90Val = this.xmlParser.Parse<double>(element, angle90Name, default, false);
            this.relativeBearingValuesSetter(orientationValues.Angle90, coordinateName, angle90Val);
            var angle180Val = this.xmlParser.Parse<double>(element, angle180Name, default, false);
            this.relativeBearingValuesSetter(orientationValues.Angle180, coordinateName, angle180Val);
            var angle270Val = this.xmlParser.Parse<double>(element, angle270Name, default, false);
            this.relativeBearingValuesSetter(orientationValues.Angle270, coordinateName, angle270Val);
        }

        /// <summary>
        /// Writes one axis of a CoordinateValues by name. Names other than "X", "Y" and "Z" are
        /// ignored.
        /// </summary>
        private readonly Action<CoordinateValues, string, double> relativeBearingValuesSetter =
            (coordinateValues, coordinateName, value) =>
            {
                switch (coordinateName)
                {
                    case xName:
                        coordinateValues.X = value;
                        break;
                    case yName:
                        coordinateValues.Y = value;
                        break;
                    case zName:
                        coordinateValues.Z = value;
                        break;
                }
            };

        private const string verticalRelativeBearingName = "VerticalRelativeBearing";
        private const string horizontalRelativeBearingName = "HorizontalRelativeBearing";
        private const string commonFilterTimeConstantName = "RCTau";
        private const string zerosName = "Zeros";
        private const string amplitudesName = "Amplitudes";
        private const string xName = "X";
        private const string yName = "Y";
        private const string zName = "Z";
        private const string positiveName = "Positive";
        private const string negativeName = "Negative";
        private const string warpsName = "Warps";
        private const string alphaName = "Alpha";
        private const string betaName = "Beta";
        private const string commonDeltaName = "CommonDelta";
        private const string deltaName = "Delta";
        private const string temperatureName = "Temperature";
        private const string temperatureCalibrationTableName = "TemperatureCalibrationTable";
        private const string temperatureConversionFactorsName = "TemperatureConversionFactors";
        private const string yInterceptName = "YIntercept";
        private const string slopeName = "Slope";
        private const string temperatureRowName = "TemperatureRow";
        private const string deviceTemperatureNamePrefix = "TemperatureOf";
        private const string heatChamberTemperatureName = "HeatChamberTemperature";
        private const string instrumentTemperatureName = "ToolTemperature";
        private const string calculatedCoeffsName = "CalculatedCoeffs";
        private const string degreeName = "Degree";
        private const string tName = "T";
        private const string angle0Name = "Angle0";
        private const string angle90Name = "Angle90";
        private const string angle180Name = "Angle180";
        private const string angle270Name = "Angle270";
    }
}
