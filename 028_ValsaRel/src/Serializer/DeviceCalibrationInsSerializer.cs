using System;
using System.Collections.Generic;
using System.Xml;

namespace ValsaRel.Serializer
{
    /// <summary>
    ///     Класс для сериализации калибровочных параметров прибора наклона.
    /// </summary>
    internal class DeviceCalibrationInsSerializer
    {
        /// <summary>
        ///     Парсер параметров из XML-файлов.
        /// </summary>
        private readonly XmlParser xmlParser;

        /// <summary>
        /// Weights used by CalculateKey to fold the accelerometer and tool temperatures into one
        /// dictionary key. For example, 20 and 25 give 20 * 3 + 25 * 23 = 635.
        /// </summary>
        private const double accelTemperatureHashConst = 3d;
        private const double toolTemperatureHashConst = 23d;

        /// <summary>
        /// Prefix for every SerializerException message, so the message names the missing element.
        /// </summary>
        static readonly string missingItem = "Отсутствует элемент ";

        /// <summary>
        ///     Конструктор.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        ///         Выбрасывается конструктором, если входной параметр равен <c>null</c>.
        ///     </exception>
        /// <param name="xmlParser">Экземпляр парсера. Обязательный параметр.</param>
        public DeviceCalibrationInsSerializer(XmlParser xmlParser)
        {
            // The parser is required because every value below is read through it.
            this.xmlParser = xmlParser ?? throw new ArgumentNullException(nameof(xmlParser));
        }

        /// <summary>
        ///     Читает из XML-файла калибровочные параметры датчика и сохраняет их в
        ///     <paramref name="deviceCalibrationValues"/>.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        ///         Выбрасывается, если один из входных параметров равен <c>null</c>.
        ///     </exception>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        /// <param name="root">XML-файл с калибровочными данными.</param>
        /// <param name="deviceCalibrationValues">
        ///     Структура для хранения калибровочных параметров.
        /// </param>
        /// <param name="deviceName">Имя прибора.</param>
        /// <param name="needSerializeTemperatureCalibration">
        ///     Флаг необходимости сериализации таблицы градуировки термоуравнения.
        /// </param>
        public void Deserialize(
            XmlElement root,
            DeviceCalibrationValues deviceCalibrationValues,
            string deviceName,
            bool needSerializeTemperatureCalibration)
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

            // The device section is looked up as a direct child of root by its name. Every section
            // below is read relative to it.
            var deviceElement = root[deviceName];
            if (deviceElement == null)
            {
                throw new SerializerException(missingItem + deviceName);
            }

            // Each step writes straight into deviceCalibrationValues. If a later step throws, the
            // earlier steps' values stay applied.
            DeserializeFilterTimeConstants(deviceElement, deviceCalibrationValues);
            DeserializeZeros(deviceElement, deviceCalibrationValues);
            DeserializeAmplitudes(deviceElement, deviceCalibrationValues);
            DeserializeWarps(deviceElement, deviceCalibrationValues);

            // When the flag is false, the temperature polynomials, degree and table in
            // deviceCalibrationValues are left as they were.
            if (needSerializeTemperatureCalibration)
            {
                DeserializeTemperatureCalibrationValues(deviceElement, deviceCalibrationValues);
            }

            // The Verticals section fills the vertical orientation and the Vizirs section fills
            // the horizontal one. Both sections are required.
            DeserializeRelativeBearing(
                deviceElement,
                deviceCalibrationValues.RelativeBearings.Vertical,
                verticalsName);
            DeserializeRelativeBearing(
                deviceElement,
                deviceCalibrationValues.RelativeBearings.Horizontal,
                vizirsName);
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
            // Only the per-axis constants XRCTau, YRCTau and ZRCTau and the common RCTau are read
            // here, and there is no presence check. A missing entry falls back to the 0f argument.
            deviceCalibrationValues.CommonFilterTimeConstant = this.xmlParser.Parse<float>(
                deviceElement,
                rCTauName,
                0f, false);
            deviceCalibrationValues.CurrentX.FilterTimeConstant = this.xmlParser.Parse<float>(
                deviceElement,
                xRcTauName,
                0f, false);
            deviceCalibrationValues.CurrentY.FilterTimeConstant = this.xmlParser.Parse<float>(
                deviceElement,
                yRcTauName,
                0f, false);
            deviceCalibrationValues.CurrentZ.FilterTimeConstant = this.xmlParser.Parse<float>(
                deviceElement,
                zRcTauName,
                0f, false);
        }

