namespace LDMSFileUtility
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// A class that defines methods for the creation of a WorkBook part, a WorkSheet part, a Styles part, and a SharedStrings part.
    /// </summary>
    internal static class PackagingHelper
    {
        /// <summary>
        /// A method that creates the Workbook part for an SpreadsheetML package.
        /// </summary>
        /// <returns>A Workbook part.</returns>
        public static XmlDocument CreateWorkBook()
        {
            XmlDocument docWorkBook = new XmlDocument();

            // Create the Workbook element.
            XmlElement elWorkbook = docWorkBook.CreateElement("workbook", LDMSConstants.SPREADSHEET_ML);

            // Add a data relationship namespace attribute, "xmlns:r".
            XmlAttribute attrib = docWorkBook.CreateAttribute("xmlns", "r", LDMSConstants.ATTRIBUTE_URI);

            // Specify the relationship namespace.
            attrib.Value = LDMSConstants.RELATION_SCHEMA;
            elWorkbook.Attributes.Append(attrib);
            docWorkBook.AppendChild(elWorkbook);

            // Add the Sheets element.
            XmlElement elSheets = docWorkBook.CreateElement("sheets", LDMSConstants.SPREADSHEET_ML);
            elWorkbook.AppendChild(elSheets);

            // Add a Sheet element and assign a relationship Id.
            XmlElement elSheet = docWorkBook.CreateElement("sheet", LDMSConstants.SPREADSHEET_ML);
            elSheet.SetAttribute("name", LDMSConstants.WORKSHEET_NAME);
            elSheet.SetAttribute("sheetId", "1");
            elSheet.SetAttribute("id", LDMSConstants.RELATION_SCHEMA, "rId1");
            elSheets.AppendChild(elSheet);

            return docWorkBook;
        }

        /// <summary>
        /// Creates a worksheet part.
        /// </summary>
        /// <returns>A worksheet part.</returns>
        public static XmlDocument CreateWorkSheet()
        {
            XmlDocument worksheet = new XmlDocument();

            // Create a worksheet element.
            XmlElement xeSheet = worksheet.CreateElement("worksheet", LDMSConstants.SPREADSHEET_ML);
            xeSheet.SetAttribute("xmlns:r", LDMSConstants.RELATION_SCHEMA);
            worksheet.AppendChild(xeSheet);

            // Add a sheetViews element.
            XmlElement sheetViews = worksheet.CreateElement("sheetViews", LDMSConstants.SPREADSHEET_ML);
            xeSheet.AppendChild(sheetViews);

            // Add a sheetView element.
            XmlElement sheetView = worksheet.CreateElement("sheetView", LDMSConstants.SPREADSHEET_ML);
            sheetView.SetAttribute("workbookViewId", "0");
            sheetViews.AppendChild(sheetView);

            // Add a cols (column width) element.
            XmlElement cols = worksheet.CreateElement("cols", LDMSConstants.SPREADSHEET_ML);
            xeSheet.AppendChild(cols);

            List<int> widthSet = new List<int>();
            widthSet.Add(9);
            widthSet.Add(19);
            widthSet.Add(38);
            widthSet.Add(38);
            widthSet.Add(114);

            int col = 0;
            foreach (int width in widthSet)
            {
                col++;

                XmlElement xeCol = worksheet.CreateElement("col", LDMSConstants.SPREADSHEET_ML);
                xeCol.SetAttribute("min", col.ToString(CultureInfo.InvariantCulture));
                xeCol.SetAttribute("max", col.ToString(CultureInfo.InvariantCulture));
                xeCol.SetAttribute("width", width.ToString(CultureInfo.InvariantCulture));
                xeCol.SetAttribute("bestFit", "1");
                xeCol.SetAttribute("customWidth", "1");
                cols.AppendChild(xeCol);
            }

            return worksheet;
        }

        /// <summary>
        /// Creates a Styles part.
        /// </summary>
        /// <returns>A Styles part.</returns>
        public static XmlDocument CreateStyleSheet()
        {
            XmlDocument docStyles = new XmlDocument();

            // Add a stylesheet element.
            XmlElement xeStyleSheet = docStyles.CreateElement("styleSheet", LDMSConstants.SPREADSHEET_ML);
            docStyles.AppendChild(xeStyleSheet);

            // Add font section.
            XmlElement xeFonts = docStyles.CreateElement("fonts", LDMSConstants.SPREADSHEET_ML);
            xeFonts.SetAttribute("count", "2");
            xeStyleSheet.AppendChild(xeFonts);

            // Add normal font element
            XmlElement xeFontNormal = docStyles.CreateElement("font", LDMSConstants.SPREADSHEET_ML);
            xeFonts.AppendChild(xeFontNormal);

            // Add bold font element
            XmlElement xeFontBold = docStyles.CreateElement("font", LDMSConstants.SPREADSHEET_ML);
            xeFonts.AppendChild(xeFontBold);

            // Bold element for bold font
            XmlElement xeBold = docStyles.CreateElement("b", LDMSConstants.SPREADSHEET_ML);
            xeFontBold.AppendChild(xeBold);

            // Add fill section.
            XmlElement xeFills = docStyles.CreateElement("fills", LDMSConstants.SPREADSHEET_ML);
            xeStyleSheet.AppendChild(xeFills);

            // Add fill element.
            XmlElement xeFill = docStyles.CreateElement("fill", LDMSConstants.SPREADSHEET_ML);
            xeFills.AppendChild(xeFill);

            // Add border section.
            XmlElement xeBorders = docStyles.CreateElement("borders", LDMSConstants.SPREADSHEET_ML);
            xeBorders.SetAttribute("count", "1");
            xeStyleSheet.AppendChild(xeBorders);

            // Add border element
            XmlElement xeBorder = docStyles.CreateElement("border", LDMSConstants.SPREADSHEET_ML);
            xeBorders.AppendChild(xeBorder);

            // Add cellStyleXfs section.
            XmlElement xeCellStyleXfs = docStyles.CreateElement("cellStyleXfs", LDMSConstants.SPREADSHEET_ML);
            xeCellStyleXfs.SetAttribute("count", "1");
            xeStyleSheet.AppendChild(xeCellStyleXfs);

            // Add a xf element.
            XmlElement xeXfs = docStyles.CreateElement("xf", LDMSConstants.SPREADSHEET_ML);
            xeCellStyleXfs.AppendChild(xeXfs);

            // Add cell elements.
            XmlElement cellXfs = docStyles.CreateElement("cellXfs", LDMSConstants.SPREADSHEET_ML);
            cellXfs.SetAttribute("count", "2");
            xeStyleSheet.AppendChild(cellXfs);

            // Add normal cell element.
            XmlElement cellXfNormal = docStyles.CreateElement("xf", LDMSConstants.SPREADSHEET_ML);
            cellXfs.AppendChild(cellXfNormal);

            // Add bold cell element.
            XmlElement cellXfBold = docStyles.CreateElement("xf", LDMSConstants.SPREADSHEET_ML);
            cellXfBold.SetAttribute("fontId", "1");
            cellXfs.AppendChild(cellXfBold);

            return docStyles;
        }

        /// <summary>
        /// Creates a shared strings part.
        /// </summary>
        /// <returns>A SharedStrings part.</returns>
        public static XmlDocument CreateSharedStrings()
        {
            XmlDocument docSharedStrings = new XmlDocument();

            // Add an sst element.
            XmlElement xeSst = docSharedStrings.CreateElement("sst", LDMSConstants.SPREADSHEET_ML);
            xeSst.SetAttribute("count", "0");
            xeSst.SetAttribute("uniqueCount", "0");
            docSharedStrings.AppendChild(xeSst);
            return docSharedStrings;
        }
    }
}
