using Brideno;
using System;

namespace BrineNor
{
    /// <summary>
    /// An enum value for a combo box: keeps the value, shows its display name.
    /// </summary>
    public class EnumItem<T> where T : Enum
    {
        public EnumItem(T value)
        {
            Value = value;
        }

        public T Value { get; }

        public override string ToString()
        {
            return Value.GetEnumName();
        }
    }
}
