namespace ValsaRel
{
    /// <summary>
    /// Коэффициенты расчета ИНС: трехгранники акселерометров (A) и феррозондов (F), смещение
    /// визира df (радианы) и температурные коэффициенты акселерометров.
    /// </summary>
    public struct MinTar11
    {
        internal MinVectorTar A;
        internal MinVectorTar F;
        public float df;
        public float[] tcoeffsX;
        public float[] tcoeffsY;
        public float[] tcoeffsZ;

        public void Init()
        {
            tcoeffsX = new float[4];
            tcoeffsY = new float[4];
            tcoeffsZ = new float[4];
        }
    }

    /// <summary>
    /// Показания трех осей датчиков после калибровки.
    /// </summary>
    public struct Sensors
    {
        public float X;
        public float Y;
        public float Z;

        public Sensors(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>
    /// Температурная поправка феррозондов: кубические коэффициенты по осям.
    /// </summary>
    public class TemperatureCorrectionFerroCoeffs
    {
        public float[] X = new float[0];
        public float[] Y = new float[0];
        public float[] Z = new float[0];
    }

    /// <summary>
    /// Сырые показания ИНС в одной точке.
    /// </summary>
    public class InsData
    {
        public double AccelerometerX { get; set; }
        public double AccelerometerY { get; set; }
        public double AccelerometerZ { get; set; }
        public double FerroX { get; set; }
        public double FerroY { get; set; }
        public double FerroZ { get; set; }
        public double Temperature { get; set; }
    }

    /// <summary>
    /// Калибровка ИНС из файла .clb или .ins.
    /// </summary>
    public class InsCalibration
    {
        internal readonly InsLorneLio Data;

        public InsCalibration(string fileName)
        {
            Data = new InsLorneLio(fileName);
        }

        public ushort Serial => Data.Serial;

        public System.DateTime Date => Data.Date;

        internal MinTar11 BuildMinTar() => Data.BuildMinTar(!Data.IsAxelerometersDeltaSet, !Data.IsFerrozondsDeltaSet);
    }

    /// <summary>
    /// Расчет углов (азимут, зенит, визир) по калибровке.
    /// </summary>
    public class Ins
    {
        private readonly MinTar11 tar;

        public Ins(InsCalibration calibration)
        {
            tar = calibration.BuildMinTar();
        }

        public InsResult Calculate(InsData data)
        {
            return InsLorneLio.CalcAnglesAndSensors((float)data.AccelerometerX, (float)data.AccelerometerY, (float)data.AccelerometerZ,
                (float)data.FerroX, (float)data.FerroY, (float)data.FerroZ, (float)data.Temperature, tar);
        }
    }
}

namespace ValsaRel
{
    /// <summary>
    /// Ошибка формата текстового файла калибровки (.clb).
    /// </summary>
    public class InvalidCLBException : System.Exception
    {
        public InvalidCLBException(string message) : base(message)
        {
        }
    }
}

namespace ValsaRel
{
    using System.Text;

    /// <summary>
    /// Определение кодировки русского текста.
    /// </summary>
    internal static class StringService
    {
        /// <summary>
        /// Выбирает из кандидатов кодировку, в которой байты дают больше всего строчных русских
        /// букв (в русском тексте их большинство); null, если в данных нет байтов выше 127.
        /// </summary>
        internal static Encoding DetectEncoding(byte[] buffer, int offset, int count, Encoding[] candidates)
        {
            bool hasHigh = false;
            for (int i = offset; i < offset + count; i++)
                if (buffer[i] > 127)
                    hasHigh = true;
            if (!hasHigh)
                return null;

            Encoding best = null;
            int bestScore = 0;
            foreach (Encoding encoding in candidates)
            {
                int score = 0;
                foreach (char c in encoding.GetString(buffer, offset, count))
                {
                    if ((c >= 'а' && c <= 'я') || c == 'ё')
                        score++;
                    else if (c > 127 && !((c >= 'А' && c <= 'Я') || c == 'Ё'))
                        score--;
                }
                if (best == null || score > bestScore)
                {
                    best = encoding;
                    bestScore = score;
                }
            }
            return bestScore > 0 ? best : null;
        }
    }
}
