/*
 * Console demo of the ValsaRel library: for three calibration files with different extensions it
 * loads an InsCalibration, prints its serial, runs one Ins calculation on fixed raw readings and
 * prints accelerations, magnetometer values, angles and magnetic orientation.
 */
using System;
using System.Linq;
using System.Text;
using ValsaRel;
namespace Brideno.Plugins
{
    class ValsaRelTest
    {
        public static void StartTest()
        {
            // Names are relative, so the files are looked up against the current working
            // directory.
            WriteTestCalibrationResult("CalibTest.clb");
            WriteTestCalibrationResult("CalibTest.ins");
            WriteTestCalibrationResult("CalibTest.insx");
        }

        static void WriteTestCalibrationResult(string fileName)
        {
            InsCalibration calib = new InsCalibration(fileName);
            Console.WriteLine(string.Format("{0} serial={1}", fileName, calib.Serial));

            Ins ins = new Ins(calib);

            // демонстрационное вычисление
            InsData inputData = new InsData();
            // All six sensor axes get the same raw value 30000 and temperature is 27377 for every
            // file, so any differences in output come from the calibration alone.
            inputData.AccelerometerX = 30000;
            inputData.AccelerometerY = 30000;
            inputData.AccelerometerZ = 30000;
            inputData.FerroX = 30000;
            inputData.FerroY = 30000;
            inputData.FerroZ = 30000;
            inputData.Temperature = 27377;
            InsResult res = ins.Calculate(inputData);

            StringBuilder sb = new StringBuilder();
            sb.Append("AX=\t").Append(res.Accelerometers.X).AppendLine()
            .Append("AY=\t").Append(res.Accelerometers.Y).AppendLine()
            .Append("AZ=\t").Append(res.Accelerometers.Z).AppendLine()
            .Append("FX=\t").Append(res.Magnetometers.X).AppendLine()
            .Append("FY=\t").Append(res.Magnetometers.Y).AppendLine()
            .Append("FZ=\t").Append(res.Magnetometers.Z).AppendLine()
            
                .Append("Азимут=\t").Append(res.Angles.Azimuth).AppendLine()
            .Append("Зенит=\t").Append(res.Angles.Zenith).AppendLine()
            .Append("Визир=\t").Append(res.Angles.Vizir).AppendLine()
            .Append("Магнитная ориентация=\t").Append(res.FOrientation);

            Console.WriteLine(sb.ToString());
            // Blank line separates one file's results from the next.
            Console.WriteLine();
        }

    }
}