        /// <summary>
        ///     Чтение из XML-файла данных о нуле координат.
        /// </summary>
        /// <param name="deviceElement">Элемент XML-файла для датчика.</param>
        /// <param name="deviceCalibrationValues">
        ///     Структура для хранения параметров коррекции нуля координат.
        /// </param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializeZeros(XmlElement deviceElement, DeviceCalibrationValues deviceCalibrationValues)
        {
            // The Zeros section is required, but its X, Y and Z entries are not checked
            // individually.
            var zerosElement = deviceElement[zerosName];
            if (zerosElement == null)
            {
                throw new SerializerException(missingItem + zerosName);
            }

            deviceCalibrationValues.Zeros.X = this.xmlParser.Parse<float>(zerosElement, xName, default,  false);
            deviceCalibrationValues.Zeros.Y = this.xmlParser.Parse<float>(zerosElement, yName, default,  false);
            deviceCalibrationValues.Zeros.Z = this.xmlParser.Parse<float>(zerosElement, zName, default,  false);
        }

        /// <summary>
        ///     Чтение из XML-файла данных об амплитудах.
        /// </summary>
        /// <param name="deviceElement">Элемент XML-файла для датчика.</param>
        /// <param name="deviceCalibrationValues">
        ///     Структура для хранения корректирующих коэффициентов чувствительности.
        /// </param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializeAmplitudes(XmlElement deviceElement, DeviceCalibrationValues deviceCalibrationValues)
        {
            var amplitudesElement = deviceElement[amplitudesName];
            if (amplitudesElement == null)
            {
                throw new SerializerException(missingItem + amplitudesName);
            }

            // Both the Positive and the Negative child are required. A missing Negative child
            // still leaves the Positive values already written.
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
            // The parameter is reused to hold the direction child, so after this line it no longer
            // points at the Amplitudes element.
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
        private void DeserializeWarps(XmlElement deviceElement, DeviceCalibrationValues deviceCalibrationValues)
        {
            var warpsElement = deviceElement[warpsName];
            if (warpsElement == null)
            {
                throw new SerializerException(missingItem + warpsName);
            }

            // Alpha and Beta are required. The Beta element is looked up under the name held in
            // betaName, which differs from the one used by the rotation-angle format.
            DeserializeAlphaOrBeta(warpsElement, deviceCalibrationValues.Warps.Alpha, alphaName);
            DeserializeAlphaOrBeta(warpsElement, deviceCalibrationValues.Warps.Beta, betaName);

            // The Delta block is optional in this format. When it is absent, CommonDelta and the
            // Deltas matrix keep their previous values.
            var deltaElement = deviceElement[warpsName][deltaName];
            if (deltaElement != null)
            {
                deviceCalibrationValues.CommonDelta = this.xmlParser.Parse<float>(deltaElement, dName, default,  false);
                // The entry names are built as d + upper-case axis + lower-case axis, for example
                // "dXy" for DeltaX.Y. The diagonal entries dXx, dYy and dZz pass 1 as the fallback
                // argument, and the off-diagonal entries pass the default of 0.
                deviceCalibrationValues.Deltas.DeltaX.X = this.xmlParser.Parse<float>(deltaElement, dName + xName + xSmallName, 1,
                    false);
                deviceCalibrationValues.Deltas.DeltaX.Y = this.xmlParser.Parse<float>(deltaElement, dName + xName + ySmallName, default,
                    false);
                deviceCalibrationValues.Deltas.DeltaX.Z = this.xmlParser.Parse<float>(deltaElement, dName + xName + zSmallName, default,
                    false);
                deviceCalibrationValues.Deltas.DeltaY.X = this.xmlParser.Parse<float>(deltaElement, dName + yName + xSmallName, default,
                    false);
                deviceCalibrationValues.Deltas.DeltaY.Y = this.xmlParser.Parse<float>(deltaElement, dName + yName + ySmallName, 1,
                    false);
                deviceCalibrationValues.Deltas.DeltaY.Z = this.xmlParser.Parse<float>(deltaElement, dName + yName + zSmallName, default,
                    false);
                deviceCalibrationValues.Deltas.DeltaZ.X = this.xmlParser.Parse<float>(deltaElement, dName + zName + xSmallName, default,
                    false);
                deviceCalibrationValues.Deltas.DeltaZ.Y = this.xmlParser.Parse<float>(deltaElement, dName + zName + ySmallName, default,
                    false);
                deviceCalibrationValues.Deltas.DeltaZ.Z = this.xmlParser.Parse<float>(deltaElement, dName + zName + zSmallName, 1,
                    false);
            }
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
        ///     Чтение из XML-файла коэффициентов термоуравнения.
        /// </summary>
        /// <param name="deviceElement">Элемент XML-файла для датчика.</param>
        /// <param name="deviceCalibrationValues">
        ///     Структура для хранения табилиц градуировки термоуравнения.
        /// </param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializeTemperatureCalibrationValues(
            XmlElement deviceElement,
            DeviceCalibrationValues deviceCalibrationValues)
        {
            // The Temperature section is required whenever this method runs, even though its
            // CalculateCoeffs child is optional.
            var element = deviceElement[temperatureName];
            if (element == null)
            {
                throw new SerializerException(missingItem + temperatureName);
            }

            // Rows are merged across the X, Y and Z tables by their temperature key. Each
            // coordinate's pass fills its own field of a shared row.
            var tempCalibrationDictionary = new Dictionary<double, DeviceTemperatureRow>();

            // If CalculateCoeffs is absent, TemperaturePolynomDegree keeps its previous value.
            element = deviceElement[temperatureName][calculateCoeffsName];
            if (element != null)
            {
                deviceCalibrationValues.TemperaturePolynomDegree = this.xmlParser.Parse<int>(
                    element,
                    degreeName,
                    0, false);
            }

            // The X, Y and Z children are all required. The order only affects which pass creates
            // a shared row first.
            DeserializeTemperatureCalibrationTable(
                deviceElement,
                tempCalibrationDictionary,
                deviceCalibrationValues.TemperatureCalibrationResult.X,
                xName);
            DeserializeTemperatureCalibrationTable(
                deviceElement,
                tempCalibrationDictionary,
                deviceCalibrationValues.TemperatureCalibrationResult.Y,
                yName);
            DeserializeTemperatureCalibrationTable(
                deviceElement,
                tempCalibrationDictionary,
                deviceCalibrationValues.TemperatureCalibrationResult.Z,
                zName);

            // The table is replaced only after all three coordinates have been read. If one of
            // them throws, the old table is kept.
            deviceCalibrationValues.TemperatureCalibrationTable.Clear();
            deviceCalibrationValues.TemperatureCalibrationTable.AddRange(tempCalibrationDictionary.Values);
        }

        /// <summary>
        ///     Читает из XML-файла таблицу градуировки термо-уравнения.
        /// </summary>
        /// <param name="deviceElement">Элемент XML-файла для датчика.</param>
        /// <param name="tempCalibrationDictionary">
        ///     Словарь с результатами градуировки термоуравнения.
        ///     Ключ - это хеш из значения температуры датчика и инструмента (температура тепловой камеры не учитывается).
        ///     Значение это строка таблицы градуировки.
        /// </param>
        /// <param name="coordinateTemperatureCorrectionData">
        ///     Коэффициенты полиномов для одной из координат.
        /// </param>
        /// <param name="coordinateName">Имя координаты.</param>
        /// <exception cref="SerializerException">
        ///     Выбрасывается, если в файле отсутствуют необходимые для работы с данными элементы.
        /// </exception>
        private void DeserializeTemperatureCalibrationTable(
            XmlElement deviceElement,
            Dictionary<double, DeviceTemperatureRow> tempCalibrationDictionary,
            TemperatureCorrectionData coordinateTemperatureCorrectionData,
            string coordinateName)
        {
            // The coordinate element is looked up under Temperature, which the caller has already
            // checked exists.
            var temperatureElement = deviceElement[temperatureName][coordinateName];
            if (temperatureElement == null)
            {
                throw new SerializerException(missingItem + coordinateName);
            }

            // Writes indices 0 to 3 of TempPolynomialConstants, so that array must hold at least
            // four elements.
            coordinateTemperatureCorrectionData.TempPolynomialConstants[0] =
                this.xmlParser.Parse<float>(temperatureElement, t0Name, 0f, false);
            coordinateTemperatureCorrectionData.TempPolynomialConstants[1] =
                this.xmlParser.Parse<float>(temperatureElement, t1Name, 0f, false);
            coordinateTemperatureCorrectionData.TempPolynomialConstants[2] =
                this.xmlParser.Parse<float>(temperatureElement, t2Name, 0f, false);
            coordinateTemperatureCorrectionData.TempPolynomialConstants[3] =
                this.xmlParser.Parse<float>(temperatureElement, t3Name, 0f, false);

            // A missing Calibration child is allowed. The polynomial constants are kept, and this
            // coordinate adds no rows.
            temperatureElement = temperatureElement[calibrationName];
            if (temperatureElement == null)
            {
                return;
            }

            // GetElementsByTagName matches Pair elements at any depth below Calibration, not only
            // direct children.
            foreach (XmlElement pairElement in temperatureElement.GetElementsByTagName(pairName))
            {
                var accelTemperature = this.xmlParser.Parse<float>(
                    pairElement,
                    accelerometerTemperatureName, 0f,false);
                var toolTemperature = this.xmlParser.Parse<float>(
                    pairElement,
                    deviceTemperatureName,
                    default, false);
                // A zero tool temperature is taken to mean that the DeviceTemperature entry is
                // absent, and the Temperature entry is read instead. A real reading of exactly 0
                // also takes this path.
                if (toolTemperature == 0)
                {
                    toolTemperature = this.xmlParser.Parse<float>(
                        pairElement,
                        temperatureName,
                        default,
                        false);
                }

                var temperatureCorrectionValue = this.xmlParser.Parse<float>(
                    pairElement,
                    valueName,
                    default,
                    false);

                // The heat-chamber temperature is not part of the key, so rows are always created
                // with it set to 0.
                var key = CalculateKey(accelTemperature, toolTemperature);
                if (!tempCalibrationDictionary.TryGetValue(key, out var deviceTemperatureRow))
                {
                    // A new row starts with only the temperatures filled in. Its X, Y and Z values
                    // are set as the coordinate passes reach it.
                    deviceTemperatureRow = new DeviceTemperatureRow
                    {
                        HeatChamberTemperature = 0d,
                        DeviceTemperature = accelTemperature,
                        ToolTemperature = toolTemperature
                    };
                    tempCalibrationDictionary.Add(key, deviceTemperatureRow);
                }

                TempCalibrationValuesCoordinateSetter(deviceTemperatureRow.TempCalibrationValues, coordinateName,
                    temperatureCorrectionValue);
            }
        }

        /// <summary>
        /// Only "X", "Y" and "Z" are matched. Any other name leaves the row unchanged.
        /// </summary>
        private static void TempCalibrationValuesCoordinateSetter(CoordinateValues tempCalibrationValues,
            string coordinateName, double value)
        {
            switch (coordinateName)
            {
                case xName:
                    tempCalibrationValues.X = value;
                    break;
                case yName:
                    tempCalibrationValues.Y = value;
                    break;
                case zName:
                    tempCalibrationValues.Z = value;
                    break;
            }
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
            // The coordinate element is required, but the four angle entries inside it are not
            // checked individually.
            XmlElement element = toolOrientationElement[coordinateName];
            if (element == null)
            {
                throw new SerializerException(missingItem + coordinateName);
            }

            // Right, Up, Left and Down map to Angle0, Angle90, Angle180 and Angle270 in that
            // order.
            var tempVal = this.xmlParser.Parse<float>(element, rightName, default, false);
            this.relativeBearingValuesSetter(orientationValues.Angle0, coordinateName, tempVal);

            tempVal = this.xmlParser.Parse<float>(element, upName, default, false);
            this.relativeBearingValuesSetter(orientationValues.Angle90, coordinateName, tempVal);

            tempVal = this.xmlParser.Parse<float>(element, leftName, default, false);
            this.relativeBearingValuesSetter(orientationValues.Angle180, coordinateName, tempVal);

            tempVal = this.xmlParser.Parse<float>(element, downName, default, false);
            this.relativeBearingValuesSetter(orientationValues.Angle270, coordinateName, tempVal);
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

        /// <summary>
        /// Linear combination of the two temperatures using the weights at the top of the class.
        /// For example, 10 and 30 give 10 * 3 + 30 * 23 = 720.
        /// </summary>
        private static double CalculateKey(double accelTemperature, double toolTemperature)
        {
            return accelTemperature * accelTemperatureHashConst + toolTemperature * toolTemperatureHashConst;
        }

        private const string rCTauName = "RCTau";
        private const string xRcTauName = "XRCTau";
        private const string yRcTauName = "YRCTau";
        private const string zRcTauName = "ZRCTau";
        private const string zerosName = "Zeros";
        private const string xName = "X";
        private const string yName = "Y";
        private const string zName = "Z";
        private const string amplitudesName = "Amplitudes";
        private const string positiveName = "Positive";
        private const string negativeName = "Negative";
        private const string warpsName = "Warps";
        private const string alphaName = "Alpha";
        private const string betaName = "Betta";
        private const string deltaName = "Delta";
        private const string dName = "d";
        private const string xSmallName = "x";
        private const string ySmallName = "y";
        private const string zSmallName = "z";
        private const string temperatureName = "Temperature";
        private const string calculateCoeffsName = "CalculateCoeffs";
        private const string degreeName = "Degree";
        private const string t0Name = "T0";
        private const string t1Name = "T1";
        private const string t2Name = "T2";
        private const string t3Name = "T3";
        private const string calibrationName = "Calibration";
        private const string pairName = "Pair";
        private const string accelerometerTemperatureName = "AxelerometerTemperature";
        private const string deviceTemperatureName = "DeviceTemperature";
        private const string valueName = "Value";
        private const string leftName = "Left";
        private const string rightName = "Right";
        private const string zeroName = "0";
        private const string verticalsName = "Verticals";
        private const string vizirsName = "Vizirs";
        private const string upName = "Up";
        private const string downName = "Down";
    }
}
