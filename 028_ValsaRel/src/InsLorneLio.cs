/*
 * Holds calibration coefficients for a three-axis accelerometer set and a three-axis ferrozond
 * set, reads them from either a line-based text file or an XML document, and turns raw sensor
 * readings into zenith, vizir and azimuth angles. Load sends names ending in .ins to the XML
 * reader and every other name to the text reader; both readers fill the same public and internal
 * fields and throw on missing or malformed data. BuildMinTar copies those fields into a MinTar11,
 * taking each sensor's alignment matrix either from the six warp angles or from a Delta block read
 * from XML. The static CalcAnglesAndSensors takes that MinTar11, one set of six readings and a
 * temperature, and does the conversion, so a caller loads once, builds once and then calculates
 * per sample.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace ValsaRel
{
    /// <summary>
    /// Предоставляет перегрузки и методы для чтения и записи файлов ИНС Карс-ар.
    /// </summary>
    internal class InsLorneLio
    {
        /// <summary>
        /// Equals 180/π; CalcAnglesAndSensors multiplies radians by it to report angles in degrees.
        /// </summary>
        private const double RadToGrad = 57.29577951308232;
        private const string clbFileExtension = ".clb";
        private const string insFileExtension = ".ins";
        private const string elementAbsentMessage = "Отсутствует элемент";
        private const string driftmeterName = "Driftmeter";
        private const string summaryName = "Summary";
        private const string serialName = "Serial";
        private const string dateName = "Date";
        private const string anglesName = "Angles";
        private const string vizirOffsetName = "VizirOffset";
        private const string axelerometersName = "Axelerometers";
        private const string ferrozondsName = "Ferrozonds";
        private const string zerosName = "Zeros";
        private const string amplitudesName = "Amplitudes";
        private const string positiveName = "Positive";
        private const string negativeName = "Negative";
        private const string warpsName = "Warps";
        private const string alphaName = "Alpha";
        private const string bettaName = "Betta";
        private const string deltaName = "Delta";
        private const string temperatureName = "Temperature";

        /// <summary>
        /// Провайдер данных для парсинга.
        /// </summary>
        private static readonly NumberFormatInfo NFI;

        /// <summary>
        /// Серийный номер прибора.
        /// </summary>
        public ushort Serial;

        /// <summary>
        /// Дата изготовления прибора.
        /// </summary>
        public DateTime Date;

        /// <summary>
        /// Four coefficients give a cubic in temperature, evaluated by CalcTA; CalcAnglesAndSensors
        /// also accepts ferrozond correction arrays only when each has exactly this length.
        /// </summary>
        private const int temperatureCoeffsSize = 4;

        #region Коэффициенты акселерометров и преобразователей ФИУ

        /// <summary>
        /// Нулевой сигнал канала X акселерометров.
        /// </summary>
        internal float ZeroAX;

        /// <summary>
        /// Нулевой сигнал канала Y акселерометров.
        /// </summary>
        internal float ZeroAY;

        /// <summary>
        /// Нулевой сигнал канала Z акселерометров.
        /// </summary>
        internal float ZeroAZ;

        /// <summary>
        /// Амплитуда положительного сигнала канала X акселерометров.
        /// </summary>
        internal float AmplitudePositiveAX;

        /// <summary>
        /// Амплитуда положительного сигнала канала Y акселерометров.
        /// </summary>
        internal float AmplitudePositiveAY;

        /// <summary>
        /// Амплитуда положительного сигнала канала Z акселерометров.
        /// </summary>
        internal float AmplitudePositiveAZ;

        /// <summary>
        /// Амплитуда отрицательного сигнала канала X акселерометров.
        /// </summary>
        internal float AmplitudeNegativeAX;

        /// <summary>
        /// Амплитуда отрицательного сигнала канала Y акселерометров.
        /// </summary>
        internal float AmplitudeNegativeAY;

        /// <summary>
        /// Амплитуда отрицательного сигнала канала Z акселерометров.
        /// </summary>
        internal float AmplitudeNegativeAZ;

        /// <summary>
        /// Угол Альфа X акселерометров.
        /// </summary>
        internal float WarpAlphaAX;

        /// <summary>
        /// Угол Альфа Y акселерометров.
        /// </summary>
        internal float WarpAlphaAY;

        /// <summary>
        /// Угол Альфа Z акселерометров.
        /// </summary>
        internal float WarpAlphaAZ;

        /// <summary>
        /// Угол Бетта X акселерометров.
        /// </summary>
        internal float WarpBettaAX;

        /// <summary>
        /// Угол Бетта Y акселерометров.
        /// </summary>
        internal float WarpBettaAY;

        /// <summary>
        /// Угол Бетта Z акселерометров.
        /// </summary>
        internal float WarpBettaAZ;

        /// <summary>
        /// Filled only by LoadFromINS when the accelerometer Warps element has a Delta child;
        /// BuildMinTar uses it only when called with settingDeltaA false and
        /// IsAxelerometersDeltaSet true.
        /// </summary>
        private DeltaCoefficients axelerometersDelta;

        #endregion

        #region Коэффициенты ферозондов и преобразователей ФПУ

        /// <summary>
        /// Нулевой сигнал канала X преобразователей ФПУ.
        /// </summary>
        internal float ZeroFX;

        /// <summary>
        /// Нулевой сигнал канала Y преобразователей ФПУ.
        /// </summary>
        internal float ZeroFY;

        /// <summary>
        /// Нулевой сигнал канала Z преобразователей ФПУ.
        /// </summary>
        internal float ZeroFZ;

        /// <summary>
        /// Амплитуда положительного сигнала канала X преобразователей ФПУ.
        /// </summary>
        internal float AmplitudePositiveFX;

        /// <summary>
        /// Амплитуда положительного сигнала канала Y преобразователей ФПУ.
        /// </summary>
        internal float AmplitudePositiveFY;

        /// <summary>
        /// Амплитуда положительного сигнала канала Z преобразователей ФПУ.
        /// </summary>
        internal float AmplitudePositiveFZ;

        /// <summary>
        /// Амплитуда отрицательного сигнала канала X преобразователей ФПУ.
        /// </summary>
        internal float AmplitudeNegativeFX;

        /// <summary>
        /// Амплитуда отрицательного сигнала канала Y преобразователей ФПУ.
        /// </summary>
        internal float AmplitudeNegativeFY;

        /// <summary>
        /// Амплитуда отрицательного сигнала канала Z преобразователей ФПУ.
        /// </summary>
        internal float AmplitudeNegativeFZ;

        /// <summary>
        /// Угол Альфа X преобразователей ФПУ.
        /// </summary>
        internal float WarpAlphaFX;

        /// <summary>
        /// Угол Альфа Y преобразователей ФПУ.
        /// </summary>
        internal float WarpAlphaFY;

        /// <summary>
        /// Угол Альфа Z преобразователей ФПУ.
        /// </summary>
        internal float WarpAlphaFZ;

        /// <summary>
        /// Угол Бетта X преобразователей ФПУ.
        /// </summary>
        internal float WarpBettaFX;

        /// <summary>
        /// Угол Бетта Y преобразователей ФПУ.
        /// </summary>
        internal float WarpBettaFY;

        /// <summary>
        /// Угол Бетта Z преобразователей ФПУ.
        /// </summary>
        internal float WarpBettaFZ;

        /// <summary>
        /// Filled only by LoadFromINS when the ferrozond Warps element has a Delta child;
        /// BuildMinTar uses it only when called with settingDeltaF false and IsFerrozondsDeltaSet
        /// true.
        /// </summary>
        private DeltaCoefficients ferrozondsDelta;

        #endregion

        /// <summary>
        /// Смещение визира.
        /// </summary>
        internal float VizirOffset;

        // Формат даты. Вся работа идет в России, так что используем соответствующий формат
        private const string DateFormat = "dd.MM.yyyy";

        /// <summary>
        /// Возвращает или задает используемую кодировку при загрузке или сохранении текстовой информации.
        /// </summary>
        internal Encoding CurrentEncoding { get; set; }

        /// <summary>
        /// Инициализирует статические данные класса.
        /// </summary>
        static InsLorneLio()
        {
            // Shared by the text parser and the XML attribute parser, so both read numbers with a
            // dot as decimal separator, whatever the current culture uses.
            NFI = new NumberFormatInfo();
            NFI.NumberDecimalSeparator = ".";
            // Empty group separators are set so no culture-specific grouping character is expected
            // in the parsed numbers.
            NFI.PercentGroupSeparator = NFI.CurrencyGroupSeparator = NFI.NumberGroupSeparator = string.Empty;
        }

        /// <summary>
        /// Возвращает или задает значение, указывающее на то, загружен ли блок, описывающий
        /// оценку трехгранника возможных акселерометров.
        /// </summary>
        internal bool IsAxelerometersDeltaSet { get; private set; }

        /// <summary>
        /// Возвращает или задает значение, указывающее на то, загружен ли блок, описывающий
        /// оценку трехгранника возможных ферозондов.
        /// </summary>
        internal bool IsFerrozondsDeltaSet { get; private set; }

        #region Температурные коэффициенты

        /// <summary>
        /// Температурные коэффициенты по оси X акселерометров.
        /// </summary>
        internal readonly float[] TemperatureAX = new float[temperatureCoeffsSize];

        /// <summary>
        /// Температурные коэффициенты по оси Y акселерометров.
        /// </summary>
        internal readonly float[] TemperatureAY = new float[temperatureCoeffsSize];

        /// <summary>
        /// Температурные коэффициенты по оси Z акселерометров.
        /// </summary>
        internal readonly float[] TemperatureAZ = new float[temperatureCoeffsSize];

        #endregion

        /// <summary>
        /// Конструктор класса.
        /// Инициализирция значений по умолчанию.        
        /// </summary>
        internal InsLorneLio()
        {
            // Code page 866 is the fallback LoadFromCLB uses when GetStreamEncoding detects no
            // encoding; a caller may replace it before loading.
            CurrentEncoding = Encoding.GetEncoding(866);
            IsAxelerometersDeltaSet = false;
            IsFerrozondsDeltaSet = false;
        }

        /// <summary>
        /// Loads at construction, so any exception from Load, such as a missing file or a malformed
        /// file, propagates out of the constructor.
        /// </summary>
        internal InsLorneLio(string FileAddress)
            : this()
        {
            Load(FileAddress);
        }

        /// <summary>
        /// Загружает файл ИНС из потока. 
        /// </summary>
        /// <param name="streamData">Поток содержимого файла (открыт из файла).</param>
        /// <returns>Загруженные данные ИНС.</returns>
        internal static InsLorneLio FromINSData(Stream streamData)
        {
            // The stream must hold a document whose root element is Driftmeter; the stream is not
            // closed here.
            InsLorneLio result = new InsLorneLio();
            result.LoadFromINS(streamData);
            return result;
        }

        /// <summary>
        /// Загружает файл ИНС из потока.
        /// </summary>
        /// <param name="streamData">Поток данных файла.</param>
        /// <returns>Загруженные данные.</returns>
        internal static InsLorneLio FromCLBData(Stream streamData)
        {
            // The stream must be seekable, because GetStreamEncoding sets Position to sniff the
            // first bytes and then restores it.
            InsLorneLio result = new InsLorneLio();
            result.LoadFromCLB(streamData);
            return result;
        }

        /// <summary>
        /// Формирует объект для расчета тяготения в заданной точке из объекта файла ИНС.
        /// </summary>
        /// <param name="settingDeltaA">Значение, указывающее будет ли
        /// трехгранник оси X акселерометров ГИД установлен к исходным углам. 
        /// Если чтение из файла объект не установился, то параметр игнорируется.
        /// </param>
        /// <param name="settingDeltaF">Значение, указывающее будет ли
        /// трехгранник оси X ферозондов устанавливается к исходным углам. 
        /// Если чтение из файла объект не установился, то параметр игнорируется.
        /// </param>
        /// <returns>Объект, с данными для расчета тяготения.</returns>
        public MinTar11 BuildMinTar(bool settingDeltaA = true, bool settingDeltaF = true)
        {
            // The loaded fields are copied rather than referenced, so later loads into this object
            // do not change a MinTar11 already built.
            MinTar11 minTar = new MinTar11();
            minTar.Init();

            // The vizir offset is stored in degrees and converted to radians here; for example 90
            // becomes about 1.5708.
            minTar.df = (float)(VizirOffset * Math.PI / 180.0);
            TemperatureAX.CopyTo(minTar.tcoeffsX, 0);
            TemperatureAY.CopyTo(minTar.tcoeffsY, 0);
            TemperatureAZ.CopyTo(minTar.tcoeffsZ, 0);

            minTar.A.x0 = ZeroAX;
            minTar.A.y0 = ZeroAY;
            minTar.A.z0 = ZeroAZ;

            minTar.A.ax_m = AmplitudeNegativeAX;
            minTar.A.ay_m = AmplitudeNegativeAY;
            minTar.A.az_m = AmplitudeNegativeAZ;

            minTar.A.ax_p = AmplitudePositiveAX;
            minTar.A.ay_p = AmplitudePositiveAY;
            minTar.A.az_p = AmplitudePositiveAZ;

            // The angle-derived matrix is used when the caller asks for it or when no Delta block
            // was read; LoadFromCLB never sets the flag, so text-loaded data always takes this
            // branch unless an earlier XML load on the same object set it.
            if (settingDeltaA || !IsAxelerometersDeltaSet)
            {
                SetDelta(ref minTar.A, WarpAlphaAX, WarpAlphaAY, WarpAlphaAZ, WarpBettaAX, WarpBettaAY, WarpBettaAZ);
            }
            else
            {
                SetDelta(ref minTar.A, axelerometersDelta);
            }

            minTar.F.x0 = ZeroFX;
            minTar.F.y0 = ZeroFY;
            minTar.F.z0 = ZeroFZ;

            minTar.F.ax_m = AmplitudeNegativeFX;
            minTar.F.ay_m = AmplitudeNegativeFY;
            minTar.F.az_m = AmplitudeNegativeFZ;

            minTar.F.ax_p = AmplitudePositiveFX;
            minTar.F.ay_p = AmplitudePositiveFY;
            minTar.F.az_p = AmplitudePositiveFZ;

            // Same choice as for the accelerometers, driven by settingDeltaF and
            // IsFerrozondsDeltaSet.
            if (settingDeltaF || !IsFerrozondsDeltaSet)
            {
                SetDelta(ref minTar.F, WarpAlphaFX, WarpAlphaFY, WarpAlphaFZ, WarpBettaFX, WarpBettaFY, WarpBettaFZ);
            }
            else
            {
                SetDelta(ref minTar.F, ferrozondsDelta);
            }

            return minTar;
        }

        /// <summary>
        /// Splits the text after the first colon on whitespace and parses each token as a float,
        /// returning how many leading tokens parsed. Commas are turned into dots first, so "Нули:
        /// 0,5 1.2 -3" yields three values 0.5, 1.2 and -3 and returns 3. It returns 0 with a null
        /// Output when the line has no colon or ends with it. On the first bad token it returns
        /// that token's index, leaving Output at full token count with zeros from that position on.
        /// </summary>
        private static int Parse(string Line, out float[] Output)
        {
            Output = null;
            int i = Line.IndexOf(':');
            // A colon as the last character leaves nothing to parse, which is treated the same as
            // no colon.
            if (i < 0 || i == Line.Length - 1)
            {
                return 0;
            }

            // A null separator array splits on whitespace, and empty entries are dropped so
            // repeated spaces do not create empty tokens.
            string[] Values = Line.Substring(i + 1).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            Output = new float[Values.Length];

            float d;
            for (int j = 0; j < Output.Length; j++)
            {
                if (!float.TryParse(Values[j].Replace(',', '.'), NumberStyles.Any, NFI, out d))
                {
                    return j;
                }

                Output[j] = d;
            }

            return Output.Length;
        }

        /// <summary>
        /// Загружает данные из файла.
        /// </summary>
        /// <param name="fileAddress">Имя файла.</param>
        /// <exception cref="System.ArgumentNullException">Если имя файла не указано.</exception>
        public void Load(string fileAddress)
        {
            // Only null is rejected here; an empty or missing path fails in the FileStream
            // constructor.
            if (fileAddress == null)
            {
                throw new ArgumentNullException("fileAddress");
            }

            try
            {
                using (FileStream fileStream = new FileStream(fileAddress, FileMode.Open, FileAccess.Read))
                {
                    // The extension test is case-sensitive, so a name ending in ".INS" goes to the
                    // text reader.
                    if (fileAddress.EndsWith(insFileExtension))
                    {
                        LoadFromINS(fileStream);
                        return;
                    }

                    LoadFromCLB(fileStream);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads the text calibration format line by line into the fields. Expected order is an
        /// accelerometer header with six value lines, a magnetometer header with six value lines,
        /// then the vizir offset and three temperature lines, in total sixteen counted lines. Lines
        /// may contain the serial number and the date anywhere. Any section header that arrives
        /// while the current section has a partial count throws, and a final count other than
        /// sixteen throws.
        /// </summary>
        private void LoadFromCLB(Stream fileData)
        {
            // The detected encoding wins over CurrentEncoding; CurrentEncoding is used only when
            // detection returns null.
            Encoding encoding = GetStreamEncoding(fileData);
            if (encoding == null)
            {
                encoding = CurrentEncoding;
            }

            // The reader is not disposed here, so the caller's stream stays open after loading.
            StreamReader streamReader = new StreamReader(fileData, encoding);
            int totalCount = 0;
            // Starting at 6 makes the first line switch the state to Other with a zero count, the
            // same path taken after a sensor section reaches its six lines.
            int sectionCount = 6;
            float[] values = null;
            // Misalignment angles collected across a section's lines: X and Z lines give an alpha
            // and a betta value, the Y line gives a single value. They are shared by both sensor
            // sections and copied into fields only when a section reaches six lines.
            float[] warpsX = new float[2];
            float[] warpsY = new float[1];
            float[] warpsZ = new float[2];
            SectionType sectionType = SectionType.None;
            string line;
            while ((line = streamReader.ReadLine()) != null)
            {
                // A line mentioning the device word takes its serial from its trailing digits. For
                // "Прибор № 123" the scan stops before '1' and "123" parses to 123; with no
                // trailing digits or a value above 65535 TryParse fails and Serial keeps its
                // previous value.
                if (line.IndexOf("прибор", StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    // An empty trim array trims whitespace, so trailing spaces do not hide the
                    // digits.
                    line = line.TrimEnd(new char[0]);
                    int digitsStart = line.Length;
                    while (digitsStart > 0 && char.IsDigit(line[digitsStart - 1]))
                    {
                        digitsStart--;
                    }

                    ushort serial;
                    if (ushort.TryParse(line.Substring(digitsStart), out serial))
                    {
                        Serial = serial;
                    }
                }
                else
                {
                    // Every other line is tried as a date, first in dd.MM.yyyy and then in any
                    // format the current culture accepts; each line that parses overwrites Date,
                    // so the last such line wins.
                    DateTime date;
                    if (DateTime.TryParseExact(line, DateFormat, null, DateTimeStyles.None, out date))
                    {
                        Date = date;
                    }
                    else if (DateTime.TryParse(line, out date))
                    {
                        Date = date;
                    }
                }

                // After a sensor section's sixth line the next line moves the state to Other with
                // a zero count, so the header check below sees zero and passes. Other lines read
                // before a sensor header leave a positive count there and make it throw.
                if (sectionCount == 6 && sectionType != SectionType.Other)
                {
                    sectionType = SectionType.Other;
                    sectionCount = 0;
                }

                if (Regex.IsMatch(line, "Акселерометры"))
                {
                    // A positive count below six means the previous sensor section stopped early;
                    // a header following counted Other lines also throws here.
                    if (sectionCount != 16 && sectionCount > 0)
                    {
                        throw new InvalidCLBException("Секция перед 'Акселерометры' не дочитана");
                    }

                    sectionCount = 0;
                    sectionType = SectionType.Accelerometer;
                    // The header line carries no values, so the switch below is skipped for it.
                    continue;
                }

                if (Regex.IsMatch(line, "Магнитометры"))
                {
                    if (sectionCount != 16 && sectionCount > 0)
                    {
                        throw new InvalidCLBException("Секция перед 'Акселерометры' не дочитана");
                    }

                    sectionCount = 0;
                    sectionType = SectionType.Magnetometer;
                    continue;
                }

                switch (sectionType)
                {
                    case SectionType.Accelerometer:
                    case SectionType.Magnetometer:
                        // Each value line is matched by its label and must parse to exactly three
                        // numbers; for example two numbers, four numbers, or a bad second token
                        // all throw.
                        if (Regex.IsMatch(line, "Нули\\s*:"))
                        {
                            if (Parse(line, out values) != 3)
                            {
                                throw new InvalidCLBException("Нули: неверное число параметров");
                            }

                            if (sectionType == SectionType.Accelerometer)
                            {
                                ZeroAX = values[0];
                                ZeroAY = values[1];
                                ZeroAZ = values[2];
                            }
                            else
                            {
                                ZeroFX = values[0];
                                ZeroFY = values[1];
                                ZeroFZ = values[2];
                            }

                            totalCount++;
                            sectionCount++;
                        }
                        else if (Regex.IsMatch(line, "Амплитуды\\+\\s*:"))
                        {
                            if (Parse(line, out values) != 3)
                            {
                                throw new InvalidCLBException("Амплитуды+: неверное число параметров");
                            }

                            if (sectionType == SectionType.Accelerometer)
                            {
                                AmplitudePositiveAX = values[0];
                                AmplitudePositiveAY = values[1];
                                AmplitudePositiveAZ = values[2];
                            }
                            else
                            {
                                AmplitudePositiveFX = values[0];
                                AmplitudePositiveFY = values[1];
                                AmplitudePositiveFZ = values[2];
                            }

                            totalCount++;
                            sectionCount++;
                        }
                        else if (Regex.IsMatch(line, "Амплитуды-\\s*:"))
                        {
                            if (Parse(line, out values) != 3)
                            {
                                throw new InvalidCLBException("Амплитуды-: неверное число параметров");
                            }

                            if (sectionType == SectionType.Accelerometer)
                            {
                                AmplitudeNegativeAX = values[0];
                                AmplitudeNegativeAY = values[1];
                                AmplitudeNegativeAZ = values[2];
                            }
                            else
                            {
                                AmplitudeNegativeFX = values[0];
                                AmplitudeNegativeFY = values[1];
                                AmplitudeNegativeFZ = values[2];
                            }

                            totalCount++;
                            sectionCount++;
                        }
                        else if (Regex.IsMatch(line, "Несоосности X\\s*:"))
                        {
                            if (Parse(line, out values) != 2)
                            {
                                throw new InvalidCLBException("Несоосности X: неверное число параметров");
                            }

                            Array.Copy(values, warpsX, 2);
                            totalCount++;
                            sectionCount++;
                        }
                        else if (Regex.IsMatch(line, "Y\\s*:"))
                        {
                            if (Parse(line, out values) != 1)
                            {
                                throw new InvalidCLBException("Несоосности Y: неверное число параметров");
                            }

                            Array.Copy(values, warpsY, 1);
                            totalCount++;
                            sectionCount++;
                        }
                        else if (Regex.IsMatch(line, "Z\\s*:"))
                        {
                            if (Parse(line, out values) != 2)
                            {
                                throw new InvalidCLBException("Несоосности Z: неверное число параметров");
                            }

                            Array.Copy(values, warpsZ, 2);
                            totalCount++;
                            sectionCount++;
                        }

                        // Counting is by matching lines, not distinct labels, so a repeated line
                        // also counts toward six; the warp fields are assigned once the count
                        // reaches exactly six.
                        if (sectionCount != 6)
                        {
                            break;
                        }

                        // Alpha comes from the first value and betta from the second for X and Z;
                        // the single Y value is written to both WarpAlpha and WarpBetta for Y.
                        if (sectionType == SectionType.Accelerometer)
                        {
                            WarpAlphaAX = warpsX[0];
                            WarpAlphaAY = warpsY[0];
                            WarpAlphaAZ = warpsZ[0];
                            WarpBettaAX = warpsX[1];
                            WarpBettaAY = warpsY[0];
                            WarpBettaAZ = warpsZ[1];
                        }
                        else
                        {
                            WarpAlphaFX = warpsX[0];
                            WarpAlphaFY = warpsY[0];
                            WarpAlphaFZ = warpsZ[0];
                            WarpBettaFX = warpsX[1];
                            WarpBettaFY = warpsY[0];
                            WarpBettaFZ = warpsZ[1];
                        }

                        break;
                    case SectionType.Other:
                        if (Regex.IsMatch(line, "Смещ\\.визира\\s*:"))
                        {
                            if (Parse(line, out values) != 1)
                            {
                                throw new InvalidCLBException("Смещ.визира: неверное число параметров");
                            }

                            VizirOffset = values[0];
                            totalCount++;
                            sectionCount++;
                        }
                        else if (Regex.IsMatch(line, "Темп\\. коэф\\. X\\s*:"))
                        {
                            if (Parse(line, out values) == 0)
                            {
                                throw new InvalidCLBException("Темп.коэф. X: неверное число параметров");
                            }

                            if (values.Length > TemperatureAX.Length)
                            {
                                throw new InvalidCLBException(string.Format("Темп.коэф. X: указанная степень {0} не поддерживается", values.Length));
                            }

                            // The file lists the highest power first while CalcTA expects the
                            // constant term at index 0. For "0.001 0.02 0.3 4" the array becomes
                            // 4, 0.3, 0.02, 0.001, meaning 4 + 0.3T + 0.02T² + 0.001T³. With fewer
                            // than four numbers, the higher indices keep their earlier values.
                            Array.Reverse(values);
                            values.CopyTo(TemperatureAX, 0);
                            totalCount++;
                            sectionCount++;
                        }
                        else if (Regex.IsMatch(line, "Темп\\. коэф\\. Y\\s*:"))
                        {
                            if (Parse(line, out values) == 0)
                            {
                                throw new InvalidCLBException("Темп.коэф. Y: неверное число параметров");
                            }

                            if (values.Length > TemperatureAY.Length)
                            {
                                throw new InvalidCLBException(string.Format("Темп.коэф. Y: указанная степень {0} не поддерживается", values.Length));
                            }

                            Array.Reverse(values);
                            values.CopyTo(TemperatureAY, 0);
                            totalCount++;
                            sectionCount++;
                        }
                        else if (Regex.IsMatch(line, "Темп\\. коэф\\. Z\\s*:"))
                        {
                            if (Parse(line, out values) == 0)
                            {
                                throw new InvalidCLBException("Темп.коэф. Z: неверное число параметров");
                            }

                            if (values.Length > TemperatureAZ.Length)
                            {
                                throw new InvalidCLBException(string.Format("Темп.коэф. Z: указанная степень {0} не поддерживается", values.Length));
                            }

                            Array.Reverse(values);
                            values.CopyTo(TemperatureAZ, 0);
                            totalCount++;
                            sectionCount++;
                        }

                        break;
                }
            }

            // Sixteen is six accelerometer lines plus six magnetometer lines plus the vizir offset
            // and three temperature lines.
            if (totalCount != 16)
            {
                throw new InvalidCLBException("Недостаточно параметров");
            }
        }

        /// <summary>
        /// Reads up to 2048 bytes from the start of the stream and asks
        /// StringService.DetectEncoding to choose among Windows-1251, code page 866 and KOI8-R. The
        /// finally block puts Position back where it was, so the reader starts from the caller's
        /// position, not from zero.
        /// </summary>
        private Encoding GetStreamEncoding(Stream fileData)
        {
            long position = fileData.Position;
            try
            {
                byte[] buffer = new byte[2048];
                fileData.Position = 0L;
                int count = fileData.Read(buffer, 0, 2048);
                return StringService.DetectEncoding(buffer, 0, count, new Encoding[] { Encoding.GetEncoding(1251), Encoding.GetEncoding(866), Encoding.GetEncoding("koi8-r") });
            }
            finally
            {
                fileData.Position = position;
            }
        }

        /// <summary>
        /// Reads the XML format: a Driftmeter root with Summary, Angles, Axelerometers and
        /// Ferrozonds children, each value held in attributes. Required elements are checked one by
        /// one and a missing one throws SerializerException naming its path; missing attributes
        /// fall back to defaults. The optional Delta blocks set the matching flags that BuildMinTar
        /// consults.
        /// </summary>
        private void LoadFromINS(Stream fileData)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(fileData);
            XmlElement documentElement = xmlDocument.DocumentElement;
            // The comparison uses the local name, so a namespace prefix on the root does not
            // matter.
            if (documentElement == null || documentElement.LocalName != driftmeterName)
            {
                throw new SerializerException("Не известный формат файла");
            }

            ParseSummary(documentElement[summaryName], summaryName);
            ParseViziroffset(documentElement[anglesName], anglesName);
            // The element indexer returns the first child with that name; the joined names, such
            // as "Axelerometers Zeros", only serve as the path in the error message.
            ParseXYZ(documentElement[axelerometersName][zerosName], string.Join(" ", new string[] { axelerometersName, zerosName }), ref ZeroAX, ref ZeroAY, ref ZeroAZ);
            ParseXYZ(documentElement[axelerometersName][amplitudesName][positiveName], string.Join(" ", new string[] { axelerometersName, amplitudesName, positiveName }), ref AmplitudePositiveAX, ref AmplitudePositiveAY, ref AmplitudePositiveAZ);
            ParseXYZ(documentElement[axelerometersName][amplitudesName][negativeName], string.Join(" ", new string[] { axelerometersName, amplitudesName, negativeName }), ref AmplitudeNegativeAX, ref AmplitudeNegativeAY, ref AmplitudeNegativeAZ);
            ParseXYZ(documentElement[axelerometersName][warpsName][alphaName], string.Join(" ", new string[] { axelerometersName, warpsName, alphaName }), ref WarpAlphaAX, ref WarpAlphaAY, ref WarpAlphaAZ);
            ParseXYZ(documentElement[axelerometersName][warpsName][bettaName], string.Join(" ", new string[] { axelerometersName, warpsName, bettaName }), ref WarpBettaAX, ref WarpBettaAY, ref WarpBettaAZ);
            XmlElement xmlElement = documentElement[axelerometersName][warpsName][deltaName];
            // Delta is optional; the flag is written in both branches so a previous load into the
            // same object does not leave a stale value.
            if (xmlElement != null)
            {
                ParseDelta(xmlElement, out axelerometersDelta);
                IsAxelerometersDeltaSet = true;
            }
            else
            {
                IsAxelerometersDeltaSet = false;
            }

            // Temperature attributes are read as T0 to T3 in index order, so T0 is the constant
            // term; unlike the text format no reversal is applied.
            ParseTemperature(documentElement[axelerometersName][temperatureName]["X"], string.Join(" ", new string[] { axelerometersName, temperatureName, "X" }), TemperatureAX);
            ParseTemperature(documentElement[axelerometersName][temperatureName]["Y"], string.Join(" ", new string[] { axelerometersName, temperatureName, "Y" }), TemperatureAY);
            ParseTemperature(documentElement[axelerometersName][temperatureName]["Z"], string.Join(" ", new string[] { axelerometersName, temperatureName, "Z" }), TemperatureAZ);
            ParseXYZ(documentElement[ferrozondsName][zerosName], string.Join(" ", new string[] { ferrozondsName, zerosName }), ref ZeroFX, ref ZeroFY, ref ZeroFZ);
            ParseXYZ(documentElement[ferrozondsName][amplitudesName][positiveName], string.Join(" ", new string[] { ferrozondsName, amplitudesName, positiveName }), ref AmplitudePositiveFX, ref AmplitudePositiveFY, ref AmplitudePositiveFZ);
            ParseXYZ(documentElement[ferrozondsName][amplitudesName][negativeName], string.Join(" ", new string[] { ferrozondsName, amplitudesName, negativeName }), ref AmplitudeNegativeFX, ref AmplitudeNegativeFY, ref AmplitudeNegativeFZ);
            ParseXYZ(documentElement[ferrozondsName][warpsName][alphaName], string.Join(" ", new string[] { ferrozondsName, warpsName, alphaName }), ref WarpAlphaFX, ref WarpAlphaFY, ref WarpAlphaFZ);
            ParseXYZ(documentElement[ferrozondsName][warpsName][bettaName], string.Join(" ", new string[] { ferrozondsName, warpsName, bettaName }), ref WarpBettaFX, ref WarpBettaFY, ref WarpBettaFZ);
            xmlElement = documentElement[ferrozondsName][warpsName][deltaName];
            if (xmlElement != null)
            {
                ParseDelta(xmlElement, out ferrozondsDelta);
                IsFerrozondsDeltaSet = true;
            }
            else
            {
                IsFerrozondsDeltaSet = false;
            }
        }

        /// <summary>
        /// Serial falls back to 0 and Date to DateTime.MinValue when their attributes are absent or
        /// do not convert.
        /// </summary>
        private void ParseSummary(XmlElement element, string elementName)
        {
            ValidateElement(element, elementName);
            Serial = Parse(element, serialName, (ushort)0);
            Date = Parse(element, dateName, DateTime.MinValue);
        }

        private void ParseViziroffset(XmlElement element, string elementName)
        {
            ValidateElement(element, elementName);
            VizirOffset = Parse(element, vizirOffsetName, 0f);
        }

        /// <summary>
        /// Missing or unconvertible X, Y or Z attributes become 0, unlike the text format, where a
        /// missing value throws.
        /// </summary>
        private static void ParseXYZ(XmlElement element, string elementName, ref float valueX, ref float valueY, ref float valueZ)
        {
            ValidateElement(element, elementName);
            valueX = Parse(element, "X", 0f);
            valueY = Parse(element, "Y", 0f);
            valueZ = Parse(element, "Z", 0f);
        }

        /// <summary>
        /// Reads attributes T0 up to T(length-1) into the given array in place; each absent or
        /// unconvertible attribute becomes 0.
        /// </summary>
        private static void ParseTemperature(XmlElement element, string elementName, float[] temperature)
        {
            ValidateElement(element, elementName);
            for (int i = 0; i < temperature.Length; i++)
            {
                temperature[i] = Parse(element, "T" + i, 0f);
            }
        }

        /// <summary>
        /// Absent attributes default to the identity matrix: 1 on the diagonal and 0 elsewhere; D
        /// defaults to 0, and CalcAnglesAndSensors divides by it.
        /// </summary>
        private static void ParseDelta(XmlElement element, out DeltaCoefficients delta)
        {
            delta = new DeltaCoefficients();
            delta.D = Parse(element, "d", 0f);
            delta.DXx = Parse(element, "dXx", 1f);
            delta.DXy = Parse(element, "dXy", 0f);
            delta.DXz = Parse(element, "dXz", 0f);
            delta.DYx = Parse(element, "dYx", 0f);
            delta.DYy = Parse(element, "dYy", 1f);
            delta.DYz = Parse(element, "dYz", 0f);
            delta.DZx = Parse(element, "dZx", 0f);
            delta.DZy = Parse(element, "dZy", 0f);
            delta.DZz = Parse(element, "dZz", 1f);
        }

        /// <summary>
        /// Only the element passed in is checked; the indexer chains in LoadFromINS dereference
        /// intermediate elements before this call.
        /// </summary>
        private static void ValidateElement(XmlElement element, string elementName)
        {
            if (element == null)
            {
                throw new SerializerException("Отсутствует элемент " + elementName);
            }
        }

        /// <summary>
        /// Returns DefaultValue when the attribute is absent. Enums go through Enum.Parse, whose
        /// exceptions are not caught; other types go through Convert.ChangeType with the
        /// dot-decimal format. A failed conversion of the four listed kinds returns DefaultValue,
        /// for example Serial="abc" gives 0 and X="1e99" for a float gives the default; any other
        /// exception propagates.
        /// </summary>
        private static T Parse<T>(XmlElement Element, string AttributeName, T DefaultValue)
        {
            if (!Element.HasAttribute(AttributeName))
            {
                return DefaultValue;
            }

            string text = Element.Attributes[AttributeName].Value;
            if (typeof(T).IsEnum)
            {
                return (T)Enum.Parse(typeof(T), text);
            }

            try
            {
                return (T)Convert.ChangeType(text, typeof(T), NFI);
            }
            catch (Exception ex)
            {
                if (ex is InvalidCastException || ex is FormatException || ex is ArgumentException || ex is OverflowException)
                {
                    return DefaultValue;
                }

                throw;
            }
        }

        /// <summary>
        /// Builds the ten alignment values from six misalignment angles in degrees via Warps2Delta
        /// and writes them into the sensor block passed by ref, so the caller's MinTar11 field is
        /// updated in place.
        /// </summary>
        private static void SetDelta(ref MinVectorTar minVectorTar, float WarpAlphaX, float WarpAlphaY, float WarpAlphaZ, float WarpBettaX, float WarpBettaY, float WarpBettaZ)
        {
            float d, dXx, dXy, dXz, dYx, dYy, dYz, dZx, dZy, dZz;
            Warps2Delta(WarpAlphaX, WarpAlphaY, WarpAlphaZ, WarpBettaX, WarpBettaY, WarpBettaZ, out d, out dXx, out dXy, out dXz, out dYx, out dYy, out dYz, out dZx, out dZy, out dZz);

            minVectorTar.d = d;
            minVectorTar.dXx = dXx;
            minVectorTar.dXy = dXy;
            minVectorTar.dXz = dXz;
            minVectorTar.dYx = dYx;
            minVectorTar.dYy = dYy;
            minVectorTar.dYz = dYz;
            minVectorTar.dZx = dZx;
            minVectorTar.dZy = dZy;
            minVectorTar.dZz = dZz;
        }

        /// <summary>
        /// Copies a Delta block read from XML into the sensor block unchanged, with no
        /// recomputation from the warp angles.
        /// </summary>
        private static void SetDelta(ref MinVectorTar minVectorTar, DeltaCoefficients delta)
        {
            minVectorTar.d = delta.D;
            minVectorTar.dXx = delta.DXx;
            minVectorTar.dXy = delta.DXy;
            minVectorTar.dXz = delta.DXz;
            minVectorTar.dYx = delta.DYx;
            minVectorTar.dYy = delta.DYy;
            minVectorTar.dYz = delta.DYz;
            minVectorTar.dZx = delta.DZx;
            minVectorTar.dZy = delta.DZy;
            minVectorTar.dZz = delta.DZz;
        }

        /// <summary>
        /// Converts misalignment angles in degrees into an alignment matrix and the scale D that
        /// CalcAnglesAndSensors divides by. With all six angles zero every cosine is 1 and every
        /// sine 0, so D becomes 1 and the matrix the identity: dXx, dYy and dZz are 1 and every
        /// other term 0.
        /// </summary>
        public static void Warps2Delta(float WarpAlphaX, float WarpAlphaY, float WarpAlphaZ, float WarpBettaX, float WarpBettaY, float WarpBettaZ, out float d, out float dXx, out float dXy, out float dXz, out float dYx, out float dYy, out float dYz, out float dZx, out float dZy, out float dZz)
        {
            double ax = Grad2Rad(WarpAlphaX);
            Grad2Rad(WarpAlphaY);
            double az = Grad2Rad(WarpAlphaZ);
            double bx = Grad2Rad(WarpBettaX);
            double by = Grad2Rad(WarpBettaY);
            double bz = Grad2Rad(WarpBettaZ);
            d = (float)(Math.Cos(ax) * Math.Cos(bx) * Math.Cos(by) * Math.Cos(az) * Math.Cos(bz) + Math.Sin(ax) * Math.Cos(bx) * Math.Sin(by) * Math.Sin(az) * Math.Cos(bz) + Math.Sin(bx) * Math.Cos(by) * Math.Sin(az) * Math.Cos(bz) + Math.Cos(ax) * Math.Cos(bx) * Math.Sin(by) * Math.Sin(bz));
            dXx = (float)(Math.Cos(by) * Math.Cos(az) * Math.Cos(bz) + Math.Sin(by) * Math.Sin(bz));
            dXy = (float)(Math.Sin(ax) * Math.Sin(bz) - Math.Sin(ax) * Math.Cos(bx) * Math.Cos(az));
            dXz = (float)(Math.Sin(ax) * Math.Cos(bx) * Math.Sin(by) + Math.Sin(bx) * Math.Cos(by));
            dYx = (float)(Math.Sin(by) * Math.Sin(az) * Math.Cos(bz));
            dYy = (float)(Math.Cos(ax) * Math.Cos(bx) * Math.Cos(az) * Math.Cos(bz) + Math.Sin(bx) * Math.Sin(az) * Math.Sin(bz));
            dYz = (float)(Math.Cos(ax) * Math.Cos(bx) * Math.Sin(by));
            dZx = (float)(-Math.Cos(by) * Math.Sin(az) * Math.Cos(bz));
            dZy = (float)(Math.Sin(ax) * Math.Cos(bx) * Math.Sin(az) * Math.Cos(bz) + Math.Cos(ax) * Math.Cos(bx) * Math.Sin(bz));
            dZz = (float)(Math.Cos(ax) * Math.Cos(bx) * Math.Cos(by));
        }

        /// <summary>
        /// Degrees to radians: 180 gives π.
        /// </summary>
        private static double Grad2Rad(double Grad)
        {
            return Grad * Math.PI / 180.0;
        }

        /// <summary>
        /// Horner evaluation of Coeffs[0] + Coeffs[1]·T + Coeffs[2]·T² + Coeffs[3]·T³; Coeffs needs
        /// at least four elements. For T = 10 and coefficients 1, 2, 0, 0 the result is 21.
        /// </summary>
        private static float CalcTA(float T, float[] Coeffs)
        {
            return T * (T * (T * Coeffs[3] + Coeffs[2]) + Coeffs[1]) + Coeffs[0];
        }

        /// <summary>
        /// Shortcut returning only the angles, without ferrozond temperature correction.
        /// </summary>
        public static Angles CalcAngles(float AX, float AY, float AZ, float FX, float FY, float FZ, float T, MinTar11 Tar)
        {
            return CalcAnglesAndSensors(AX, AY, AZ, FX, FY, FZ, T, Tar).Angles;
        }

        /// <summary>
        /// Passes null correction coefficients, so ferrozond readings get no temperature term.
        /// </summary>
        public static InsResult CalcAnglesAndSensors(float AX, float AY, float AZ, float FX, float FY, float FZ, float T, MinTar11 Tar)
        {
            return CalcAnglesAndSensors(AX, AY, AZ, FX, FY, FZ, T, Tar, null);
        }

        /// <summary>
        /// Converts one sample to angles in four stages: remove zero offset and temperature drift,
        /// scale by the amplitude matching the sign, apply the alignment matrix divided by d, then
        /// rotate in the XY plane by the vizir offset. For example AX 1.5 with x0 0.5, zero drift
        /// and ax_p 2 gives 0.5 before alignment. Zenith and vizir come from the accelerometers,
        /// azimuth from the magnetometers projected with those two angles.
        /// </summary>
        public static InsResult CalcAnglesAndSensors(float AX, float AY, float AZ, float FX, float FY, float FZ, float T, MinTar11 Tar, TemperatureCorrectionFerroCoeffs temperatureCorrectionFerroCoeffs)
        {
            float correctionX = 0f;
            float correctionY = 0f;
            float correctionZ = 0f;
            // The ferrozond correction is applied only when all three arrays have exactly four
            // coefficients; otherwise all three corrections stay 0.
            if (temperatureCorrectionFerroCoeffs != null && temperatureCorrectionFerroCoeffs.X.Length == temperatureCoeffsSize && temperatureCorrectionFerroCoeffs.Y.Length == temperatureCoeffsSize && temperatureCorrectionFerroCoeffs.Z.Length == temperatureCoeffsSize)
            {
                correctionX = CalcTA(T, temperatureCorrectionFerroCoeffs.X);
                correctionY = CalcTA(T, temperatureCorrectionFerroCoeffs.Y);
                correctionZ = CalcTA(T, temperatureCorrectionFerroCoeffs.Z);
            }

            InsResult result = default(InsResult);

            float cosDf = (float)Math.Cos(Tar.df);
            float sinDf = (float)Math.Sin(Tar.df);
            // Accelerometer drift always uses the coefficients stored in Tar, while ferrozond
            // drift uses the optional argument.
            float ax = AX - Tar.A.x0 - CalcTA(T, Tar.tcoeffsX);
            // Negative and positive deflections have separate scale factors, so the sign picks the
            // divisor.
            ax = ax < 0f ? ax / Tar.A.ax_m : ax / Tar.A.ax_p;
            float ay = AY - Tar.A.y0 - CalcTA(T, Tar.tcoeffsY);
            ay = ay < 0f ? ay / Tar.A.ay_m : ay / Tar.A.ay_p;
            float az = AZ - Tar.A.z0 - CalcTA(T, Tar.tcoeffsZ);
            az = az < 0f ? az / Tar.A.az_m : az / Tar.A.az_p;
            float fx = FX - Tar.F.x0 - correctionX;
            fx = fx < 0f ? fx / Tar.F.ax_m : fx / Tar.F.ax_p;
            float fy = FY - Tar.F.y0 - correctionY;
            fy = fy < 0f ? fy / Tar.F.ay_m : fy / Tar.F.ay_p;
            float fz = FZ - Tar.F.z0 - correctionZ;
            fz = fz < 0f ? fz / Tar.F.az_m : fz / Tar.F.az_p;

            float alignedAX = ax * Tar.A.dXx + ay * Tar.A.dXy + az * Tar.A.dXz;
            float alignedAY = ax * Tar.A.dYx + ay * Tar.A.dYy + az * Tar.A.dYz;
            float alignedAZ = ax * Tar.A.dZx + ay * Tar.A.dZy + az * Tar.A.dZz;

            // The XY pair is rotated by df, the vizir offset in radians, after dividing by the
            // matrix scale d.
            float accelX = (float)(alignedAX / Tar.A.d * cosDf - alignedAY / Tar.A.d * sinDf);
            float accelY = (float)(alignedAX / Tar.A.d * sinDf + alignedAY / Tar.A.d * cosDf);
            float accelZ = alignedAZ / Tar.A.d;

            float alignedFX = fx * Tar.F.dXx + fy * Tar.F.dXy + fz * Tar.F.dXz;
            float alignedFY = fx * Tar.F.dYx + fy * Tar.F.dYy + fz * Tar.F.dYz;
            float alignedFZ = fx * Tar.F.dZx + fy * Tar.F.dZy + fz * Tar.F.dZz;

            float magnetX = (float)(alignedFX * cosDf - alignedFY * sinDf) / Tar.F.d;
            float magnetY = (float)(alignedFX * sinDf + alignedFY * cosDf) / Tar.F.d;
            float magnetZ = alignedFZ / Tar.F.d;

            // The first argument is a non-negative length, so Atan2 gives a zenith from 0 (vector
            // along +Z) to π.
            double zenith = Math.Atan2(Math.Sqrt(accelX * accelX + accelY * accelY), accelZ);
            if (zenith < 0.0)
            {
                zenith += Math.PI;
            }

            // Vizir is measured from the negative X axis; for accelX 0 and accelY 1 it is π/2,
            // that is 90 degrees, then wrapped into 0 to 2π.
            double vizir = Math.Atan2(accelY, -accelX);
            if (vizir < 0.0)
            {
                vizir += 6.283185307179586;
            }

            // Adding df may push vizir past 2π; NormalizeAngle brings it back into range below.
            vizir += Tar.df;
            if (vizir < 0.0)
            {
                vizir += 6.283185307179586;
            }

            // Projects the magnetic vector using vizir and zenith. At vizir and zenith 0,
            // horizontal is magnetY and vertical is magnetX, so magnetX 0 and magnetY -1 give
            // Atan2(1, 0), an azimuth of 90 degrees.
            double horizontal = magnetX * Math.Sin(vizir) + magnetY * Math.Cos(vizir);
            double vertical = (magnetX * Math.Cos(vizir) - magnetY * Math.Sin(vizir)) * Math.Cos(zenith) + magnetZ * Math.Sin(zenith);
            double azimuth = Math.Atan2(-horizontal, vertical);

            if (azimuth < 0.0)
            {
                azimuth += 6.283185307179586;
            }

            result.Angles = default(Angles);
            // All three angles are reported in degrees within 0 to 360.
            result.Angles.Azimuth = (float)NormalizeAngle(azimuth * RadToGrad, 360.0);
            result.Angles.Vizir = (float)NormalizeAngle(vizir * RadToGrad, 360.0);
            result.Angles.Zenith = (float)NormalizeAngle(zenith * RadToGrad, 360.0);

            result.Accelerometers = new Sensors(accelX, accelY, accelZ);
            result.Magnetometers = new Sensors(magnetX, magnetY, magnetZ);

            // Heading of the magnetic vector in the sensor XY plane alone, independent of zenith
            // and vizir; it matches the azimuth when both are 0.
            result.FOrientation = Math.Atan2(-magnetY, magnetX) * RadToGrad;
            if (result.FOrientation < 0)
            {
                result.FOrientation += 360;
            }

            return result;
        }

        /// <summary>
        /// Maps an angle into 0 up to Divider. IEEERemainder rounds the quotient to the nearest
        /// integer, so it returns values from -Divider/2 to Divider/2 and negatives are shifted up.
        /// With Divider 360: 370 gives 10, 200 gives -160 then 200, -30 gives 330, and 540 gives
        /// -180 then 180.
        /// </summary>
        public static double NormalizeAngle(double Angle, double Divider)
        {
            double remainder = Math.IEEERemainder(Angle, Divider);
            if (remainder < 0.0)
            {
                remainder += Divider;
            }

            return remainder;
        }

        /// <summary>
        /// Представляет трехгранник возможных сенсоров.
        /// </summary>
        private class DeltaCoefficients
        {
            /// <summary>
            /// Объем трехгранника.
            /// </summary>
            public float D { get; set; }

            /// <summary>
            /// Единичный вектор X
            /// </summary>
            public float DXx { get; set; }

            /// <summary>
            /// Единичный вектор X
            /// </summary>
            public float DXy { get; set; }

            /// <summary>
            /// Единичный вектор X
            /// </summary>
            public float DXz { get; set; }

            /// <summary>
            /// Единичный вектор Y
            /// </summary>
            public float DYx { get; set; }

            /// <summary>
            /// Единичный вектор Y
            /// </summary>
            public float DYy { get; set; }

            /// <summary>
            /// Единичный вектор Y
            /// </summary>
            public float DYz { get; set; }

            /// <summary>
            /// Единичный вектор Z
            /// </summary>
            public float DZx { get; set; }

            /// <summary>
            /// Единичный вектор Z
            /// </summary>
            public float DZy { get; set; }

            /// <summary>
            /// Единичный вектор Z
            /// </summary>
            public float DZz { get; set; }
        }

        /// <summary>
        /// Parser state for LoadFromCLB: which block the current line belongs to.
        /// </summary>
        private enum SectionType
        {
            /// <summary>
            /// Only the initial value; the first line read replaces it with Other.
            /// </summary>
            None,
            Accelerometer,
            Magnetometer,
            /// <summary>
            /// Covers every line outside the two sensor sections, where the vizir offset and
            /// temperature coefficients are read.
            /// </summary>
            Other
        }
    }
}
