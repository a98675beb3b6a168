/*
 * Inherited, property-only attribute pairing a property name with a ShowOn value; the constructor
 * fixes both, and both are read-only.
 */
#nullable enable
using System;

namespace Brideno
{
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class DynamicPropertyFilterAttribute : Attribute
    {
        /// <summary>
        /// Holds the constructor's propertyName, exposed as PropertyName.
        /// </summary>
        private string tableName;
        private string value;

        public string PropertyName => tableName;

        public string ShowOn => value;

        public DynamicPropertyFilterAttribute(string propertyName, string value)
        {
            this.tableName = propertyName;
            this.value = value;
        }
    }
}
