using System;
using System.ComponentModel;
using System.Globalization;

namespace Brideno
{
    /// <summary>
    /// Texts of the calibration file dialogs.
    /// </summary>
    public static class Resx
    {
        public static string FileFilter => "Калибровки (*.calibration)|*.calibration";
        public static string CalibrationFiles => "Файлы калибровки";
        public static string Calibrations => "Калибровки";
    }

    /// <summary>
    /// Number format of calibration tables and the text shown for an empty calibration file.
    /// </summary>
    public static partial class Lang
    {
        public static NumberFormatInfo NumberFormat => CultureInfo.InvariantCulture.NumberFormat;
        public static string CLBFILE_NODATA => "Нет данных";
    }

    /// <summary>
    /// Captions of the device-number decoder list.
    /// </summary>
    public static class RDevExecStd
    {
        public static string NumberDecode => "Декодирование номера прибора";
    }

    /// <summary>
    /// Names that expressions give their inputs; StringEnum reads them from the Description of each member.
    /// </summary>
    public enum StringsEnum
    {
        [Description("x")] CurVal_Var,
    }

    public static class StringEnum
    {
        public static string GetStringValue(Enum value)
        {
            var f = value.GetType().GetField(value.ToString());
            var d = (DescriptionAttribute)Attribute.GetCustomAttribute(f, typeof(DescriptionAttribute));
            return d != null ? d.Description : value.ToString();
        }
    }
}

namespace Brideno.Registration
{
    /// <summary>
    /// Messages of the delayed-start countdown.
    /// </summary>
    public static class Registred_strings
    {
        public static string Registred_waiting_prog => "Ожидание начала записи";
        public static string Registred_waiting_movement => "Ожидание движения";
        public static string Registred_prog_start => "Запись начата";
    }

    /// <summary>
    /// Messages of user-format export.
    /// </summary>
    public static class Resources
    {
        public static string WritingSession => "Запись сессии";
        public static string UserFormatIsNotForIntervals => "Пользовательский формат не предназначен для интервалов";
    }
}
