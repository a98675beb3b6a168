/*
 * Renders an object as text through reflection. Arrays are rendered element by element. Objects
 * with properties marked by TxtFormatterAttribute list those properties and recurse into
 * reference-typed values. Any other object yields text only when GetName resolves to "KKM5" and
 * the object is a Constant. GetName takes the label from the type name, then a Description
 * attribute, then a named TxtFormatter attribute, with the later one winning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Brideno.Registration;

namespace Brideno
{
    /// <summary>
    /// Put on a class, Name replaces its label in GetName; on a property, Name is the label printed
    /// before the property's value.
    /// </summary>
    public class TxtFormatterAttribute : Attribute
    {
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public bool DoNotExpandCollection = false;
    }

    public class TxtFormatter
    {
        private static string GetName(object o)
        {
            string name = o.GetType().Name;

            System.ComponentModel.DescriptionAttribute att =
              o.GetType().GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)
              .SingleOrDefault() as System.ComponentModel.DescriptionAttribute;
            if (att != null) name = att.Description;

            TxtFormatterAttribute txtAttribute =
              o.GetType().GetCustomAttributes(typeof(TxtFormatterAttribute), false)
              .SingleOrDefault() as TxtFormatterAttribute;

            // A TxtFormatter attribute with no Name set leaves the earlier name in place.
            if (txtAttribute != null && !string.IsNullOrEmpty(txtAttribute.Name)) name = txtAttribute.Name;
            return name;
        }

        public static string ObjectToTxt(object o)
        {
            string result = "";
            // o must not be null, because GetName starts with o.GetType().
            string name = GetName(o);

            // The query is lazy, so it runs once for list.Count() and again inside Aggregate,
            // which reads each marked property's getter twice.
            var list = from pr in o.GetType().GetProperties()
                       where pr.GetCustomAttributes(typeof(TxtFormatterAttribute), false).Count() > 0
                       let val = (TxtFormatterAttribute)pr.GetCustomAttributes(typeof(TxtFormatterAttribute), false).FirstOrDefault()
                       let collection = pr.GetValue(o, null)
                       select new { Name = val.Name, Type = pr.PropertyType, Value = collection };

            // Arrays are checked first, so an array's own properties are never listed; the element
            // texts are joined and one '\n' ends the whole.
            if (o.GetType().IsArray)
            {
                Array aray = o as Array;
                IEnumerable<object> references = aray != null ? aray.Cast<object>() : null;
                if (references != null)
                {
                    string sum = "";
                    foreach (var next in references)
                        sum = sum + ObjectToTxt(next);
                    result = string.Format("{0}{1}", sum, '\n');
                }
                else
                    result = "";
            }
            else if (list.Count() > 0)
            {
                // A value-type or string property labelled "Id" holding 5 gives "Id: 5\n"; any
                // other type gives "Id:" with no space, followed by its nested text, or by nothing
                // when the value is null.
                var propertiesText = list.Aggregate(string.Empty, (sum, next) => sum + ((next.Type.IsValueType || next.Type == typeof(string)) ? string.Format("{0}: {1}\n", next.Name, next.Value) : string.Format("{0}:{1}", next.Name, next.Value == null ? "" : ObjectToTxt(next.Value))));
                result = string.Format("{0}{1}", propertiesText, '\n');
            }
            else
            {
                // The comparison ignores case, so a label of "kkm5" matches too.
                if (0 == string.Compare(name, "KKM5", true))
                {
                    Constant cnt = o as Constant;
                    if (null != cnt && cnt.RepeatCount == 2)
                    {
                        // A RepeatCount of 2 prints the same constant twice, each copy formatted
                        // from its Value.
                        var col = Enumerable.Repeat(cnt, 2);
                        // With Value 7 this yields "77\n", while the single copy below gets no
                        // trailing newline.
                        var valuesText = col.Aggregate(string.Empty, (sum, next) => sum + next.Value.ToString());
                        result = string.Format("{0}{1}", valuesText, '\n');
                    }
                    else
                        result = cnt != null ? cnt.Value.ToString() : "";
                }
                else
                    return "";
            }
            return result;
        }
    }
}
