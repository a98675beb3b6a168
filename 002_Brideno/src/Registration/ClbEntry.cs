/*
 * Stores one calibration point: an instrument reading paired with a physical value and its name,
 * plus a deviation and two lists for series of readings and deviations that are hidden from the
 * property grid, where the object otherwise expands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Brideno.Registration;

/// <summary>
/// Данные одной калибровочной записи
/// </summary>
[Serializable]
[TypeConverter(typeof(ExpandableObjectConverter)), GlobalizedObject("Brideno.Properties.ComLoc")]
public class ClbEntry : GlobalizedObject
{
    double _AverageDeviation;
    /// <summary>
    /// Среднее отклонение
    /// </summary>
    [GDisplayName("Отклонение")]
    public double AverageDeviation { get { return _AverageDeviation; } set { _AverageDeviation = value; } }

    double _SourseValue;
    [TypeConverter(typeof(NormDoubleConverter))]
    public double SourseValue { get { return _SourseValue; } set { _SourseValue = value; } }

    [Browsable(false)]
    public List<double> SourseValues { get; set; }

    [Browsable(false)]
    public List<double> AverageDeviations { get; set; }

    double _PhisValue;
    [TypeConverter(typeof(NormDoubleConverter))]
    public double PhisValue { get { return _PhisValue; } set { _PhisValue = value; } }

    string _PhisValueName;
    public string PhisValueName
    {
        get { return _PhisValueName; }
        set { _PhisValueName = value; }
    }

    public override string ToString()
    {
        // Formats both values with digit grouping and seven decimals, for example 1234.5 as
        // "1,234.5000000" under an invariant culture; the separators follow the current culture.
        return SourseValue.ToString("###,###,###,##0.0000000") + " ; " + PhisValue.ToString("###,###,###,##0.0000000");
    }

    public ClbEntry()
    {
        // Both lists start empty, so callers can add to them without a null check.
        SourseValues = new List<double>();
        AverageDeviations = new List<double>();
    }
}
