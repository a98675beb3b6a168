/*
 * Reads one named attribute from an XML element and converts its text to T with the stored format
 * provider. Enums are parsed with Enum.Parse, everything else through Convert.ChangeType. A
 * missing attribute or a conversion failure returns defaultValue unless isThrow is set, in which
 * case a SerializerException naming the element and attribute is thrown.
 */
using System;
using System.Xml;

namespace ValsaRel.Serializer
{
    internal class XmlParser
    {
        private readonly IFormatProvider numberFormat;

        public XmlParser(IFormatProvider numberFormat)
        {
            this.numberFormat = numberFormat ?? throw new ArgumentNullException(nameof(numberFormat));
        }

        public T Parse<T>(XmlElement element, string attributeName, T defaultValue, bool isThrow)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }
            if (string.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentException(nameof(attributeName));
            }
            if (!element.HasAttribute(attributeName))
            {
                if (isThrow)
                {
                    throw new SerializerException(string.Format("В элементе " + element.LocalName + " отсутствует атрибут " + attributeName));
                }

                return defaultValue;
            }

            string val = element.Attributes[attributeName].Value;
            try
            {
                if (typeof(T).IsEnum)
                {
                    // Enum.Parse accepts member names, case-sensitively, and numeric text, so "1"
                    // also parses.
                    return (T)Enum.Parse(typeof(T), val);
                }

                // Numbers use the provider, so "0.5" becomes 0.5; for DateTime a NumberFormatInfo
                // supplies no date format and the current culture's date rules apply.
                return (T)Convert.ChangeType(val, typeof(T), numberFormat);
            }
            catch (Exception e)
            {
                // Only these four conversion errors become defaults or a SerializerException; any
                // other exception is rethrown unchanged.
                if (!(e is InvalidCastException || e is FormatException || e is ArgumentException || e is OverflowException))
                {
                    throw;
                }
                else if (isThrow)
                {
                    throw new SerializerException("Не удалось распознать значение " + val + " атрибута " + attributeName + " в элементе " + element.LocalName);
                }
                return defaultValue;
            }
        }
    }
}
