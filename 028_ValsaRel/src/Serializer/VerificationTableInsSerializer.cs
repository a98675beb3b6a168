/*
 * Reads the optional Verification element's Table children into a dictionary of double grids keyed
 * by InsxVerificationTypes. Each table's MatrixType attribute must name an InsVerificationTypes
 * member, which is then converted by numeric value. Cells come from the Value attribute of each
 * Column inside each Row; unreadable cells stay 0, and tables with an unknown type or no rows are
 * skipped without notice.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace ValsaRel.Serializer
{
    internal class VerificationTableInsSerializer
    {
        private readonly NumberFormatInfo numberFormat;
        private readonly XmlDocument xmlDocument;

        private const string verificationName = "Verification",
            tableName = "Table",
            matrixTypeName = "MatrixType",
            rowCountName = "RowCount",
            columnCountName = "ColumnCount",
            columnName = "Column",
            rowName = "Row",
            valueName = "Value";

        //-------Constructors-------
        public VerificationTableInsSerializer(XmlDocument xmlDocument, NumberFormatInfo numberFormat)
        {
            // Both arguments are required; null throws at construction.
            this.xmlDocument = xmlDocument ?? throw new ArgumentNullException("xmlDocument");
            this.numberFormat = numberFormat ?? throw new ArgumentNullException("numberFormat");
        }

        //-------Public methods--------
        public void Deserialize(XmlElement xmlElement, Dictionary<InsxVerificationTypes, double[,]> verificationTables)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }
            if (verificationTables == null)
            {
                throw new ArgumentNullException("verificationTables");
            }

            XmlElement verificationElement = xmlElement[verificationName];
            if (verificationElement == null)
            {
                // Without a Verification element the dictionary is left unchanged.
                return;
            }

            // GetElementsByTagName searches all descendants, so Table elements nested deeper than
            // direct children are read too; the same holds for Row and Column below.
            XmlNodeList tableNodes = verificationElement.GetElementsByTagName(tableName);
            for (int i = 0; i < tableNodes.Count; i++)
            {
                XmlElement tableElement = tableNodes[i] as XmlElement;
                DeserializeTable(tableElement, verificationTables);
            }
        }

        //--------Private methods--------
        private void DeserializeTable(XmlElement xElement, Dictionary<InsxVerificationTypes, double[,]> verificationTables)
        {
            InsVerificationTypes insVerificationType;
            if (!ParseAttributeEnum(xElement, matrixTypeName, out insVerificationType))
            {
                return;
            }
            XmlNodeList rowNodes = xElement.GetElementsByTagName(rowName);
            XmlElement row0Element = rowNodes[0] as XmlElement;
            if (row0Element == null)
            {
                return;
            }

            // rowCount holds the number of Column elements in the first row; the grid is sized
            // [that count, number of rows] and indexed [column, row]. For three rows of four
            // columns it is double[4,3], and row 2, column 1 lands in table[1,2].
            int rowCount = row0Element.GetElementsByTagName(columnName).Count;
            double[,] table = new double[rowCount, rowNodes.Count];

            //Проходим по строкам и считаем
            for (int i = 0; i < rowNodes.Count; i++)
            {
                XmlElement rowElement = rowNodes[i] as XmlElement;
                XmlNodeList columnNodes = rowElement.GetElementsByTagName(columnName);

                int columnCount = columnNodes.Count;
                // Columns beyond the first row's count are ignored; shorter rows leave their
                // trailing cells at 0.
                columnCount = columnCount > rowCount ? rowCount : columnCount;
                for (int j = 0; j < columnCount; j++)
                {
                    XmlElement elementColumn = columnNodes[j] as XmlElement;
                    double value;
                    // A missing attribute gives an empty string, which fails TryParse, so the cell
                    // keeps 0.
                    if (double.TryParse(elementColumn.GetAttribute(valueName), NumberStyles.Float, numberFormat, out value))
                    {
                        table[j, i] = value;
                    }
                }
                // Runs once per row and stores the same array each time; the indexer replaces any
                // table already stored under that type.
                verificationTables[ConvertVerificationTypeFromInsToInsx(insVerificationType)] = table;
            }
        }

        private static InsxVerificationTypes ConvertVerificationTypeFromInsToInsx(InsVerificationTypes insVerificationType)
        {
            // The conversion goes by underlying number, not by name.
            return (InsxVerificationTypes)insVerificationType;
        }

        private bool ParseAttributeEnum(XmlElement xmlElement, string attributeName, out InsVerificationTypes insxVerificationTypes)
        {
            insxVerificationTypes = InsVerificationTypes.AzimuthCalibration;
            string str = xmlElement.GetAttribute(attributeName);

            // IsDefined with a string matches member names exactly and case-sensitively, so an
            // empty (missing) attribute or a numeric string is rejected.
            if (!Enum.IsDefined(typeof(InsVerificationTypes), str))
            {
                return false;
            }
            insxVerificationTypes = (InsVerificationTypes)Enum.Parse(typeof(InsVerificationTypes), str);
            return true;
        }
    }
}
