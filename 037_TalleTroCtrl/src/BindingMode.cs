using System;

namespace TalleTro.Ctrl
{
    /// <summary>
    /// Direction of a Binding: source to target, both ways, or target to source.
    /// </summary>
    enum BindingMode
    {
        OneWay,
        TwoWay,
        OneWayToSource
    }

    /// <summary>
    /// Converts a value for a Binding: Convert from the source to the target property type,
    /// ConvertBack from the target to the source property type.
    /// </summary>
    abstract class ValueConverter
    {
        public abstract object Convert(object value, Type type);

        public abstract object ConvertBack(object value, Type type);
    }
}
