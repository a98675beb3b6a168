/*
 * Converts enum values to display strings and back for the component-model type converter
 * machinery. GetEnumName takes a member's text from a GDescriptionAttribute, a
 * DescriptionAttribute or a ResourceManager lookup, and otherwise falls back to the value's
 * ToString. Each result is stored in a static dictionary keyed by full type name plus value text.
 * ConvertFrom reverses this: it scans the enum's public fields for a matching Description or
 * GetEnumName result, then falls back to Enum.Parse, caching its answer in a second static
 * dictionary. Both caches are shared by every converter instance and enum type, and the code here
 * never removes entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brideno
{
    public class EnumTypeConverter : EnumConverter
    {
        /// <summary>
        /// The enum type this converter was created for; ConvertFrom uses it for field lookup and
        /// parsing, while GetEnumName works from the value's own runtime type instead.
        /// </summary>
        readonly Type _type;
        /// <summary>
        /// Keyed by full type name, a dot and the input text, e.g. "Ns.Color.Red", so the same text
        /// for two different enums gets separate entries.
        /// </summary>
        private static Dictionary<string, object> cacheFieldsEnumTypeForConvertFrom = new Dictionary<string, object>();
        private static Dictionary<string, string> cacheFieldsEnumTypeForConvertTo = new Dictionary<string, string>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EnumTypeConverter(Type type)
            : base(type)
        {
            _type = type;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
             // Only string is accepted as a target, matching ConvertTo, which always yields
             // GetEnumName's string.
             return destType == typeof(string);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            // destType and culture are not consulted; the string comes from GetEnumName and its
            // cache.
            return GetEnumName(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return srcType == typeof(string);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string key;
            object res;
            // The cast throws InvalidCastException for a non-string value; CanConvertFrom
            // advertises only string sources.
            string enumName = (string)value;


            // A cache hit returns the earlier result, whichever of the three strategies below
            // originally resolved that text.
            key = _type.FullName + "." + enumName;
            if (cacheFieldsEnumTypeForConvertFrom.ContainsKey(key))
            {
                return cacheFieldsEnumTypeForConvertFrom[key];
            }

            res = null;
            // GetFields() with no flags returns public fields, which for an enum are the static
            // members plus the public instance field value__ holding the underlying number.
            System.Reflection.FieldInfo[] fieldInfos = _type.GetFields();
            for (int i = 0; i < fieldInfos.Length; i++)
            {
                System.Reflection.FieldInfo fi = fieldInfos[i];
                // First pass: the input equals the raw Description text on a member, e.g.
                // [Description("Dark red")] on member DarkRed gives DarkRed.
                DescriptionAttribute da = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));
                if (da != null)
                {
                    if (enumName == da.Description)
                    {
                        res = Enum.Parse(_type, fi.Name);
                        break;
                    }
                }
            }
            // Second pass runs regardless of the first and, when it finds a match, its result is
            // the one kept; it compares against GetEnumName's display text, which also fills the
            // ConvertTo cache for each member it checks.
            for (int i = 0; i < fieldInfos.Length; i++)
            {
                System.Reflection.FieldInfo fi = fieldInfos[i];
                // Filters out value__, which is not a defined member name, so Enum.Parse is only
                // given member names.
                if (Enum.IsDefined(_type, fi.Name))
                {

                    if (enumName == GetEnumName(Enum.Parse(_type, fi.Name)))
                    {
                        res = Enum.Parse(_type, fi.Name);
                        break;
                    }
                }
            }
            // Neither pass matched: Enum.Parse accepts a member name or numeric text such as "3"
            // or "Red, Blue" for flags, and throws ArgumentException for anything else, in which
            // case nothing is cached.
            if (res == null)
            {
                res = Enum.Parse(_type, enumName);
            }
            cacheFieldsEnumTypeForConvertFrom.Add(key, res);

            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetEnumName(object enumItem)
        {
            string result;
            string enumTypeName;
            // Only null is rejected; any other object goes on to ToString and GetType.
            if (enumItem != null)
            {
                result = enumItem.ToString();
                Type enumType = enumItem.GetType();

                // Cache key has the same form as in ConvertFrom, e.g. "Ns.Color.Red"; a combined
                // flags value gives "Ns.Color.Red, Blue".
                enumTypeName = enumType.FullName + "." + enumItem.ToString();

                if (!cacheFieldsEnumTypeForConvertTo.ContainsKey(enumTypeName))
                {
                    // Resource key is the short type name, an underscore and the value text, e.g.
                    // "Color_Red".
                    string resourceName = enumType.Name + "_" + enumItem.ToString();
                    // Enum.GetName returns null for a value with no named member, so combined
                    // flags or undefined numbers have no field and keep their plain text.
                    string memberName = Enum.GetName(enumType, enumItem);
                    FieldInfo fi = memberName != null ? enumType.GetField(memberName) : null;

                    GDescriptionAttribute attrib = fi != null ? (GDescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(GDescriptionAttribute)) : null;
                    DescriptionAttribute attrib2 = fi != null ? (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)) : null;

                    // Priority is GDescriptionAttribute, then DescriptionAttribute, then resource
                    // lookup; if none supplies text, result stays the ToString value set above.
                    if (attrib != null)
                    {
                        result = attrib.GetLocalized(enumItem.ToString());
                    }
                    else if (attrib2 != null)
                    {
                        // When StringExtentions.IsRussian is false, the Description text is not
                        // used and the member name is split before each capital after the first:
                        // "DarkRed" becomes "Dark Red", while an all-lowercase name is returned
                        // unchanged.
                        if (StringExtentions.IsRussian)
                        {
                            result = attrib2.Description;
                        }
                        else
                        {
                            char[] arr = enumItem.ToString().ToCharArray();

                            StringBuilder sb = new StringBuilder();
                            for (int i = 0; i < arr.Length; i++)
                            {
                                if ((char.IsUpper(arr[i])) && (i != 0))
                                {
                                    sb.Append(' ');
                                    sb.Append(arr[i]);
                                }
                                else
                                {
                                    sb.Append(arr[i]);
                                }
                                result = sb.ToString();
                            }
                        }
                    }
                    else if (enumType.IsEnum)
                    {
                        // Resource lookup runs only for defined members; the assembly's display
                        // name is cut at its first comma to get its simple name and
                        // ".Localization.Dictionary" is appended, e.g.
                        // "MyLib.Localization.Dictionary".
                        if (Enum.IsDefined(enumType, enumItem))
                        {
                            try
                            {
                                Assembly assembly = Assembly.GetAssembly(enumType);
                                string baseName = assembly.ToString();
                                ResourceManager rm = new ResourceManager(baseName.Substring(0, baseName.IndexOf(',')) + ".Localization.Dictionary", assembly);
                                string str = rm.GetString(resourceName);
                                if (str == null)
                                {
                                    // A missing string and any resource failure, such as no such
                                    // resource set, both end in the empty catch, leaving result as
                                    // the ToString text.
                                    throw new Exception("String not found");
                                }

                                result = str;
                            }
                            catch
                            {
                            }
                        }
                    }

                    // Every outcome, fallback text included, is cached, so later changes to
                    // resources or IsRussian are not seen for a value already converted.
                    cacheFieldsEnumTypeForConvertTo.Add(enumTypeName, result);
                    return result;
                }
                else
                {
                    return cacheFieldsEnumTypeForConvertTo[enumTypeName];
                }
            }
            else
            {
                 throw new ArgumentNullException("enumItem");
            }
        }
    }
}
