/*
 * Runs one fixed raw sensor sample through the calibration for each of three serial port names and
 * prints the computed results. For each name, Test builds an InsCalibration from the port name,
 * prints its serial, hands the calibration to Ins, calculates from the sample and writes the
 * accelerometer, magnetometer, angle and orientation values to the console.
 */
using System;
using System.Text;
using ValsaRel;

namespace ConsoleApp2
{
    class Program
    {
        public static void Main()
        {
            // Ports run in order; an exception from one port ends Main before the later ports run.
            Test("COM3");
            Test("COM46");
            Test("COM48");
        }

        static void Test(object port)
        {
            // The parameter is object, so a non-string argument would throw InvalidCastException
            // here.
            var cal = new InsCalibration((string)port);
            Console.WriteLine(string.Format("Comport: {0} serial: {1}", port, cal.Serial));

            var ins = new Ins(cal);
            // Every port gets this same sample, so printed results can be compared across ports.
            var data = new InsData()
            {
                AccelerometerX = 30000,
                AccelerometerY = 30000,
                AccelerometerZ = 30000,
                FerroX = 30000,
                FerroY = 30000,
                FerroZ = 30000,
                Temperature = 27377,
            };

            var result = ins.Calculate(data);

            var builder = new StringBuilder();
            builder.Append("Accelerometers.X ").Append(result.Accelerometers.X).AppendLine();
            builder.Append("Accelerometers.Y ").Append(result.Accelerometers.Y).AppendLine();
            builder.Append("Accelerometers.Z ").Append(result.Accelerometers.Z).AppendLine();

            builder.Append("Magnetometers.X ").Append(result.Magnetometers.X).AppendLine();
            builder.Append("Magnetometers.Y ").Append(result.Magnetometers.Y).AppendLine();
            builder.Append("Magnetometers.Z ").Append(result.Magnetometers.Z).AppendLine();

            builder.Append("Angles.Azimuth ").Append(result.Angles.Azimuth).AppendLine();
            builder.Append("Angles.Zenith ").Append(result.Angles.Zenith).AppendLine();
            builder.Append("Angles.Vizir ").Append(result.Angles.Vizir).AppendLine();
            builder.Append("FOrientation ").Append(result.FOrientation);

            Console.WriteLine(builder.ToString());
            Console.WriteLine();
        }
    }
}
