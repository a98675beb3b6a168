using System;

namespace Brideno
{
    /// <summary>
    /// The display name of an enum value (its Description), as the windows and plug-ins call it.
    /// </summary>
    public static class EnumExtensions
    {
        public static string GetEnumName(this Enum value)
        {
            return EnumTypeConverter.GetEnumName(value);
        }
    }
}
