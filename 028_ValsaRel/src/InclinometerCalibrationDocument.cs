using System;
using System.Collections.Generic;

namespace ValsaRel
{
    /// <summary>
    /// Калибровка инклинометра, как ее читают сериализаторы .clb/.ins/.insx: сводка, постоянные
    /// фильтров углов, калибровки акселерометров и феррозондов, таблицы поверки.
    /// </summary>
    internal class InclinometerCalibrationDocument
    {
        public EepromStructVersions? EepromStructVersion { get; set; }
        public string ToolName { get; set; } = string.Empty;
        public ushort SerialNumber { get; set; }
        public DateTime CalibrationDateTime { get; set; }
        public string VerificationOfficer { get; set; } = string.Empty;
        public string Comment { get; set; } = string.Empty;

        public FilteredValue Azimuth { get; } = new FilteredValue();
        public FilteredValue Zenith { get; } = new FilteredValue();
        public FilteredValue RelativeBearing { get; } = new FilteredValue();
        public FilteredValue MagneticInclination { get; } = new FilteredValue();
        public FilteredValue MagneticOrientation { get; } = new FilteredValue();
        public FilteredValue Gravity { get; } = new FilteredValue();
        public FilteredValue MagneticField { get; } = new FilteredValue();
        public double RelativeBearingYOffset { get; set; }

        public double TemperatureByCalibrationFromTool { get; set; }
        public ConversionFactors TemperatureConversionFactors { get; } = new ConversionFactors();
        public double CalibrationMagneticFieldInuTesla { get; set; } = double.NaN;
        public double CalibrationMagneticDeclination { get; set; } = double.NaN;
        public double CalibrationAccelerationOfGravity { get; set; } = double.NaN;

        public DeviceCalibrationValues AccelValues { get; } = new DeviceCalibrationValues();
        public DeviceCalibrationValues FerroValues { get; } = new DeviceCalibrationValues();

        public Dictionary<InsxVerificationTypes, double[,]> VerificationTables { get; } = new Dictionary<InsxVerificationTypes, double[,]>();
    }

    /// <summary>
    /// A value with the time constant of its filter.
    /// </summary>
    internal class FilteredValue
    {
        public double FilterTimeConstant { get; set; }
    }

    internal class CoordinateValues
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    internal class AmplitudeValues
    {
        public CoordinateValues Positive { get; } = new CoordinateValues();
        public CoordinateValues Negative { get; } = new CoordinateValues();
    }

    internal class WarpValues
    {
        public CoordinateValues Alpha { get; } = new CoordinateValues();
        public CoordinateValues Beta { get; } = new CoordinateValues();
    }

    internal class DeltaValues
    {
        public CoordinateValues DeltaX { get; } = new CoordinateValues();
        public CoordinateValues DeltaY { get; } = new CoordinateValues();
        public CoordinateValues DeltaZ { get; } = new CoordinateValues();
    }

    /// <summary>
    /// Readings of the three axes at tool rotations of 0, 90, 180 and 270 degrees.
    /// </summary>
    internal class OrientationValues
    {
        public CoordinateValues Angle0 { get; } = new CoordinateValues();
        public CoordinateValues Angle90 { get; } = new CoordinateValues();
        public CoordinateValues Angle180 { get; } = new CoordinateValues();
        public CoordinateValues Angle270 { get; } = new CoordinateValues();
    }

    internal class RelativeBearingValues
    {
        public OrientationValues Vertical { get; } = new OrientationValues();
        public OrientationValues Horizontal { get; } = new OrientationValues();
    }

    /// <summary>
    /// Linear conversion y = YIntercept + Slope * x.
    /// </summary>
    internal class ConversionFactors
    {
        public double YIntercept { get; set; }
        public double Slope { get; set; }
    }

    /// <summary>
    /// Temperature polynomial of one axis (constant term first).
    /// </summary>
    internal class TemperatureCorrectionData
    {
        public TemperatureCorrectionData() : this(4)
        {
        }

        public TemperatureCorrectionData(int count)
        {
            TempPolynomialConstants = new float[count];
        }

        public float[] TempPolynomialConstants { get; }
    }

    internal class TemperatureCalibrationResult
    {
        public TemperatureCorrectionData X { get; } = new TemperatureCorrectionData();
        public TemperatureCorrectionData Y { get; } = new TemperatureCorrectionData();
        public TemperatureCorrectionData Z { get; } = new TemperatureCorrectionData();
    }

    /// <summary>
    /// One row of the temperature calibration table.
    /// </summary>
    internal class DeviceTemperatureRow
    {
        public double HeatChamberTemperature { get; set; }
        public double DeviceTemperature { get; set; }
        public double ToolTemperature { get; set; }
        public CoordinateValues TempCalibrationValues { get; } = new CoordinateValues();
    }

    /// <summary>
    /// Calibration of one sensor triad (accelerometers or ferroprobes).
    /// </summary>
    internal class DeviceCalibrationValues
    {
        public double CommonFilterTimeConstant { get; set; }
        public FilteredValue CurrentX { get; } = new FilteredValue();
        public FilteredValue CurrentY { get; } = new FilteredValue();
        public FilteredValue CurrentZ { get; } = new FilteredValue();
        public CoordinateValues Zeros { get; } = new CoordinateValues();
        public AmplitudeValues Amplitudes { get; } = new AmplitudeValues();
        public WarpValues Warps { get; } = new WarpValues();
        public DeltaValues Deltas { get; } = new DeltaValues();
        public double CommonDelta { get; set; }
        public RelativeBearingValues RelativeBearings { get; } = new RelativeBearingValues();
        public double CalibrationTemperature { get; set; }
        public ConversionFactors TemperatureConversionFactors { get; } = new ConversionFactors();
        public int TemperaturePolynomDegree { get; set; }
        public List<DeviceTemperatureRow> TemperatureCalibrationTable { get; } = new List<DeviceTemperatureRow>();
        public TemperatureCalibrationResult TemperatureCalibrationResult { get; } = new TemperatureCalibrationResult();
    }

    /// <summary>
    /// Reads a calibration file (Filename) into a document.
    /// </summary>
    internal abstract class AbstarctDocumentSerializer
    {
        public string Filename { get; set; }

        public abstract void Deserialize(InclinometerCalibrationDocument document);
    }
}
