/*
 * Reads each Table inside an optional Verification element into a dictionary entry keyed by the
 * table's VerificationType attribute. Cells come from the Value attributes of Column elements
 * under Row elements and form a grid indexed [row, column]. Tables with an unknown type and cells
 * that fail to parse are skipped, and either case clears IsXmlDocumentCorrect so the caller can
 * detect a partly read section.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace ValsaRel.Serializer
{
    internal class VerificationTableInsxSerializer
    {
        private const string verificationName = "Verification",
            tableName = "Table",
            columnName = "Column",
            rowName = "Row",
            verificationTypeName = "VerificationType",
            rowCountName = "RowCount",
            columnCountName = "ColumnCount",
            valueName = "Value";

        /// <summary>
        /// Set to true at the start of Deserialize; any bad table or cell of the section makes it
        /// false.
        /// </summary>
        public bool IsXmlDocumentCorrect { get; set; } = true;

        private readonly NumberFormatInfo numberFormat;
        private readonly XmlDocument xDocument;

        public VerificationTableInsxSerializer(
            XmlDocument xDocument,
            NumberFormatInfo numberFormat)
        {
            // Both arguments are required; null throws at construction.
            this.xDocument = xDocument ?? throw new ArgumentNullException(nameof(xDocument));
            this.numberFormat = numberFormat ?? throw new ArgumentNullException(nameof(numberFormat));
        }

        public void Deserialize(XmlElement xmlElement, Dictionary<InsxVerificationTypes, double[,]> verificationTables)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException(nameof(xmlElement));
            }
            if (verificationTables == null)
            {
                throw new ArgumentNullException(nameof(verificationTables));
            }

            // Reset per call, so the flag reflects only the latest Deserialize.
            IsXmlDocumentCorrect = true;
            XmlElement verificationElement = xmlElement[verificationName];
            if (verificationElement == null)
            {
                return;
            }

            // GetElementsByTagName also matches nested descendants, not just direct children.
            XmlNodeList tableNodes = verificationElement.GetElementsByTagName(tableName);
            for (int i = 0; i < tableNodes.Count; i++)
            {
                XmlElement tableElement = tableNodes[i] as XmlElement;
                DeserializeTable(tableElement, verificationTables);
            }
        }

        private void DeserializeTable(
            XmlElement xmlElement, Dictionary<InsxVerificationTypes, double[,]> verificationTables)
        {
            InsxVerificationTypes verificationType;
            if (!ParseAttributeEnum(xmlElement, verificationTypeName, out verificationType))
            {
                IsXmlDocumentCorrect = false;
                return;
            }

            XmlNodeList rowNodes = xmlElement.GetElementsByTagName(rowName);
            // Add throws ArgumentException when the type is already a key, whether from an earlier
            // table in this section or from the caller's dictionary. A table without rows keeps
            // the null placeholder.
            verificationTables.Add(verificationType, null);

            for (int i = 0; i < rowNodes.Count; i++)
            {
                XmlElement rowElement = rowNodes[i] as XmlElement;
                XmlNodeList columnNodes = rowElement.GetElementsByTagName(columnName);

                if (verificationTables[verificationType] == null)
                {
                    // Sized from the row count and the first row's column count: three rows of
                    // four columns give double[3,4], and row 2, column 1 lands at [2,1]. Later
                    // rows must not have more columns than the first, or the write below throws
                    // IndexOutOfRangeException.
                    verificationTables[verificationType] = new double[rowNodes.Count, columnNodes.Count];
                }

                for (int j = 0; j < columnNodes.Count; j++)
                {
                    XmlElement elementColumn = columnNodes[j] as XmlElement;
                    double value;
                    if (!double.TryParse(elementColumn.GetAttribute(valueName), NumberStyles.Float, numberFormat, out value))
                    {
                        IsXmlDocumentCorrect = false;
                        // The cell keeps its 0 and reading continues with the next column.
                        continue;
                    }

                    verificationTables[verificationType][i, j] = value;
                }
            }
        }

        private static bool ParseAttributeEnum(XmlElement xmlElement, string attributeName, out InsxVerificationTypes insxVerificationType)
        {
            insxVerificationType = InsxVerificationTypes.RelativeBearingProgram;
            string str = xmlElement.GetAttribute(attributeName);
            // Member names match exactly and case-sensitively; a missing attribute reads as an
            // empty string and is rejected.
            if (!Enum.IsDefined(typeof(InsxVerificationTypes), str))
            {
                return false;
            }
            insxVerificationType = (InsxVerificationTypes)Enum.Parse(typeof(InsxVerificationTypes), str);
            return true;
        }
    }
}
